/*
 * Deactivates its object Timedelay seconds after every enable.
 */
using UnityEngine;

public class Disableit : MonoBehaviour {
	public float Timedelay = 2.0f;
	void OnEnable () {
		Invoke ("Disableitnow", Timedelay);
	}
	void Disableitnow () {
		gameObject.SetActive (false);
	}
}
