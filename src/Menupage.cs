/*
 * Main menu that decides which page to show when the menu scene loads. It owns the shared fade
 * object and the static flags the other pages use to pass the chosen mode. Page changes send the
 * out trigger, start the fade, disable the menu a second later, and open the next page through its
 * Obj after half a second.
 */
using UnityEngine;

public class Menupage : MonoBehaviour 
{
	public static Menupage Obj=null;
	public Animator Setanim;
	public GameObject Fadeobj;
	public static bool Isstarted;
	public GameObject AudiosourceMenu;
	public static bool  Checkistwoway,Missionmode,Nightmode,IsMultiplayer,IsFromChallengespage,IsFromDayNightmodepage;
	public UnityEngine.UI.Image Bgimage;
	public Sprite Fullimg;
	public Sprite Blurimg;
	public GameObject Loadingset;
	void Awake () 
	{
		Obj = this;
		// Stored data is set up in Awake, before any page's Start reads it.
		Upgradepage.Initializedata ();
	}
	
	void Start () 
	{
		// Isstarted is static, so it survives scene reloads. The first load shows the mode page
		// after two seconds. Later loads reopen pages according to the flags, which are checked in
		// turn, so more than one can fire.
		if (!Isstarted) 
		{
			UIcontrol.IsTilt=true;
			Isstarted=true;
			Invoke("ShowModesNow",2f);
		}
		else
		{
			Bgimage.sprite=Blurimg;

			if(IsFromChallengespage)
			{
				ShowChallengespage();
			}
			if(IsFromDayNightmodepage)
			{
				ShowDayNightmodepage();
			}
			if(IsMultiplayer)
			{
				ShowUpgradenow();
			}
		}
		if (AudiosourceMenu.GetComponent<AudioSource> ()) 
		{
			AudiosourceMenu.GetComponent<AudioSource> ().Play ();
		}
		Loadingset.SetActive (false);
		// Menu ad actions only run when an ad manager instance exists.
		if (AdManager.instance) 
		{

			AdManager.instance.RunActions(AdManager.PageType.Menu, 1, 0);
		}
		
	}

	public void Menupageup()
	{
		gameObject.SetActive (true);
		Setanim.SetTrigger ("Setin");
	}
	
	public void MenupageDown()
	{ 
		Setanim.SetTrigger ("Setout");
		Closepopup ();
	}
	
	public void  ShowModesNow()
	{
		Bgimage.sprite=Blurimg;
		Modeselectionpage.Obj.Invoke ("Modeselectionup", 0.5f);
		MenupageDown ();
	}
	
	public void ShowChallengespage()
	{
		Missionselectionpage.Obj.Invoke ("Missionselectionup", 0.5f);
		MenupageDown ();
	}

	public void ShowDayNightmodepage()
	{
		Daynightmodeselection.Obj.Invoke ("Daynightpopup", 0.5f);
		MenupageDown ();
	}
	
	public void ShowUpgradenow()
	{
		Upgradepage.Obj.Invoke ("Upgradeup", 0.5f);
		MenupageDown ();
	}

	public void ShowSettingsnow()
	{
		Settingspage.Obj.Invoke ("Settingsup", 0.5f);
		Modeselectionpage.Obj.Invoke ("ModeselectionDown", 0f);
	}

	public void Closepopup()
	{
		Showfadeobj ();
		Invoke ("Disablenow",1f);
	}
	void Disablenow()
	{
		
		gameObject.SetActive (false);
	}
	
	public static void Showfadeobj()
	{
		// Uses the registered instance, so a Menupage must have run Awake first.
		Obj.Fadeobj.SetActive (true);
	}
	
	public void Showachievements()
	{
		AdManager.instance.ShowAchievements ();
	}
	
	public void Showleaderboard()
	{
		AdManager.instance.ShowLeaderBoards ();
	}
}
