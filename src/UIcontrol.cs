/*
 * Runs the in-game interface of a ride. Start sets up lighting, music, steering controls and the
 * countdown, and by Menupage flags either a timed mission (StartMission after one second) or a
 * race against the AI rider to a random checkpoint. While riding, the button handlers only write
 * static flags on Gamecontrol, and LateUpdate moves the two race progress icons. A run ends
 * through a mission or race finish, the timer running out, Home or an unused resume offer, and
 * unless the rider resumes these lead to Showresultspage, which banks the run's coins and plays
 * the result music. Nextbuttonclicked clears Gamecontrol's statics and loads the Menu scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class UIcontrol : MonoBehaviour
{
    public static bool IsTilt = true;
	public static UIcontrol Obj;
    public Image Boosterfillimg;
    public Text[] Scoretexts;
    public Text Introtext;
    public Text Travelleddistance;
    public Text Bikespeedtext;
    public Text Collectedcoins;
    public Text Ingamecollectedcoins;
    public Text Ingamedistancetravelled;
    public Text Missiontimershowtext;
    public Text Overtakecounttext;
    public Text Nextbuttontext;
    public Text Totalcoins;
    public GameObject Pauseset;
    public GameObject Resumpageset;
    public GameObject Levelcompleteset;
    public GameObject Loadingset;
    public GameObject Ingamecontrols;
    public GameObject Missionobj;
    public GameObject Checkpointobj;
    public GameObject Missiontimerobj;
    public GameObject Glasseffectimage;
    public GameObject Camerahelpobj;
    public GameObject Tiltcontrolbutton;
    public GameObject Arrowcontrolbutton;
    public GameObject Multiplayerset;
    public GameObject Playericon;
    public GameObject AIplayericon;
    public Image Resumeimage;
    public GameObject Tiltcontrols;
    public GameObject Arrowkeycontrols;
    [SerializeField]
    public Missiondata[] Allmissions;
    /// <summary>
    /// One mission's settings from the Inspector: Missiontime and Missionrewardvalue apply to every
    /// type, and StartMission reads only the target field matching Currentmissintype.
    /// </summary>
    [System.Serializable]
    public class Missiondata
    {
        public float Missiontime;
        public int Cointargetvalue;
        public int Distancevalue;
        public int Overtakevalue;
        public int Checkpointdistance;
        public int Noofstunts;
        public int Missionrewardvalue;
        public Missiontype Currentmissintype;
        public enum Missiontype
        {
            Coins,
            Distance,
            Overtake,
            Checkpoint,
            Stunts
        }
    }
    public float Missiontimervalue;
    public int Coinstarget;
    public int Collectedcoincount;
    public float Distancetarget;
    public int Overtakevehicletarget;
    public int Overtakenvehiclecount;
    public int OvertakeHeavyvehilcecount;
    public int Stuntstarget;
    public int Performedstunts;
    /// <summary>
    /// Static, so it survives scene loads; it indexes Allmissions.
    /// </summary>
    public static int Missionnumber;
    public Text Missiontimertext;
    public Text MissionText;
    public Text Experttext;
    public GameObject Experttextobj;
    float initialtimervalue;
	public bool Missioncompletednow=false;
    [HideInInspector]
    public Gamecontrol _playerref;
    [HideInInspector]
    public AIcontrol _AIplayerref;
    public string[] Exclamatorytexts = { "EXCELLENT!", "AWESOME!", "AWESTRUCK!", "SUPERB!", "GIGATIC!" };
    public Color Nightcolor;
    public Color Nightfogcolor;
    public Color Directionlightcolor;
    public Material Nightskybox;
    public Light Directionlightref;
    public int Missiontype = -1; // 0 :Cioin, 1:Distance, 2:overtake, 3:checkpoint, 4:stunts
    public AudioSource Playbgaudiosource;
    public AudioClip[] Allclips;
    public bool Timerstopped;
    public static int Nooftimesintogame;
    public int Playerpostion;
    public int Multiplayerrewardvalue;
    public Text Multiplayertext;
    public GameObject Multiplayertextobj;
    float Min, Sec;
    public GameObject Countdownset;
    public Image Countdownimg;
    public Sprite Count3, Count2, Count1, Countgo;
    /// <summary>
    /// Starts true, so a run counts as lost unless ShowmissionFinished clears it.
    /// </summary>
    public bool Challengefailed=true;
    int countdownvalue = 3;
    /// <summary>
    /// Seconds left in the resume offer; FixedUpdate drains it and Showresumepage refills it.
    /// </summary>
    float resettimervalue = 5f;
    Vector3 playerpos;
    Vector3 AIplayerpos;
    public int Multiplayertargetdistance;
    void Awake()
    {
       
        Obj = this;
    }
    void Start()
    {
        // The countdown waits with WaitForSeconds, so it follows Time.timeScale; it enables the
        // in-game controls five seconds in.
        StartCoroutine("Countdown");
        // Both references are taken only if the singletons exist at this point.
        if (Gamecontrol.Obj)
        {
            _playerref = Gamecontrol.Obj;
        }
        if (AIcontrol.Obj)
        {
            _AIplayerref = AIcontrol.Obj;
        }
            if (Menupage.Nightmode)
        {
            RenderSettings.ambientLight = Nightcolor;
            RenderSettings.skybox = Nightskybox;
            RenderSettings.fogColor = Nightfogcolor;
            Directionlightref.color = Directionlightcolor;
        }
        // StartMission runs one second later, so the mission timer's first tick lands at seven
        // seconds, after the countdown has enabled the controls at five.
        if (Menupage.Missionmode)
        {
            Invoke("StartMission", 1f);
        }
        Playbgaudiosource.clip = Allclips[0];
        Playbgaudiosource.loop = true;
        Playbgaudiosource.Play();
        Playbgaudiosource.volume = 0.25f;
        Loadingset.SetActive(false);
        Multiplayerset.SetActive(false);
        Ingamecontrols.SetActive(false);
        if (IsTilt)
        {
            Tiltcontrols.SetActive(true);
            Arrowcontrolbutton.SetActive(true);
        }
        else
        {
            Arrowkeycontrols.SetActive(true);
            Tiltcontrolbutton.SetActive(true);
        }
        if (!PlayerPrefs.HasKey("Camhelp") && !Menupage.IsMultiplayer)
        {
            Camerahelpobj.SetActive(true);
        }
        // Static, so the count grows with each scene start in the session; it is passed to the ad
        // manager here and on the results page.
        Nooftimesintogame++;
        if (Menupage.IsMultiplayer)
        {
            Multiplayerset.SetActive(true);
            // Random.Range with ints excludes the maximum: the race length is 800 to 2399 and the
            // reward 200, 300, 400 or 500.
            Multiplayertargetdistance = Random.Range(800, 2400);
            Multiplayerrewardvalue =Random.Range(2,6)*100;
            Checkpointobj = Instantiate(Resources.Load("MultiplayerCheckpoint")as GameObject);
            Checkpointobj.SetActive(true);
            Vector3 temp = Checkpointobj.transform.position;
            // Distance units are four world units, as in checkpoint missions: a target of 1000
            // puts the checkpoint 4000 units ahead of the player.
            temp.z = _playerref.transform.position.z + Multiplayertargetdistance * 4;
            Checkpointobj.transform.position = temp;
            Debug.Log("Multiplayeridistance :: " + Multiplayertargetdistance);
            Missionobj.SetActive(true);
            MissionText.text = "REACH CHECK POINT!";
        }
        Multiplayertextobj.SetActive(false);
        if (AdManager.instance) // InGame,NoofTimeInGame,Distance
            AdManager.instance.RunActions(AdManager.PageType.InGame, Nooftimesintogame, 0);
    }
    /// <summary>
    /// Sets up the mission chosen by the static Missionnumber; the enum holds one value, so exactly
    /// one of the type blocks below runs, and it also sets Missiontype for the results page.
    /// </summary>
    public void StartMission()
    {
        Missiontimervalue = Allmissions[Missionnumber].Missiontime;
        if (Allmissions[Missionnumber].Currentmissintype == Missiondata.Missiontype.Coins)
        {
            Coinstarget = Allmissions[Missionnumber].Cointargetvalue;
            MissionText.text = "COLLECT " + Coinstarget + " COINS";
            Missiontype = (int)Missiondata.Missiontype.Coins;
        }
        if (Allmissions[Missionnumber].Currentmissintype == Missiondata.Missiontype.Distance)
        {
            Distancetarget = Allmissions[Missionnumber].Distancevalue;
            MissionText.text = "TRAVEL " + Distancetarget + " DISTANCE";
            Missiontype = (int)Missiondata.Missiontype.Distance;
        }
        if (Allmissions[Missionnumber].Currentmissintype == Missiondata.Missiontype.Overtake)
        {
            Overtakevehicletarget = Allmissions[Missionnumber].Overtakevalue;
            MissionText.text = "OVERTAKE " + Overtakevehicletarget + " HEAVY VEHICLES";
            Missiontype = (int)Missiondata.Missiontype.Overtake;
        }
        if (Allmissions[Missionnumber].Currentmissintype == Missiondata.Missiontype.Checkpoint)
        {
            MissionText.text = "REACH CHECK POINT ";
            // The prefab is loaded from Resources by name and placed Checkpointdistance × 4 units
            // ahead along z, keeping its prefab x and y.
            Checkpointobj = Instantiate(Resources.Load("Checkpoint")as GameObject);
            Checkpointobj.SetActive(true);
            Vector3 temp = Checkpointobj.transform.position;
            temp.z = Allmissions[Missionnumber].Checkpointdistance * 4+_playerref.transform.position.z;
            Checkpointobj.transform.position = temp;
            Missiontype = (int)Missiondata.Missiontype.Checkpoint;
        }
        if (Allmissions[Missionnumber].Currentmissintype == Missiondata.Missiontype.Stunts)
        {
            Stuntstarget = Allmissions[Missionnumber].Noofstunts;
            MissionText.text = "PERFORM " + Stuntstarget + " STUNTS ";
            Missiontype = (int)Missiondata.Missiontype.Stunts;
        }

        initialtimervalue = Missiontimervalue;
        Missionobj.SetActive(true);
        Missiontimerobj.SetActive(true);
        InvokeRepeating("Showmissiontimer", 6f, 1f);
    }
        /// <summary>
        /// Decrements before displaying, so a 90-second mission first shows 1:29 (Min =
        /// floor(89/60) = 1, Sec = 89 − 60 = 29). At zero it stops itself, stops the game and
        /// offers the resume page; Timerstopped tells Resumegamenow to restart the timer.
        /// </summary>
        void Showmissiontimer()
    {
        Missiontimervalue--;
        if (Missiontimervalue > 0)
        {
            Min = Mathf.FloorToInt(Missiontimervalue / 60);
            Sec = Mathf.FloorToInt(Missiontimervalue - Min * 60);
            Missiontimershowtext.text = string.Format("{0:0}:{1:00}", Min, Sec);
        }
        if (Missiontimervalue <= 0)
        {
            CancelInvoke("Showmissiontimer");
            _playerref.Stopgamenow();
            Showresumepage();
            Timerstopped = true;
        }
    }
    /// <summary>
    /// Turns on tilt steering: the tilt controls and the button for switching to arrow keys show,
    /// and IsTilt, being static, carries the choice into the next run's Start.
    /// </summary>
    public void Showarrowcontrol()
    {
        Arrowcontrolbutton.SetActive(true);
        Tiltcontrolbutton.SetActive(false);
        Tiltcontrols.SetActive(true);
        Arrowkeycontrols.SetActive(false);
        IsTilt = true;
    }
    /// <summary>
    /// The reverse: the arrow keys show with the button back to tilt, and IsTilt is cleared.
    /// </summary>
    public void ShowTitlcontrol()
    {
        Arrowcontrolbutton.SetActive(false);
        Tiltcontrolbutton.SetActive(true);
        Tiltcontrols.SetActive(false);
        Arrowkeycontrols.SetActive(true);
        IsTilt = false;

    }
    public void ShowmissionFinished()
    {
		if(!Missioncompletednow){
			Missioncompletednow=true;
		}
		// A second call finds the finish done and does nothing.
		else return;
		CancelInvoke("Showmissiontimer");
        MissionText.text = "MISSION COMPLETED!";
        Missionobj.SetActive(true);
        Missiontimerobj.SetActive(false);
        // Both the stop and the results wait three seconds, leaving the completed message on
        // screen.
        _playerref.Invoke("Stopgamenow", 3f);
        Invoke("Showresultspage", 3f);
        Challengefailed = false;
        // Only replaying the highest unlocked challenge unlocks the next one and pays the reward.
        // With 3 unlocked, mission index 2 gives 3 >= 3 and raises the count to 4, while index 1
        // gives nothing extra. The reward goes into this run's coins, which Showresultspage banks.
        if (Missionnumber + 1 >= PlayerPrefs.GetInt(Upgradepage.Totalchallengesunlocked))
        {
            PlayerPrefs.SetInt(Upgradepage.Totalchallengesunlocked, PlayerPrefs.GetInt(Upgradepage.Totalchallengesunlocked) + 1);
            Gamecontrol.Collectedcoins += Allmissions[Missionnumber].Missionrewardvalue;
        }
    }
    public void ShowmultiplayerLevelfinished()
    {
		if(!Missioncompletednow){
			Missioncompletednow=true;
		}
		// A second call, such as both riders crossing the checkpoint, finds it done.
		else return;
        MissionText.text = "CHALLENGE COMPLETED!";
        Missionobj.SetActive(true);
        Missiontimerobj.SetActive(false);
        _playerref.Invoke("Stopgamenow", 0.5f);
        Invoke("Showresultspage", 0.5f);
        Multiplayertext.gameObject.SetActive(true);
        Multiplayertextobj.SetActive(true);
        Multiplayertext.text = "YOU LOSE!";
        // Within this class only ShowmissionFinished clears Challengefailed, so the win text and
        // reward depend on it having been cleared before this call.
        if (!Challengefailed)
        {
            Gamecontrol.Collectedcoins += Multiplayerrewardvalue;
            Multiplayertext.text = "YOU WON!";
        }
        // Replaced half a second later by Showresultspage, after it adds the run's coins.
        Totalcoins.text = Upgradepage.CheckCash().ToString();
    }
    /// <summary>
    /// Takes five seconds in all: one second blank, then 3, 2, 1 and GO for a second each, then the
    /// controls appear.
    /// </summary>
    IEnumerator Countdown()
    {      
        yield return new WaitForSeconds(1f);
        Countdownset.SetActive(true);
        Countdownimg.sprite = Count3;
        yield return new WaitForSeconds(1f);
        Countdownimg.sprite = Count2;
        yield return new WaitForSeconds(1f);
        Countdownimg.sprite = Count1;
        yield return new WaitForSeconds(1f);
        Countdownimg.sprite = Countgo;
        yield return new WaitForSeconds(1f);
        Ingamecontrols.SetActive(true);
    }
    void LateUpdate()
    {
        if (Menupage.IsMultiplayer)
        {
            playerpos = Playericon.transform.localPosition;
            // Maps distance travelled to 0–400 local units along the bar: with a target of 1600,
            // 800 travelled puts the icon at x = 200. The float cast keeps 400 / target from being
            // integer division, which would give zero for any target above 400.
            playerpos.x = Gamecontrol.Travelleddistance * (400 /(float) Multiplayertargetdistance);
            Playericon.transform.localPosition = playerpos;
            AIplayerpos = AIplayericon.transform.localPosition;
            AIplayerpos.x = AIcontrol.Travelleddistance * (400 /(float) Multiplayertargetdistance);
            AIplayericon.transform.localPosition = AIplayerpos;
        }
    }
    void FixedUpdate()
    {       
        // The resume offer lasts five seconds of physics time, since in FixedUpdate Time.deltaTime
        // is the fixed step. The fill drains from 1 to 0, and at zero the run counts as failed and
        // the results show, with the timer reset for a later offer.
        if (Gamecontrol.Gamestopnow && Resumpageset.activeSelf)
        {        
            resettimervalue -= Time.deltaTime;
            Resumeimage.fillAmount = resettimervalue / 5f;
            if (resettimervalue <= 0)
            {
                Resumpageset.SetActive(false);
                Challengefailed = true;
                Showresultspage();
                resettimervalue = 5;
            }
        }
    }
    public void Showcollectedcoins()
    {
        Ingamecollectedcoins.text = Gamecontrol.Collectedcoins.ToString();
    }
    public void Showpauseset()
    {
        Pauseset.SetActive(true);
        // A time scale of 0 freezes physics, scaled waits and Invoke calls until Hidepauseset
        // restores 1.
        Time.timeScale = 0;
    }
    public void Showmoregamesfunc()
    {
         AdManager.instance.ShowMoreGames();
    }
    public void Hidepauseset()
    {
        Pauseset.SetActive(false);
        Time.timeScale = 1;
    }
    public void Homeclicked()
    {
        _playerref.Stopgamenow();
        Hidepauseset();
        Resumpageset.SetActive(false);
        Showresultspage();
    }
    public void watchvideobuttonclicked()
    {
        // Resumes only when the ad callback reports true; without an AdManager the button does
        // nothing.
        if (AdManager.instance)
        {
            AdManager.instance.ShowRewardVideoWithCallback(delegate (bool result) {
                if (result)
                {
                    Resumegamenow();
                }
            });
        }
    }
    public void Resumegamenow()
    {
        Resumpageset.SetActive(false);
        // The rider resumes after five seconds, when the restarted countdown enables the controls.
        Gamecontrol.Obj.Invoke("Resumegamenow", 5f);
        StartCoroutine("Countdown");
        Introtext.text = " ";
        Introtext.gameObject.SetActive(true);
        if (Timerstopped)
        {
            Timerstopped = false;
            // A run that ended on the timer gets 60 fresh seconds, ticking again after the same
            // six-second delay.
            Missiontimervalue = 60;
            InvokeRepeating("Showmissiontimer", 6f, 1f);
        }
    }
    public void Showresumepage()
    {
        Glasseffectimage.SetActive(false);
        Ingamecontrols.SetActive(true);
        Resumpageset.SetActive(true);
        // Each offer starts with a full five seconds for FixedUpdate to count down.
        resettimervalue = 5f;
        if (AdManager.instance)
            AdManager.instance.RunActions(AdManager.PageType.PreLF, 1, 0);
    }
    public void Showresultspage()
    {
        // Home and a resume offer running out reach here with the mission timer still going, and
        // Home just after a crash with its resume offer still to come.
        CancelInvoke("Showmissiontimer");
        CancelInvoke("Showresumepage");
        // Only mission runs get their win or lose line here; races set theirs in
        // ShowmultiplayerLevelfinished.
        if (Menupage.Missionmode)
        {
            if (Challengefailed)
            {
                Multiplayertextobj.SetActive(true);
                Multiplayertext.gameObject.SetActive(true);
                Multiplayertext.text = "YOU LOSE!";
            }
            else
            {
                Multiplayertextobj.SetActive(true);
                Multiplayertext.gameObject.SetActive(true);
                Multiplayertext.text = "YOU WON!";      
            }
        }               
        Ingamecontrols.SetActive(false);
        Levelcompleteset.SetActive(true);
        Collectedcoins.text = "" + Gamecontrol.Collectedcoins;
        Travelleddistance.text = "" + Mathf.CeilToInt(Gamecontrol.Travelleddistance);
        // Missiontype stays -1 outside missions, so only overtake missions show the heavy-vehicle
        // count; all others show total overtakes.
        if (Missiontype == (int)Missiondata.Missiontype.Overtake)
        {
            Overtakecounttext.text = OvertakeHeavyvehilcecount.ToString();
        }

            else
            
            Overtakecounttext.text = Overtakenvehiclecount.ToString();
        // The run's coins, including any mission or race reward, are added to the saved cash
        // before the total is shown.
        Upgradepage.Addcash(Gamecontrol.Collectedcoins);
        Totalcoins.text = Upgradepage.CheckCash().ToString();
        Playbgaudiosource.clip = Allclips[1];
        Playbgaudiosource.loop = false;
        Playbgaudiosource.Play();
        Playbgaudiosource.volume = 0.5f;
        _playerref.Bikesound.Stop();
        if (AIvehilcecontrol.Obj)
            AIvehilcecontrol.Obj.MuteallvehiclesSound();
        if (AdManager.instance)
            AdManager.instance.RunActions(AdManager.PageType.LC, Nooftimesintogame,Mathf.CeilToInt(Gamecontrol.Travelleddistance)); //  LevelComplete,Nooftimesintogame,Distance
    }
    public void Nextbuttonclicked()
    {
        // Gamecontrol's values are static and would carry into the next scene, so they are cleared
        // here; Hidepauseset also restores time scale 1 in case the game was paused.
        Gamecontrol.Gamestopnow = false;
        Gamecontrol.Collectedcoins = 0;
        Gamecontrol.Travelleddistance = 0;
        Hidepauseset();
        Resumpageset.SetActive(false);
        Levelcompleteset.SetActive(false);
        Loadingset.SetActive(true);
        SceneManager.LoadScene("Menu");
    }
    public void BoosterClicked()
    {
        Gamecontrol.Boosterclicked = true;
    }
    /// <summary>
    /// The steering and pedal handlers only set or clear static flags on Gamecontrol; pressing a
    /// lean also zeroes Steerinput.
    /// </summary>
    public void Leftmove()
    {
        Gamecontrol.Leftlean = true;
        Gamecontrol.Steerinput = 0;
    }
    public void Rightmove()
    {
        Gamecontrol.Rightlean = true;
        Gamecontrol.Steerinput = 0;
    }
    public void Accelnow()
    {

        Gamecontrol.Accel = true;

    }
    public void Deaccel()
    {

        Gamecontrol.Deaccel = true;

    }
    /// <summary>
    /// Releasing either lean button clears both flags.
    /// </summary>
    public void Idlenow()
    {
        Gamecontrol.Leftlean = false;

        Gamecontrol.Rightlean = false;

    }
    /// <summary>
    /// Clears acceleration, braking and booster together.
    /// </summary>
    public void Disablebooster()
    {

        Gamecontrol.Accel = false;
        Gamecontrol.Deaccel = false;
        Gamecontrol.Boosterclicked = false;
    }
    public void ShowScoretext(int score)
    {
        // Uses the first inactive text in the pool; if all are showing, this call adds no score
        // popup.
        for(int t = 0; t < Scoretexts.Length; t++)
        {
            if (!Scoretexts[t].gameObject.activeSelf)
            {
                Scoretexts[t].gameObject.SetActive(true);
                Scoretexts[t].text = "+" + score;
                break;
            }
        }
        // Scores above 6 add a random cheer; the int Random.Range excludes its maximum, so every
        // entry of Exclamatorytexts can be picked.
        if (score > 6)
        {
            Experttext.text = Exclamatorytexts[Random.Range(0, Exclamatorytexts.Length)];
            Experttextobj.SetActive(true);
        }
    }
}
