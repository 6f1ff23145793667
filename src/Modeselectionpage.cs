/*
 * Mode choice page. It clears the Menupage routing flags when shown, and opens the day/night
 * popup, the challenge list, the menu, or a multiplayer race with random settings. Each exit sends
 * the out trigger, starts the shared fade, and disables the page a second later.
 */
using UnityEngine;

public class Modeselectionpage : MonoBehaviour 
{
	public static Modeselectionpage Obj=null;
	public Animator Setanim;
	// Use this for initialization
	void Awake () 
	{
		Obj = this;

		gameObject.SetActive (false);
	}

	public void Modeselectionup()
	{
		gameObject.SetActive (true);
		Setanim.SetTrigger ("Setin");
		// Clearing these stops a later menu load from jumping straight to another page.
		Menupage.IsFromChallengespage=false;
		Menupage.IsFromDayNightmodepage = false;
		Menupage.Missionmode=false;
		Menupage.IsMultiplayer = false;
	}
	
	
	public void ModeselectionDown()
	{
		Setanim.SetTrigger ("Setout");
		Closepopup ();
	}
	
	public void ShowDayNightmodeselection()
	{
		Daynightmodeselection.Obj.Invoke ("Daynightpopup", 0.5f);
		ModeselectionDown ();
	}

	public void ShowChallengeselection()
	{
		Missionselectionpage.Obj.Invoke ("Missionselectionup", 0.5f);
		ModeselectionDown ();
	}

	public void Multiplayerbuttonclick()
	{
		Menupage.Checkistwoway=false;
		Menupage.Nightmode=false;
		// Range(1, 100) gives night in 59 of 99 cases, and Range(1, 10) returns 1 to 9, so 5 of 9
		// values give two-way roads.
		int randomdaynight=UnityEngine.Random.Range(1,100);
		int randomroadtype=UnityEngine.Random.Range(1,10);
		if(randomdaynight>40)
			Menupage.Nightmode=true;
		if(randomroadtype>4)
			Menupage.Checkistwoway=true;

		Menupage.IsMultiplayer = true;

		Upgradepage.Obj.Invoke ("Upgradeup", 0.5f);
		ModeselectionDown ();
	}

	public void ShowMenunow()
	{
		ModeselectionDown ();
		Menupage.Obj.Invoke ("Menupageup", 0.5f);
	}
	public void Closepopup()
	{
		Menupage.Showfadeobj ();
		Invoke ("Disablenow",1f);
	}
	void Disablenow()
	{
		
		gameObject.SetActive (false);
	}
}
