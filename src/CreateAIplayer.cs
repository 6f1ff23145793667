/*
 * In multiplayer, spawns a random SportCar1–SportCar20 prefab here as the AI car. It strips the
 * car's Gamecontrol so only the player has one, and registers its AIcontrol.
 */
using UnityEngine;

public class CreateAIplayer : MonoBehaviour {
	void Awake () {
		if (Menupage.IsMultiplayer) {
			GameObject Clone = Instantiate (Resources.Load ("SportCar" + Random.Range (1, 21)) as GameObject, transform.position, Quaternion.identity);
			Clone.name = "AIPlayer";
			if (Clone.GetComponent <Gamecontrol> ()) {
				Destroy (Clone.GetComponent <Gamecontrol> ());
			}
			if (Clone.GetComponent <AIcontrol> ()) {
				AIcontrol.Obj = Clone.GetComponent <AIcontrol> ();
			}
		}
	}
	
}
