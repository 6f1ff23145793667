/*
 * Spawns the selected car (Bikeindexvalue + 1) here and strips its AIcontrol. It registers
 * Gamecontrol.Obj in Awake so other scripts can read it in Start.
 */
using UnityEngine;

public class Createplayer : MonoBehaviour {
	void Awake () {
		GameObject Clone = Instantiate (Resources.Load ("SportCar" + (Upgradepage.Bikeindexvalue + 1)) as GameObject, transform.position, Quaternion.identity);
		Clone.name = "Player";
		if (Clone.GetComponent <AIcontrol> ()) {
			Destroy (Clone.GetComponent <AIcontrol> ());
		}
		if (Clone.GetComponent <Gamecontrol> ()) {
			Gamecontrol.Obj = Clone.GetComponent <Gamecontrol> ();
		}
	}
}
