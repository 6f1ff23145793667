/*
 * Pops the object in from zero scale with an eased tween each time it is enabled, and restores
 * full scale when disabled.
 */
using UnityEngine;

public class Buttonanim : MonoBehaviour 
{
	public float delayvalue=1f;
	// Use this for initialization
	void OnEnable () 
	{
		iTween.ScaleFrom(gameObject,iTween.Hash("x",0,"y",0,"time",0.5f,"delay",delayvalue,"easetype","easeoutback"));
	}
	
	void OnDisable()
	{
		transform.localScale=Vector3.one;
		iTween.Stop (gameObject);
	}
}
