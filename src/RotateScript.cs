/*
 * Spins the object about its local Y axis at 50 degrees per second, reversed when counterwise is
 * negative.
 */
using UnityEngine;

public class RotateScript : MonoBehaviour 
{
	public int counterwise = 1;
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
		transform.Rotate (0f,50f*Time.deltaTime * counterwise,0f);
	}
}
