/*
 * Keeps ten coin objects that, once enabled at a position, chase the player every frame.
 */
using UnityEngine;

public class Coinpool : MonoBehaviour {
	public static Coinpool Obj;
	public GameObject Playerobj;
	public GameObject Coinprefab;
	public GameObject[] Allcoins;

	void Awake () {
		Obj = this;
	}
	void Start () {
		if (Gamecontrol.Obj) {
			Playerobj = Gamecontrol.Obj.gameObject;
		}
		Allcoins = new GameObject[10];
		for (int i = 0; i < 10; i++) {
			Allcoins [i] = Instantiate (Resources.Load ("Coinobj") as GameObject);
			Allcoins [i].SetActive (false);
		}
	}
	void LateUpdate () {
		for (int i = 0; i < Allcoins.Length; i++) {
			if (Allcoins [i].activeSelf) {
				// Lerping by 10×deltaTime closes about a sixth of the gap per frame at 60 fps.
				Allcoins [i].transform.position = Vector3.Lerp (Allcoins [i].transform.position, Playerobj.transform.position, 10.0f * Time.deltaTime);
			}
		}
	}
	public void Enablecoinnow (Vector3 pos) {
		for (int i = 0; i < Allcoins.Length; i++) {
			// Takes the first inactive coin. If all ten are active, the request is dropped.
			if (!Allcoins [i].activeSelf) {
				Allcoins[i].SetActive(true);
				Allcoins [i].transform.position = pos;
				Allcoins [i].transform.localScale = new Vector3 (1.5f, 1.5f, 1.5f);
				break;
			}
		}
	}
}
