/*
 * Popup for choosing day or night and one-way or two-way roads. It stores the choice in Menupage
 * statics and hands off to the upgrade page. Awake registers the instance and hides it, and the
 * other pages open it through Obj.
 */
using UnityEngine;

public class Daynightmodeselection : MonoBehaviour 
{
	public static Daynightmodeselection Obj;
	public Animator Setanim;
	public GameObject Daymodeoneway;
	public GameObject Daymodetwoway;
	public GameObject Nightmodeoneway;
	public GameObject Nightmodetwoway;
	// Use this for initialization
	void Awake () 
	{
		Obj=this;
		// Registering before hiding lets other pages reach the popup through Obj while it starts
		// hidden.
		gameObject.SetActive (false);
	}

	public void Daynightpopup()
	{
		gameObject.SetActive (true);
		Setanim.SetTrigger ("Setin");
		Daymodeoneway.SetActive (true);
		Daymodetwoway.SetActive (true);
		Nightmodeoneway.SetActive (true);
		Nightmodetwoway.SetActive (true);
	}
	
	public void DaynightpopDown()
	{ 
		Setanim.SetTrigger ("Setout");
		Closepopup ();
	}
	public void  Daymodeselected()
	{

	}
	
	public void Nightmodeselected()
	{
		
	}
	
	public void Onewayclicked(bool status)
	{
		// The status argument picks night mode; the method itself fixes the road as one-way.
		Menupage.Nightmode=status;
		Menupage.Checkistwoway=false;
		Showupgradenow ();
	}
	
	public void  Twowayclicked(bool status)
	{
		Menupage.Nightmode=status;
		Menupage.Checkistwoway=true;
		Showupgradenow ();
	}

	public void Showmodespage()
	{
		DaynightpopDown ();
		Modeselectionpage.Obj.Invoke ("Modeselectionup", 0.5f);
	}

	public void Showupgradenow()
	{
		Menupage.IsFromDayNightmodepage=true;
		DaynightpopDown ();
		Upgradepage.Obj.Invoke ("Upgradeup", 0.5f);
	}


	public void Closepopup()
	{
		Menupage.Showfadeobj ();
		// Deactivates one second after the out trigger and the shared fade start.
		Invoke ("Disablenow",1f);
	}
	void Disablenow()
	{
		
		gameObject.SetActive (false);
	}
}
