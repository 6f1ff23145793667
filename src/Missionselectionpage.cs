/*
 * Challenge list page. It hides locks for unlocked challenges, scrolls to show progress, and on
 * selection sets the Menupage mission flags and randomly picks the road setup before opening the
 * upgrade page. A locked challenge starts a purchase instead.
 */
using UnityEngine;

public class Missionselectionpage : MonoBehaviour 
{
	public static Missionselectionpage Obj;
	public Animator Setanim;
	public GameObject Levelscontainer;
	public GameObject Unlockallchallenges;
	public System.Collections.Generic.List<GameObject> Totallocks;
	public UnityEngine.UI.Scrollbar _scrollrectref;
	
	// Use this for initialization
	void Awake () 
	{
		Obj=this;
		gameObject.SetActive (false);
	}

	public void  Missionselectionup()
	{
		gameObject.SetActive (true);
		Setanim.SetTrigger ("Setin");
		CheckAllLevels ();
		// Example: 6 of 15 unlocked sets the scrollbar to 0.4.
		_scrollrectref.value = PlayerPrefs.GetInt (Upgradepage.Totalchallengesunlocked) / 15f;
		if (AdManager.instance) 
		{
			AdManager.instance.RunActions(AdManager.PageType.LvlSelection, UIcontrol.Missionnumber, 0);
		}
		
	}
	
	public void CheckAllLevels()
	{
		for (int i=0; i<Totallocks.Count; i++) 
		{
			// Hides the locks of the first N challenges, where N is the unlocked count; this
			// method never shows a lock again.
			if(i < PlayerPrefs.GetInt (Upgradepage.Totalchallengesunlocked))
			{
				Totallocks[i].SetActive(false);
			}
		}
	}
	
	public void MissionselectionDown()
	{ 
		Setanim.SetTrigger ("Setout");
		Closepopup ();
	}
	 
	public void Challengeclicked(int Number)
	{
		// Challenge numbers start at 0, so a challenge is playable when its number is below the
		// unlocked count.
		if (Number < PlayerPrefs.GetInt (Upgradepage.Totalchallengesunlocked)) 
		{
			Menupage.Missionmode=true;
			UIcontrol.Missionnumber=Number;
			Menupage.IsFromChallengespage=true;
			ShowUpgradepage();
			Menupage.Checkistwoway=false;
			Menupage.Nightmode=false;
			// Range(1, 100) returns 1 to 99, so 29 of 99 values give night mode.
			int randomdaynight=UnityEngine.Random.Range(1,100);
			if(randomdaynight>70)
				Menupage.Nightmode=true;
			// Challenges numbered 5 and up use two-way roads.
			if(Number>4)
				Menupage.Checkistwoway=true;
		} 
		else 
		{
			// Selecting a locked challenge opens a purchase instead.
			AdManager.instance.BuyItem(2,true,null);
		}
	}

	public void ShowUpgradepage()
	{
		MissionselectionDown ();
		Upgradepage.Obj.Invoke ("Upgradeup", 0.5f);
	}

	public void ShowMenunow()
	{
		MissionselectionDown ();
		Menupage.Obj.Invoke ("Menupageup", 0.5f);
	}


	public void Showmodenow()
	{
		MissionselectionDown ();
		Modeselectionpage.Obj.Invoke ("Modeselectionup", 0.5f);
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
