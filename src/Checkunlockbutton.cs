/*
 * Hides an unlock-all button once saved progress shows there is nothing left to unlock, checking
 * each time the button is enabled.
 */
using UnityEngine;

public class Checkunlockbutton : MonoBehaviour 
{
	public enum Buttonstats {unlockallbikes,unlockallchallenges};
	public Buttonstats _Currentbuttonstatus;
	// Use this for initialization
	void OnEnable () 
	{
		Checkbuttonstatus ();
	}

	public void Checkbuttonstatus () 
	{
		if (_Currentbuttonstatus == Buttonstats.unlockallbikes) 
		{
			int Checkcount=0;
			// Counts the '1' characters in the saved bike string; nine or more hides the bike
			// button.
			char[] Bikelists=PlayerPrefs.GetString(Upgradepage.Bikesunlocked).ToCharArray();
			for(int i=0;i<Bikelists.Length;i++)
			{
				if(Bikelists[i]=='1')
					Checkcount++;
			}
			if(Checkcount>=9)
				gameObject.SetActive(false);
		}
		if (_Currentbuttonstatus == Buttonstats.unlockallchallenges) 
		{
			// Fifteen or more unlocked challenges hides the challenge button.
			if(PlayerPrefs.GetInt(Upgradepage.Totalchallengesunlocked)>=15)
				gameObject.SetActive(false);
		}
	
	}
}
