/*
 * Drives one pooled pickup. Each time it is enabled it becomes a booster (a draw of 1–4 out of
 * 1–9, so 4 in 9) or a magnet (5–9), with the tag set to match. Every 2 s it checks its distance
 * to the player: more than 50 behind, it deactivates for reuse; more than 50 ahead, it starts
 * moving forward at 25 units per second.
 */
using System;
using UnityEngine;

public class Checkbooster : MonoBehaviour {
	public Rigidbody _Currentboosterrigidbody;
	bool Movenow;
	public GameObject Boosterobj;
	public GameObject Magnetobj;
	GameObject Playerobj;
	Vector3 currentpos;
	Vector3 Playerpos;
	
	void Start () {
		if (Gamecontrol.Obj) {
			Playerobj = Gamecontrol.Obj.gameObject;
		}
	}
	void OnEnable () {
		Movenow = false;
		InvokeRepeating ("CheckPlayerDistance", 1.0f, 2.0f);
		if (UnityEngine.Random.Range (1, 10) < 5) {
			Magnetobj.SetActive (false);
			Boosterobj.SetActive (true);
			transform.tag = "Booster";
		} else {
			Magnetobj.SetActive (true);
			Boosterobj.SetActive (false);
			transform.tag = "Magnet";
		}
	}
	void LateUpdate () {
		if (Gamecontrol.Gamestopnow) {
			_Currentboosterrigidbody.isKinematic = true;
		} else {
			_Currentboosterrigidbody.isKinematic = false;
			if (Movenow) {
				_Currentboosterrigidbody.velocity = Vector3.forward * 25.0f;
			}
		}
	}
	void CheckPlayerDistance() {
		currentpos = transform.position;
		Playerpos = Playerobj.transform.position;
		if (currentpos.z < Playerpos.z - 50.0f) {
			CancelInvoke ("CheckPlayerDistance");
			gameObject.SetActive (false);
		}
		if (currentpos.z > Playerpos.z + 50.0f) {
			Movenow = true;
		}
	}
}
