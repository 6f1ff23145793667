/*
 * Drives the player vehicle and the run's rules around it. Each physics step turns steering input
 * (keys, on-screen lean buttons or device tilt) into a sideways move and a body tilt. It also
 * turns a forward speed into rigidbody velocity. Collisions and triggers change health, booster
 * charge, coins, magnet and mission progress, which they write into UIcontrol counters. Input
 * arrives through static flags (Accel, Deaccel, Leftlean, Rightlean, Boosterclicked), and other
 * code reads state here through statics such as Gamestopnow, Magnetpower, Collectedcoins and
 * Travelleddistance. Both update loops do nothing until the intro ends, five seconds after Start,
 * and stay idle while Stopgamenow holds the game until Resumegamenow clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gamecontrol: MonoBehaviour {

    /// <summary>
    /// Keys reads the Horizontal axis; Mobile uses the lean flags or tilt. Start always sets
    /// Mobile, whatever the inspector holds.
    /// </summary>
    public enum Controltype
    {
        Keys,
        Mobile

    }
    /// <summary>
    /// Steering value kept within -1..1 on the Mobile paths; it moves the vehicle sideways and
    /// rolls the body.
    /// </summary>
    public static float Steerinput;
    public Controltype _Controltype;
    public float Health = 100;
    public float speed=50;
    public float Maxspeed = 50;
    public static bool Leftlean;
    public static bool Rightlean;
    public static bool Accel;
    public static bool Deaccel;
    public GameObject[] Coineffect;
    public static Gamecontrol Obj;
    public GameObject Nitroeffect;
    public GameObject Magneteffect;
    public AudioSource Bikesound;
    public AudioSource Nitrosound;
    public AudioSource Crashsound;
    public AudioSource Playervoicesource;
    public AudioSource Landsoundsource;
    public AudioClip[] Crashsounds;
    public AudioClip[] Playervoiceclips;
    public AudioClip[] Carlandclips;
    /// <summary>
    /// While true, FixedUpdate and the HUD part of LateUpdate return at once.
    /// </summary>
    public static bool Gamestopnow;
    public static int Collectedcoins;
    public static float Travelleddistance;
    public GameObject Wholecarbody;
    public GameObject Carbody;
    public GameObject Handsobj;
    public Rigidbody _Bikerigidbody;
    public bool IsBooster;
    UIcontrol _UIcontrolobj;
    public GameObject Fpsviewobj;
    public GameObject Chasisobj;
    public GameObject Shieldobj;
    public Vector3 Fpsviewpos;
    public Camfollow _camfollowobj;
    public float Handlerotationlimit=15;
    /// <summary>
    /// Degrees of body roll per unit of steering: 5 in camera view 2, otherwise 2.
    /// </summary>
    int Rotatinvalue=2;
    public static bool Boosterclicked;
    public static bool Magnetpower;
    /// <summary>
    /// Booster charge from 0 to 100, shown as Boostercount/100 on the fill image. Boosting drains
    /// 10 per second, so a full bar lasts 10 s.
    /// </summary>
    public float Boostercount;
    float Boostermaxspeed;

    public Light Sportlightobj;

    public static bool Intronow=true;
    /// <summary>
    /// Start z position; Travelleddistance is (z - initialpos) / 4, so 400 units travelled shows
    /// 100.
    /// </summary>
    float initialpos;
    /// <summary>
    /// Makes sure each finish screen is invoked at most once per run.
    /// </summary>
    bool Missionfinished;
    public Transform[] Allwheels;
    public Transform[] Allwheelparticles;
    public Animator Carjumpanim;
    Vector3 pos;
    /// <summary>
    /// Statics outlive scene loads, so held-input flags are cleared here so that a new run does not
    /// start with a stale button press.
    /// </summary>
    void Awake()
    {
        Boosterclicked = false;
        Deaccel = false;
        Accel = false;
        Rightlean = false;
        Leftlean = false;

    }
    void Start ()
    {

       
        // Overrides the inspector value, so each run starts at 40.
        speed = 40;
        _Controltype = Controltype.Mobile;
        Nitroeffect.SetActive(false);
        Magneteffect.SetActive(false);
        Intronow = true;
        // Startnow ends the intro after 5 s; until then Intronow blocks movement and the HUD
        // updates.
        Invoke("Startnow", 5);

        if (UIcontrol.Obj)
        {
            _UIcontrolobj = UIcontrol.Obj;
        }
        if (Camfollow.Obj)
        {
            _camfollowobj = Camfollow.Obj;
        }
        // Default charge cap, e.g. 70 with Maxspeed 50; each boost recomputes it.
        Boostermaxspeed = Maxspeed+20;
        Sportlightobj.gameObject.SetActive(false);
        if (Menupage.Nightmode)
        {
            Sportlightobj.gameObject.SetActive(true);
        }
        _Bikerigidbody = GetComponent<Rigidbody>();
        initialpos = transform.position.z;
        Handsobj.SetActive(false);
        Magnetpower = false;

    }
    /// <summary>
    /// Setting constraints to FreezeRotation replaces any constraints the rigidbody had, so from
    /// here it can move freely but not turn.
    /// </summary>
    void Startnow()
    {
        Bikesound.Play();
        Intronow = false;
        // The upper bound of Random.Range on ints is exclusive, so this plays clip 0 or 1.
        PlayplayerRandomvoicenow(0, 2);
        _Bikerigidbody.constraints = RigidbodyConstraints.FreezeRotation;
    }
    void LateUpdate()
    {

        // The key checks sit before the stop check, so they also work during the intro and while
        // the game is stopped.
        if (Input.GetKeyDown(KeyCode.LeftControl))
        {
            
            Boostercount = 100;
            Boostercount = Mathf.Clamp(Boostercount, 0, 100);
            _UIcontrolobj.Boosterfillimg.fillAmount = Boostercount / 100;
        }
        if (Input.GetKeyDown(KeyCode.Q))
        {
            Carjumpanim.SetTrigger("Leftdrift");
            for (int i = 0; i < Allwheelparticles.Length; i++)
            {
                Allwheelparticles[i].gameObject.SetActive(true);
            }
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            Carjumpanim.SetTrigger("Rightdrift");
            for (int i = 0; i < Allwheelparticles.Length; i++)
            {
                Allwheelparticles[i].gameObject.SetActive(true);
            }
        }
        if (Input.GetKeyDown(KeyCode.F))
        {
            EnableMagnet();
        }


        if (Gamestopnow || Intronow)
        {
            return;
        }
        // Values are rounded up for display, e.g. 12.1 shows as 13.
        _UIcontrolobj.Ingamedistancetravelled.text = Mathf.CeilToInt(Travelleddistance).ToString();
        _UIcontrolobj.Bikespeedtext.text = Mathf.CeilToInt(_Bikerigidbody.velocity.magnitude).ToString();

        if (Menupage.Missionmode)
        {
            // Once the distance goal is reached, the shield and Dontcrashnow stay on for the rest
            // of the run, and Missionfinished makes the finish screen appear only once.
            if ((Travelleddistance >= _UIcontrolobj.Distancetarget)&&(_UIcontrolobj.Missiontype==(int)UIcontrol.Missiondata.Missiontype.Distance))
            {
                Dontcrashnow = true;
                Shieldobj.SetActive(true);
                if (!Missionfinished)
                {
                    _UIcontrolobj.Invoke("ShowmissionFinished", 0);
                    Missionfinished = true;
                }
                
            }
        }
       
        // Wheels spin a fixed 45 degrees per frame, whatever the speed, and only while grounded.
        for (int i = 0; i < Allwheels.Length; i++)
        {
            if (!IsInAir)
            {
                Allwheels[i].Rotate(45, 0, 0);
            }

        }
    }

    bool Onlyonce;
    public bool Reachedboundarieds;
    Vector3 carbodyeuler;
    /// <summary>
    /// Order per step: steering input, speed changes, sideways move and tilt, speed clamp,
    /// velocity, position clamp, distance, booster.
    /// </summary>
    void FixedUpdate()
    {
        if (Gamestopnow || Intronow)
        {
            return;
        }
        if (_Controltype == Controltype.Keys)
        {
            Steerinput = Input.GetAxis("Horizontal");
        }

        if (_Controltype == Controltype.Mobile)
        {
            // Buttons ramp steering by 0.05 per step, so full lock takes 20 steps, 0.4 s at a 0.02
            // s physics step.
            if (!UIcontrol.IsTilt)
            {
                if (Leftlean)
                {
                    Steerinput -= 0.05f;
                    Steerinput = Mathf.Clamp(Steerinput, -1, 1);
                }
                else if (Rightlean)
                {
                    Steerinput += 0.05f;
                    Steerinput = Mathf.Clamp(Steerinput, -1, 1);
                }
                else
                {
                    // With no lean held, steering eases back by 0.05 per step and snaps to 0 when
                    // it crosses. For example, 0.12 goes to 0.07, then 0.02, then 0.
                    if (Steerinput > 0)
                    {
                        Steerinput -= 0.05f;
                        if (Steerinput < 0)
                        {
                            Steerinput = 0;
                        }
                    }
                    else
                    {
                        Steerinput += 0.05f;
                        if (Steerinput > 0)
                        {
                            Steerinput = 0;

                        }
                    }
                }
            }


            if (UIcontrol.IsTilt)
            {
                
                    // Full lock comes from about 0.17 g of sideways tilt, since 1/6 times 6
                    // reaches the clamp.
                    Steerinput = Input.acceleration.x * 6f;
                    Steerinput = Mathf.Clamp(Steerinput, -1, 1);
                

            }
        }

        if (Accel)
        {
            // Gains 20 per second; from 40 it reaches a Maxspeed of 50 in 0.5 s.
            speed += 20 * Time.deltaTime;
            Onlyonce = false;
            if (_camfollowobj.Camviewvalue != 3)
            {
                _camfollowobj.offsetzvalue = 3;
            }
        }
        else
        {
            // Without Accel, speed is reduced only above 60; at or below 60 it keeps its value.
            if (speed > 60)
            {
                speed -= 20 * Time.deltaTime;
            }
            _camfollowobj.offsetzvalue = 0;
        }
        if (Deaccel)
        {
            speed -= 20 * Time.deltaTime;
            // Onlyonce lets the slow-down voice play once per braking, until Accel is next
            // pressed.
            if (speed <= 10 && !Onlyonce)
            {
                Onlyonce = true;
                PlayplayerSolovoicenow(2);
            }
        }
        // Sideways motion moves the transform rather than the velocity: 0.15 units per step at
        // full lock, 7.5 units/s at a 0.02 s step.
        pos = transform.position;
        if (_camfollowobj.Camviewvalue == 2)
        {
            pos.x += Steerinput * 0.15f;
            Rotatinvalue = 5;
        }
        else
        {
            pos.x += Steerinput * 0.15f;
            Rotatinvalue = 2;
        }
        carbodyeuler = Carbody.transform.eulerAngles;
        // Roll is opposite to steering, e.g. steering 0.5 in view 2 gives -2.5 degrees.
        carbodyeuler.z = Steerinput * -Rotatinvalue;
        // Camera view 3 leaves body and chassis untouched. Otherwise each Lerp moves about half
        // the way per 0.02 s step (25 * 0.02). At a boundary or at speed 5 or less, roll and
        // chassis yaw ease back to level; otherwise the chassis yaws Steerinput * 10 degrees.
        if (_camfollowobj.Camviewvalue != 3)
        {
            if (!IsInAir)
            {
                if (speed > 5)
                {
                    if (Reachedboundarieds)
                    {
                        carbodyeuler.z = 0;
                        Carbody.transform.rotation = Quaternion.Lerp(Carbody.transform.rotation, Quaternion.Euler(carbodyeuler), 25 * Time.deltaTime);
                        Chasisobj.transform.rotation = Quaternion.Lerp(Chasisobj.transform.rotation, Quaternion.Euler(0, Steerinput * 0, 0), 25 * Time.deltaTime);
                    }
                    else
                    {
                        Carbody.transform.rotation = Quaternion.Lerp(Carbody.transform.rotation, Quaternion.Euler(carbodyeuler), 25 * Time.deltaTime);
                        Chasisobj.transform.rotation = Quaternion.Lerp(Chasisobj.transform.rotation, Quaternion.Euler(0, Steerinput * 10, 0), 25 * Time.deltaTime);
                    }
                }
                else
                {
                    carbodyeuler.z = 0;
                    Carbody.transform.rotation = Quaternion.Lerp(Carbody.transform.rotation, Quaternion.Euler(carbodyeuler), 25 * Time.deltaTime);
                    Chasisobj.transform.rotation = Quaternion.Lerp(Chasisobj.transform.rotation, Quaternion.Euler(0, Steerinput * 0, 0), 25 * Time.deltaTime);
                }
            }
            
           

        }

        // While boosting the Maxspeed cap is skipped, so the higher Boostermaxspeed set below can
        // take effect. A held button with an empty bar is no boost.
        if (!Boosterclicked || Boostercount <= 0)
        {
            speed = Mathf.Clamp(speed, 5, Maxspeed);
        }
        // Forward speed goes on z and y keeps the rigidbody's own vertical velocity, so gravity
        // and jumps are not overwritten; x stays 0 because sideways motion is done through the
        // transform.
        Forcedir = Vector3.forward * speed;
        Forcedir.y = _Bikerigidbody.velocity.y;
        if (!IsInAir)
        {
            _Bikerigidbody.velocity = Forcedir;
        }

        if (IsInAir)
        {
            // In the air speed is held at no less than 60, even above Maxspeed; the clamp above
            // has already run, so the forward velocity takes it here.
            if (speed < 60)
            {
                speed = 60;
            }
            Forcedir.z = speed;
            _Bikerigidbody.velocity = Forcedir;
        }
        // Keeps the vehicle within x -5..5 and y 0..10. Reachedboundarieds marks a clamped x edge,
        // and the next step's tilt reads it.
        pos.x = Mathf.Clamp(pos.x, -5f, 5);
        pos.y = Mathf.Clamp(pos.y, 0, 10);
        if (pos.x <= -5)
        {
            Reachedboundarieds = true;
        }
        else if (pos.x >= 5)
        {
            Reachedboundarieds = true;
        }
        else
        {
            Reachedboundarieds = false;
        }

        // The position, including the clamped x and y, is written back only above speed 5.
        if (speed > 5)
        {
            transform.position = pos;
        }
        // Measured from the position read at the start of this step.
        Travelleddistance = ((pos.z - initialpos) / 4f);
     

        // On the first step of a boost, the cap becomes speed + 20, clamped to
        // Maxspeed..Maxspeed+20. For example, at Maxspeed 50 a speed of 45 gives 65, and 60 gives
        // 70. Every step of the boost then holds speed at that cap.
        if (Boosterclicked && (Boostercount > 0))
        {
            
            Boostercount -= Time.deltaTime*10;
            _UIcontrolobj.Boosterfillimg.fillAmount = Boostercount / 100;
            if (!IsBooster)
            {
                
                IsBooster = true;
                _camfollowobj.Boostereffect.SetActive(true);
                Nitroeffect.SetActive(true);
                PlayplayerRandomvoicenow(3, 5);
                Boostermaxspeed = speed + 20;
                Boostermaxspeed = Mathf.Clamp(Boostermaxspeed, Maxspeed,Maxspeed+20);
                if (!Nitrosound.isPlaying)
                {
                    Nitrosound.Play();
                }
            }
            speed = Boostermaxspeed;
            if (_camfollowobj.Camviewvalue != 3)
            {
                _camfollowobj.offsetzvalue = 5;
            }
            
        }
        else
        {
            // Ends the boost's effects and sound when the button is released or the charge runs
            // out.
            if (IsBooster)
            {
                _camfollowobj.Boostereffect.SetActive(false);
                Nitroeffect.SetActive(false);
                IsBooster = false;
                if (Nitrosound.isPlaying)
                {
                    Nitrosound.Stop();
                }

            }

        }
    }

    /// <summary>
    /// Turns on the first inactive effect in the pool; if all are active, none is shown.
    /// </summary>
    void Checkcoineffect()
    {
        for (int i = 0; i < Coineffect.Length; i++)
        {
            if (!Coineffect[i].activeSelf)
            {
                Coineffect[i].SetActive(true);
                break;
            }
        }
    }

    Vector3 Forcedir;
    /// <summary>
    /// While true, collisions take no health; it goes with the shield object.
    /// </summary>
    bool Dontcrashnow;
    /// <summary>
    /// Set on hitting a Ramp and cleared on landing on something tagged Base.
    /// </summary>
    bool IsInAir;
    /// <summary>
    /// An AI hit costs 100, so at full health one unshielded hit ends the run. The struck car's
    /// Crashdirection comes from the world x of the first contact point: left of 0 gives -1,
    /// otherwise 1.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {

        if (col.transform.CompareTag("AI"))
        {
            Crashsound.clip = Crashsounds[Random.Range(0, Crashsounds.Length)];
            Crashsound.Play();
            if(!Dontcrashnow)
            Health -= 100;
            Camfollow.Obj.Cameranim.SetTrigger("Shakenow");
            if(col.transform.GetComponent<MovingAICar>())
            {
                col.transform.GetComponent<MovingAICar>().Bodyobj.layer = 9;
                col.transform.GetComponent<MovingAICar>().Resetrigidbody();
                if(col.contacts[0].point.x < 0)
                {
                    col.transform.GetComponent<MovingAICar>().Crashdirection = -1;
                }
                else
                {
                    col.transform.GetComponent<MovingAICar>().Crashdirection = 1;
                }
                col.transform.GetComponent<MovingAICar>().IsCrashed=true;
                col.transform.GetComponent<MovingAICar>().Invoke("Makecrashfalse", 2);
            }
            if (Health <= 0)
            {
                // Keeps a second hit from stopping the game and scheduling pages again.
                if (Gamestopnow)
                {
                    return;
                }
                Stopgamenow();          
                Invoke("Showcrashedpage", 1.5f);               
                // A single-player crash shows the resume page after 2 s; in multiplayer the run
                // resumes by itself after 2 s.
                if (!Menupage.IsMultiplayer)
                {
                    _UIcontrolobj.Invoke("Showresumepage", 2f);
                }
                else
                {
                    Invoke("Resumegamenow", 2f);
                }
                
            }

            PlayplayerRandomvoicenow(8, 11);
        }
        else if(col.transform!=null)
        {
            if (!col.transform.CompareTag("Base"))
            {
                if (!IsBooster)
                {
                    if (!Dontcrashnow)
                        Health -= 10;
                Camfollow.Obj.Cameranim.SetTrigger("Shakeslight");
                }
            }

            
        }

        // Landing counts only when the vehicle was airborne, so ordinary contact with the ground
        // plays no landing sound.
        if (col.transform.CompareTag("Base"))
        {
            if (IsInAir)
            {
                IsInAir = false;               
                Camfollow.Obj.Cameranim.SetTrigger("Shakenow");
                PlayCarlandsound();
            }
            
        }
        // The ramp is turned off so it cannot be hit again. CancelInvoke keeps just one Downforce
        // pending, set 1 s after the latest ramp.
        if (col.transform.CompareTag("Ramp"))
        {
            col.gameObject.SetActive(false);
            IsInAir = true;
            Carjumpanim.SetTrigger("Jump");
            CancelInvoke("Downforce");
            Invoke("Downforce", 1);
            
        }
    }

    void Showcrashedpage()
    {
        _UIcontrolobj.Ingamecontrols.SetActive(false);
        _UIcontrolobj.Glasseffectimage.SetActive(true);
    }

    void Shakecamnow()
    {
        Camfollow.Obj.Cameranim.SetTrigger("Shakenow");
        PlayCarlandsound();
    }

    /// <summary>
    /// The bike freezes at once; Makeallplayersstatic freezes the AI rigidbodies 1 s later.
    /// </summary>
    public void Stopgamenow()
    {
        _Bikerigidbody.isKinematic = true;
        Gamestopnow = true;
        Magnetpower = false;
        Bikesound.Stop();
        Nitrosound.Stop();
        Nitroeffect.SetActive(false);
        Magneteffect.SetActive(false);

        if (Menupage.IsMultiplayer)
        {
            Debug.Log("Exists in this....multiplayer"+_UIcontrolobj._AIplayerref.name);
        }
        Invoke("Makeallplayersstatic", 1);
    }

    /// <summary>
    /// An impulse of mass * 10 downward changes velocity by 10 units/s downward, whatever the mass.
    /// Each jump also awards a score, adds 10 booster charge and counts as one stunt for a stunt
    /// mission.
    /// </summary>
    void Downforce()
    {
           Debug.Log("Exist in downforce....");
            _Bikerigidbody.AddForce(_Bikerigidbody.mass * 10 * Vector3.up * -1, ForceMode.Impulse);
        UIcontrol.Obj.ShowScoretext(UnityEngine.Random.Range(8, 11));
        Boostercount += 10;
        Boostercount = Mathf.Clamp(Boostercount, 0, 100);
        _UIcontrolobj.Boosterfillimg.fillAmount = Boostercount / 100;
        if (_UIcontrolobj.Missiontype == (int)UIcontrol.Missiondata.Missiontype.Stunts)
        {
            if (Menupage.Missionmode)
            {
                _UIcontrolobj.Performedstunts++;
                if (_UIcontrolobj.Performedstunts >= _UIcontrolobj.Stuntstarget)
                {
                    Dontcrashnow = true;
                    Shieldobj.SetActive(true);
                    if (!Missionfinished)
                    {
                        _UIcontrolobj.Invoke("ShowmissionFinished", 0);
                        Missionfinished = true;
                    }

                }
            }
        }
    }
    
    void Makeallplayersstatic()
    {
        for(int i=0;i< AIvehilcecontrol.Obj.Allvehiclesrigidbodies.Count; i++)
        {
            AIvehilcecontrol.Obj.Allvehiclesrigidbodies[i].isKinematic = true;
        }
    }

    /// <summary>
    /// value holds the latest overtake score roll; count counts overtakes that scored above 6.
    /// </summary>
    int value;
    int count;
    /// <summary>
    /// Each tag is checked in turn with separate ifs, so the order of the blocks sets the order of
    /// effects.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if (col.transform.CompareTag("Scoretrigger"))
        {
            col.gameObject.SetActive(false);
            // Random.Range on ints excludes the upper bound, giving 3 to 9, so the check below
            // passes on 7, 8 or 9.
            value = UnityEngine.Random.Range(3, 10);
            UIcontrol.Obj.ShowScoretext(value);
            Boostercount += 10;
            Boostercount = Mathf.Clamp(Boostercount, 0, 100);
            _UIcontrolobj.Boosterfillimg.fillAmount = Boostercount / 100;
            _UIcontrolobj.Overtakenvehiclecount++;

            if (Menupage.Missionmode)
            {
                // Only overtakes of objects whose name contains "Heavy" count toward the overtake
                // mission.
                if (col.transform.name.Contains("Heavy"))
                {
                    if (_UIcontrolobj.Missiontype == (int)UIcontrol.Missiondata.Missiontype.Overtake)
                    {
                        _UIcontrolobj.OvertakeHeavyvehilcecount++;
                        if (_UIcontrolobj.OvertakeHeavyvehilcecount >= _UIcontrolobj.Overtakevehicletarget)
                        {
                            Dontcrashnow = true;
                            Shieldobj.SetActive(true);
                            if (!Missionfinished)
                            {
                                _UIcontrolobj.Invoke("ShowmissionFinished", 0);
                                Missionfinished = true;
                            }

                        }
                    }
                }
            }
            if (value > 6)
            {
                // The voice plays on the first and then every tenth such overtake.
                if (count % 10 == 0)
                {
                    PlayplayerSolovoicenow(5);
                }
                count++;
            }
        }
        if (col.transform.CompareTag("Coin"))
        {
            // The coin is hidden by shrinking it to zero scale; it is not deactivated.
            col.transform.localScale = Vector3.zero;
            Checkcoineffect();          
            CheckCoincollectfunc();
        }
        if (col.transform.CompareTag("Booster"))
        {
            Boostercount += 30;
            Boostercount = Mathf.Clamp(Boostercount, 0, 100);
            _UIcontrolobj.Boosterfillimg.fillAmount = Boostercount / 100;
            col.gameObject.SetActive(false);
          
            PlayplayerSolovoicenow(6);
        }
        // Finishes the mission and turns the shield on without checking mode or mission type.
        if (col.transform.CompareTag("Checkpoint"))
        {
            Dontcrashnow = true;
            Shieldobj.SetActive(true);
            if (!Missionfinished)
            {
                _UIcontrolobj.Invoke("ShowmissionFinished", 0);
                Missionfinished = true;
            }
        }

        if (col.transform.CompareTag("Dummycoin"))
        {
            col.transform.gameObject.SetActive(false);
            Checkcoineffect();
        }
        if (col.transform.CompareTag("Multiplayercheckpoint"))
        {
            // A position below 2 after this increment, e.g. going from 0 to 1, clears the
            // challenge failure.
            _UIcontrolobj.Playerpostion++;
            if(_UIcontrolobj.Playerpostion < 2)
            {
                _UIcontrolobj.Challengefailed=false;
            }
            
            if (!Missionfinished)
            {
                _UIcontrolobj.Invoke("ShowmultiplayerLevelfinished", 2);
                Missionfinished = true;
            }
        }
        if (col.transform.CompareTag("Booster"))
        {
            col.gameObject.SetActive(false);            
        }
        if (col.transform.CompareTag("Magnet"))
        {
            col.gameObject.SetActive(false);
            EnableMagnet();
        }
    }

    /// <summary>
    /// The global coin count always rises; the mission coin count rises only in mission mode with a
    /// positive target. A voice clip plays on every 20th coin.
    /// </summary>
    public void CheckCoincollectfunc()
    {
        Collectedcoins++;
        UIcontrol.Obj.Showcollectedcoins();
       
        if (_UIcontrolobj.Coinstarget > 0)
        {
            if (Menupage.Missionmode)
            {
                _UIcontrolobj.Collectedcoincount++;
                if (_UIcontrolobj.Collectedcoincount >= _UIcontrolobj.Coinstarget)
                {
                    if (_UIcontrolobj.Missiontype == (int)UIcontrol.Missiondata.Missiontype.Coins)
                    {
                        Dontcrashnow = true;
                        Shieldobj.SetActive(true);
                        if (!Missionfinished)
                        {
                            _UIcontrolobj.Invoke("ShowmissionFinished", 0);
                            Missionfinished = true;
                        }
                    }
                }
            }
        }
        if (Collectedcoins % 20 == 0)
        {
            PlayplayerSolovoicenow(6);
        }
    }
    /// <summary>
    /// Restarts the 7 s timer, so picking up another magnet extends it rather than stacking.
    /// </summary>
    public void EnableMagnet()
    {
        Magnetpower = true;
        CancelInvoke("ResetMagnet");
        Invoke("ResetMagnet", 7);
        Magneteffect.SetActive(true);
    }

    public void ResetMagnet()
    {
        Magnetpower = false;
        Magneteffect.SetActive(false);
    }

    /// <summary>
    /// Unfreezes everything, restores 100 health and gives a 3 s shield. It also clears held inputs
    /// and centers the steering so the vehicle does not carry on steering.
    /// </summary>
    public void Resumegamenow()
    {
        for (int i = 0; i < AIvehilcecontrol.Obj.Allvehiclesrigidbodies.Count; i++)
        {
            AIvehilcecontrol.Obj.Allvehiclesrigidbodies[i].isKinematic = false;
        }
        _UIcontrolobj.Ingamecontrols.SetActive(true);
        _UIcontrolobj.Glasseffectimage.SetActive(false);

        _Bikerigidbody.isKinematic = false;
        Gamestopnow = false;
        Bikesound.Play();
        Health = 100;
        Shieldobj.SetActive(true);
        Dontcrashnow = true;
        Invoke("Disableshieldnow", 3);
        Boosterclicked = false;
        Deaccel = false;
        Accel = false;
        Rightlean = false;
        Leftlean = false;

        Chasisobj.transform.rotation = Quaternion.Euler(0, 0, 0);
        Steerinput = 0;

        if (Menupage.IsMultiplayer)
        {
            _UIcontrolobj._AIplayerref._Bikerigidbody.isKinematic = false;

        }

    }

    void Disableshieldnow()
    {
        Shieldobj.SetActive(false);
        Dontcrashnow = false;
    }
    /// <summary>
    /// maxindex is exclusive, e.g. (3, 5) picks clip 3 or 4. Neither voice method interrupts a clip
    /// that is already playing.
    /// </summary>
    void PlayplayerRandomvoicenow(int minindex,int maxindex)
    {
        if (!Playervoicesource.isPlaying)
        {
            Playervoicesource.clip = Playervoiceclips[UnityEngine.Random.Range(minindex,maxindex)];
            Playervoicesource.Play();
        }
    }
    void PlayplayerSolovoicenow(int Index)
    {
        if (!Playervoicesource.isPlaying)
        {
            Playervoicesource.clip = Playervoiceclips[Index];
            Playervoicesource.Play();
        }
    }

    /// <summary>
    /// Like the voices, skips the new clip while one is still playing.
    /// </summary>
    void PlayCarlandsound()
    {
        if (!Landsoundsource.isPlaying)
        {
            Landsoundsource.clip = Carlandclips[Random.Range(0, Carlandclips.Length)];
            Landsoundsource.Play();
        }
    }
}
