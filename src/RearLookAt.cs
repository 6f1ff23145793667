/*
 * Each frame, rotates this object in local space to face along its offset from target plus
 * position.
 */
using UnityEngine;

public class RearLookAt : MonoBehaviour {

	public Transform target;
	public Vector3 position;

	//Focused vehicle to rear mirror
	void Update () {
		
		Vector3 relative =transform.localPosition - target.localPosition;
		Quaternion rotation = Quaternion.LookRotation(relative+position);
		transform.localRotation = rotation;
	}
}
