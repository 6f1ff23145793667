/*
 * Controls one set of coins. A reset shows a random number of them. A check every 2 s starts the
 * set moving forward once it is more than 100 ahead and freezes it once it is 50 behind. While it
 * is moving and magnet power is on, coins 20–30 ahead of the player are handed to Coinpool and
 * counted.
 */
using UnityEngine;

public class Coinset : MonoBehaviour {
	public GameObject[] Allcoins;
	public Animator[] Allanimators;
	GameObject Playerobj;
	public Rigidbody _Coinsetrigidbody;
	// Use this for initialization
	void Start () {
		if (Gamecontrol.Obj) {
			Playerobj = Gamecontrol.Obj.gameObject;
			_gamecontrolref = Gamecontrol.Obj;
		}
		if (Coinpool.Obj) {
			_Coinpoolref = Coinpool.Obj;
		}
	}
	bool Movenow;
	Gamecontrol _gamecontrolref;
	public Coinpool _Coinpoolref;
	public float Scalefactor = 1.0f;
	Vector3 pos;
	Vector3 currentpos;
	Vector3 Playerpos;
	
	void LateUpdate () {
		if (Gamecontrol.Gamestopnow) {
			_Coinsetrigidbody.isKinematic = true;
		} else {
			if (Movenow) {
				// A set left behind stays frozen until it is reset.
				_Coinsetrigidbody.isKinematic = false;
				_Coinsetrigidbody.velocity = Vector3.forward * 25.0f;
				if (Gamecontrol.Magnetpower) {
					for (int i = 0; i < Allcoins.Length; i++) {
						if (Allcoins [i].activeSelf) {
							Playerpos = Playerobj.transform.position;
							pos = Allcoins [i].transform.position;
							// Each handed-off coin is hidden here and reappears as a pooled coin
							// flying to the player, and it is counted once through
							// CheckCoincollectfunc.
							if ((pos.z > Playerpos.z + 20.0f) && (pos.z < Playerpos.z + 30.0f)) {
								_Coinpoolref.Enablecoinnow (Allcoins [i].transform.position);
								Allcoins [i].SetActive (false);
								_gamecontrolref.CheckCoincollectfunc ();
							}
						}
					}
				}
			}
		}
	}
	void OnEnable () {
		Resetelements ();
	}
	public void Resetelements () {
		for (int i = 0; i < Allcoins.Length; i++) {
			Allcoins [i].transform.localScale = Vector3.zero;
			Allcoins [i].SetActive (false);
		}
		// The upper bound is redrawn on every pass, so between two and Length−1 coins from the
		// front of the array are shown. Allanimators must be at least that long.
		for (int i = 0; i < Random.Range (2, Allcoins.Length); i++) {
			Allcoins [i].transform.localScale = Vector3.one * Scalefactor;
			Allanimators [i].enabled = true;
			Allanimators [i].Rebind ();
			Allcoins [i].SetActive (true);
		}
		Movenow = false;
		_Coinsetrigidbody.isKinematic = false;
		InvokeRepeating ("CheckPlayerDistance", 1.0f, 2.0f);
	}
	public void Disableanimators () {
		for (int i = 0; i < Allanimators.Length; i++) {
			Allanimators [i].enabled = false;
		}
		_Coinsetrigidbody.isKinematic = true;
		Movenow = false;
	}
	void CheckPlayerDistance() {
		currentpos = transform.position;
		Playerpos = Playerobj.transform.position;
		if (currentpos.z < Playerpos.z - 50.0f) {
			CancelInvoke ("CheckPlayerDistance");
			Disableanimators ();
		}
		if (currentpos.z > Playerpos.z + 100.0f) {
			Movenow = true;
		}
	}
}
