/*
 * Spawns and recycles the traffic, coin sets and boosters ahead of the player car along +z. Start
 * schedules three repeating checks: CheckPlayerspeed places a vehicle and a coin set while the
 * player moves faster than 30, CheckBoosters places a booster every 5 s under the same condition,
 * and Moretraffic shortens the vehicle interval and gap every 60 s or when Space is pressed. Ten
 * vehicles are staggered in front at start, and later ones spawn beyond that stretch. Once
 * Poolvehicles holds more than 20 entries, inactive entries are reused. In two-way mode, cars
 * placed at negative x get Istwoway set on their MovingAICar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIvehilcecontrol : MonoBehaviour {
	/// <summary>
	/// Spawned vehicle roots. The Rigidbody and MovingAICar sit on each root's first child, and
	/// that Rigidbody is added to Allvehiclesrigidbodies at the same index.
	/// </summary>
	public List<GameObject> Allvehilces;
	public List<GameObject> Coinsets;
	public List<GameObject> Boosters;
	/// <summary>
	/// Entries here carry MovingAICar themselves rather than on a child. CreatePlayernow removes an
	/// entry when it reactivates it.
	/// </summary>
	public List<GameObject> Poolvehicles;
	/// <summary>
	/// Every prefab number GetNumber has handed out, in order. The list only grows.
	/// </summary>
	public List<int> Vehicleindex;
	public List<Rigidbody> Allvehiclesrigidbodies;
	/// <summary>
	/// Half-width of the road. One-way spawns pick x uniformly in [-Playerposx, Playerposx].
	/// </summary>
	public float Playerposx = 4.0f;
	/// <summary>
	/// Fixed lane centres used instead in two-way mode. Negative entries are the ones that get
	/// Istwoway set.
	/// </summary>
	float[] playerposxrandomvalues = { -4f, -2f, 0f, 2f, 4f };
	public GameObject Playerobj;
	Rigidbody Playerrigidbody;
	public static AIvehilcecontrol Obj;
	public static bool Istwoway;
	/// <summary>
	/// Spawn position shared by Delaycreate and CreatePlayernow. Each call overwrites x and z
	/// before use.
	/// </summary>
	Vector3 pos;
	float prevrandomposx;
	/// <summary>
	/// Set once to the player's start z plus 700, which is the offset of the farthest initial car.
	/// </summary>
	float offsetvalue;
	Vector3 temppos;
	Vector3 coinpos;
	Vector3 currentcoinpos;
	Vector3 Boosterpos;
	Vector3 Currentboosterpos;
	public float AIgeneratetime = 1.0f;
	/// <summary>
	/// Extra distance beyond offsetvalue for new vehicles. Moretraffic lowers it by 5, down to 15.
	/// </summary>
	float randomgap = 40f;
	float reducetimenow = 0.15f;
	bool Createsidebyside = true;
	/// <summary>
	/// Distance ahead of the player for the next booster. It starts at 800 and is redrawn after
	/// each use.
	/// </summary>
	float Boosteraddeddistance = 800.0f;
	bool Stopcreatingcoins;
	bool Stopcreatingboosters;

	void Awake () {
		Obj = this;
		Istwoway = Menupage.Checkistwoway;
	}
	void Start () {
		AIgeneratetime = 1.0f;
		if (Istwoway) {
			AIgeneratetime = 0.8f;
		}
		if (Gamecontrol.Obj) {
			Playerobj = Gamecontrol.Obj.gameObject;
		}
		Playerrigidbody = Playerobj.GetComponent<Rigidbody> ();
		// InvokeRepeating captures AIgeneratetime at this moment, so later changes only take
		// effect through Moretraffic's cancel-and-restart.
		InvokeRepeating ("CheckPlayerspeed", 1.0f, AIgeneratetime);
		InvokeRepeating ("CheckBoosters", 1.0f, 5.0f);
		InvokeRepeating ("Moretraffic", 1.0f, 60.0f);
		CreateInitialAIplayers ();
		// These two-way values are set after scheduling but before the first check fires 1 s
		// later.
		if (Istwoway) {
			randomgap = 50.0f;
			reducetimenow = 0.05f;
		}
	}
	/// <summary>
	/// Spawns only while the player moves faster than 30 units per second, so a slow or stopped car
	/// gets no new traffic or coins.
	/// </summary>
	void CheckPlayerspeed () {
		if (Playerrigidbody.velocity.magnitude > 30.0f) {
			CreatePlayernow ();
			Createcoins ();
		}
	}
	void CheckBoosters () {
		if (Playerrigidbody.velocity.magnitude > 30.0f) {
			CreateBoosters ();
		}
	}
	void Update () {
		if (Input.GetKeyDown (KeyCode.Space)) {
			Moretraffic ();
		}
	}
	/// <summary>
	/// One-way trace: the interval goes 1.0, 0.85, 0.70, 0.55, then clamps at 0.45, while the gap
	/// goes 40, 35, 30 and on down to 15. Two-way starts at 0.8 and 50 and drops 0.05 per step.
	/// </summary>
	void Moretraffic () {
		AIgeneratetime -= reducetimenow;
		randomgap -= 5.0f;
		randomgap = Mathf.Clamp (randomgap, 15.0f, 50.0f);
		AIgeneratetime = Mathf.Clamp (AIgeneratetime, 0.45f, 1.0f);
		CancelInvoke ("CheckPlayerspeed");
		InvokeRepeating ("CheckPlayerspeed", 1.0f, AIgeneratetime);
	}
	void CreateInitialAIplayers(){
		// Every coroutine waits the same 0.15 s, so all ten spawn together, spaced by index.
		for (int i = 0; i < 10; i++) {
			StartCoroutine (Delaycreate (i));
		}
		// Computed immediately, before the coroutines run, from the player's z at this moment.
		offsetvalue = Playerobj.transform.position.z + 500.0f + 200.0f;
	}
	IEnumerator Delaycreate (int indexvalue) {
		yield return new WaitForSeconds(0.15f);
		// Index 0 lands 250 ahead of the player and index 9 lands 700 ahead.
		pos.z = Playerobj.transform.position.z + 50 * (indexvalue + 1) + 200.0f;
		if (!Istwoway) {
			pos.x = UnityEngine.Random.Range (-Playerposx, Playerposx);
		} else {
			pos.x = playerposxrandomvalues[UnityEngine.Random.Range(0,playerposxrandomvalues.Length)];
		}
		GameObject Clone = Instantiate (Resources.Load ("Prefabs/Vehicle" + GetNumber ()) as GameObject, pos, Quaternion.identity);
		Allvehilces.Add (Clone);
		Allvehiclesrigidbodies.Add (Clone.transform.GetChild (0).GetComponent <Rigidbody> ());

		// In two-way mode a car at negative x is flagged Istwoway. A car with a Rampobj is
		// unflagged and moved to the right half instead.
		if (Istwoway && pos.x < 0.0f) {
			if (Clone.transform.GetChild (0).GetComponent <MovingAICar> ()) {
				Clone.transform.GetChild (0).GetComponent <MovingAICar> ().Istwoway = true;
			}
			if (Clone.transform.GetChild (0).GetComponent <MovingAICar> ().Rampobj != null) {
				Clone.transform.GetChild (0).GetComponent <MovingAICar> ().Istwoway = false;
				pos.x = UnityEngine.Random.Range (0.0f, Playerposx);
				Clone.transform.position = pos;
			}
		}



	}
	void Makesidebysidefalse () {
		Createsidebyside = true;
	}
	/// <summary>
	/// Trace: a start z of 0 gives offsetvalue 700, so with the player at z 1000 and a gap of 40
	/// the car spawns at z 1740.
	/// </summary>
	void CreatePlayernow(){
		pos.z = Playerobj.transform.position.z + randomgap + offsetvalue;
		if (!Istwoway) {
			pos.x = UnityEngine.Random.Range (-Playerposx, Playerposx);
		} else {
			pos.x = playerposxrandomvalues[UnityEngine.Random.Range(0,playerposxrandomvalues.Length)];
		}

		pos.y = 0.0f;
		// The first inactive pool entry is moved, shown and dropped from the list, and the method
		// returns without instantiating. If none is inactive, a new prefab is created below.
		if (Poolvehicles.Count > 20) {
			for (int i = 0; i < Poolvehicles.Count; i++) {
				if (!Poolvehicles [i].activeSelf) {
					if (Istwoway && pos.x < 0.0f) {
						if (Poolvehicles[i].GetComponent <MovingAICar> ()) {
							Poolvehicles[i].GetComponent <MovingAICar> ().Istwoway = true;
						}
						if (Poolvehicles[i].GetComponent <MovingAICar> ().Rampobj != null) {
							Poolvehicles[i].GetComponent <MovingAICar> ().Istwoway = false;
							pos.x = UnityEngine.Random.Range (0.0f, Playerposx);
						}
					}
					temppos = Poolvehicles [i].transform.position;
					// Keeps the pooled object's own height rather than 0.
					pos.y = temppos.y;
					Poolvehicles [i].transform.position = pos;
					Poolvehicles [i].SetActive (true);
					Poolvehicles.RemoveAt (i);
					return;
				}
			}
		}
		GameObject Clone = Instantiate (Resources.Load ("Prefabs/Vehicle" + GetNumber ()) as GameObject, pos, Quaternion.identity);
		Allvehilces.Add (Clone);
		Allvehiclesrigidbodies.Add (Clone.transform.GetChild (0).GetComponent <Rigidbody> ());
		if (Istwoway && pos.x < 0.0f) {
			if (Clone.transform.GetChild (0).GetComponent <MovingAICar> ()) {
				Clone.transform.GetChild (0).GetComponent <MovingAICar> ().Istwoway = true;
			}
			if (Clone.transform.GetChild (0).GetComponent <MovingAICar> ().Rampobj != null) {
				Clone.transform.GetChild (0).GetComponent <MovingAICar> ().Istwoway = false;
				pos.x = UnityEngine.Random.Range (0.0f, Playerposx);
				Clone.transform.position = pos;
			}
		}
	}
	/// <summary>
	/// Up to five sets are instantiated, since creation stops once the count passes 4. After that,
	/// the first set found more than 50 behind the player is moved to 250 ahead and reset. If none
	/// is that far behind, no set is placed this tick.
	/// </summary>
	void Createcoins(){
		coinpos.z = Playerobj.transform.position.z + 250.0f;
		coinpos.x = UnityEngine.Random.Range (-Playerposx, Playerposx);
		if (!Stopcreatingcoins) {
			GameObject Clone = Instantiate (Resources.Load ("Coinset") as GameObject, coinpos, Quaternion.identity);
			Coinsets.Add (Clone);
			if (Coinsets.Count > 4) {
				Stopcreatingcoins = true;
			}
		} else {
			if (Coinsets.Count > 0) {
				for (int i = 0; i < Coinsets.Count; i++) {
					currentcoinpos = Coinsets [i].transform.position;
					if (currentcoinpos.z < Playerobj.transform.position.z - 50.0f) {
						Coinsets [i].transform.position = coinpos;
						Coinsets [i].GetComponent <Coinset> ().Resetelements ();
						break;
					}
				}
			}
		}
	}
	void CreateBoosters(){
		// Uses the distance drawn on the previous call (800 the first time), then draws 1000–1499
		// for the next call.
		Boosterpos.z = Playerobj.transform.position.z + Boosteraddeddistance;
		Boosteraddeddistance = UnityEngine.Random.Range (1000, 1500);
		Boosterpos.x = UnityEngine.Random.Range (-Playerposx, Playerposx);
		Boosterpos.y = 1.0f;
		// At most five boosters are instantiated. After that, an inactive one is moved and
		// re-enabled; Checkbooster deactivates a booster once it falls behind.
		if (!Stopcreatingboosters) {
			GameObject Clone = Instantiate (Resources.Load ("Booster") as GameObject, Boosterpos, Quaternion.identity);
			Boosters.Add (Clone);
			if (Boosters.Count > 4) {
				Stopcreatingboosters = true;
			}
		} else {
			if (Boosters.Count > 0) {
				for (int i = 0; i < Boosters.Count; i++) {
					if (!Boosters [i].activeSelf) {
						Boosters [i].transform.position = Boosterpos;
						Boosters [i].transform.gameObject.SetActive (true);
						break;
					}
				}
			}
		}
	}
	int number;
	/// <summary>
	/// Returns a prefab number from 1 to 16, because the int Range upper bound is exclusive, and
	/// records it. While 16 or fewer numbers are recorded, a number already in the list is redrawn
	/// once, and that second draw is not checked again. Beyond 16, any number is accepted.
	/// </summary>
	int GetNumber () {
		if (Vehicleindex.Count > 16) {
			number = UnityEngine.Random.Range (1, 17);
			Vehicleindex.Add (number);
		}else if (Vehicleindex.Count > 0) {
			number = UnityEngine.Random.Range (1, 17);
			for (int i = 0; i < Vehicleindex.Count; i++) {
				if (Vehicleindex [i] == number) {
					number = UnityEngine.Random.Range (1, 17);
					break;
				}
			}
			Vehicleindex.Add (number);
		} else {
			number = UnityEngine.Random.Range (1, 17);
			Vehicleindex.Add (number);
		}
		return number;
	}
	/// <summary>
	/// Requires each Allvehilces root to have MovingAICar on its first child, and each pool entry
	/// to carry it directly.
	/// </summary>
	public void MuteallvehiclesSound () {
		for (int i = 0; i < Allvehilces.Count; i++) {
			Allvehilces[i].transform.GetChild(0).GetComponent <MovingAICar>().Muteallsounds ();
		}
		for (int i = 0; i < Poolvehicles.Count; i++) {
			Poolvehicles[i].GetComponent <MovingAICar>().Muteallsounds ();
		}
	}
}
