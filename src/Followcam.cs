/*
 * Each frame places this object Distance behind and Height above the target without changing its
 * rotation.
 */
using UnityEngine;

public class Followcam : MonoBehaviour {
	public float Distance;
	public float Height;
	public GameObject Playeobj;

	void Start () {
	
	}

	void Update () {
		Vector3 pos = Playeobj.transform.position;
		pos.z -= Distance;
		pos.y += Height;
		transform.position = pos;
		
	}
}
