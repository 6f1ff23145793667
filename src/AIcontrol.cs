/*
 * Drives one computer-controlled rider that rolls forward along world Z while moving sideways
 * within x from -5 to 5 to get around other riders. Start picks a random top speed and holds
 * everything still for a five-second intro. After that, Startnow frees the body and schedules
 * repeating boosts. LateUpdate turns the lean and throttle flags into Steerinput and speed.
 * FixedUpdate casts rays to set those flags, then moves, tilts and pushes the body. Collisions and
 * triggers change speed, Health and the shared race position. The statics Intronow, Collectedcoins
 * and Travelleddistance are shared by every instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AIcontrol : MonoBehaviour 
{
	#region Public Variables
	public enum Controltype {Keys,Mobile};
	public Controltype _Controltype;
	public Animator Playeranim;
	public GameObject[] Coineffect;
	public static AIcontrol Obj;
	/// <summary>
	/// Each rider keeps its own steering and speed state.
	/// </summary>
	public bool Leftlean, Rightlean, Accel, Deaccel, Boosterclicked;
	public GameObject Nitroeffect;
	public AudioSource Bikesound,Nitrosound,Crashsound, Playervoicesource;
	public AudioClip[] Crashsounds, Playervoiceclips;

	public float Health=100f;
	public float speed =50f;
	public float Maxspeed = 50f;
	public float Handlerotationlimit =15f;
	/// <summary>
	/// Shared by all riders: each Start sets it true and the first Startnow to run clears it, and
	/// both update loops return early while it is true.
	/// </summary>
	public static bool Intronow;
	public static int Collectedcoins;
	/// <summary>
	/// Every rider writes this on each physics step, so it holds the value from whichever rider ran
	/// last.
	/// </summary>
	public static float Travelleddistance;
	public Rigidbody _Bikerigidbody;
	public bool IsBooster;
	#endregion

	#region Private Variables
	private UIcontrol _UIcontrolobj;
	/// <summary>
	/// Body roll in degrees at full steer: Steerinput 1 gives a z angle of -5.
	/// </summary>
	private float Rotatinvalue=5f;
	#endregion


	public GameObject Fpsviewobj;
	public GameObject Playerobj;
	public GameObject Playerhands; 
	public GameObject Chasisobj;
	public GameObject Shieldobj;
	public GameObject Carbody;
	public Transform Rearwheel;
	public Transform Bikebodyobj; 
	public Transform Handleobject;
	public Vector3 Fpsviewpos;
	/// <summary>
	/// Drained only in FixedUpdate while Boosterclicked is set; the UI fill is Boostercount/100.
	/// </summary>
	public float Boostercount;
	float  Boostermaxspeed; 
	public Light Sportlightobj;
	public GameObject RaycastForward;
	public GameObject RaycastLeft;
	public GameObject RaycastRight;
	/// <summary>
	/// Z position at Start, used as the zero point for Travelleddistance.
	/// </summary>
	float Initialpos;

	Vector3 pos;
	/// <summary>
	/// Kept in [-1, 1]; negative values move the rider toward x = -5.
	/// </summary>
	public float Steerinput = 0;
	Vector3 Wheelrot;
	float Lastxpos;
	/// <summary>
	/// Makes the low-speed voice play once per slowdown; it is reset whenever Accel is set.
	/// </summary>
	bool Onlyonce;
	public bool CheckLeftandRight;
	public bool TakeLeftlean;
	public bool TakeRightlean;
	public bool Reachedboundaries;
	bool Checkedges;

	Vector3 carbodyeuler;
	RaycastHit hit;
	Vector3 Forcedir;
	Vector3 Handlerot;

	bool Dontcrashnow;

	/// <summary>
	/// While true, FixedUpdate leaves the velocity alone; a collision with a Base-tagged object
	/// clears it.
	/// </summary>
	public bool IsInAir;
	int value,count;

	void Awake()
	{

	}
	
	void Start()
	{
		speed = 60f;
		// Range(5, 15) on ints returns 5 to 14, so Maxspeed is 50 to 140 in steps of 10. A start
		// speed of 60 is clamped down on the first physics step if Maxspeed is 50 and no boost is
		// active.
		Maxspeed = UnityEngine.Random.Range(5, 15) * 10;
		Nitroeffect.SetActive (false);
		
		Intronow = true;
		Invoke ("Startnow", 5f);

		// Example: Maxspeed 80 gives a boost ceiling of 100.
		Boostermaxspeed = Maxspeed + 20f;
		Sportlightobj.gameObject.SetActive (false);
		if (Menupage.Nightmode) 
		{
			Sportlightobj.gameObject.SetActive (true);
		}
		_Bikerigidbody = GetComponent<Rigidbody> ();
		// Accelerating from the start means speed climbs 10 units per second until the FixedUpdate
		// clamp stops it at Maxspeed.
		Accel = true;
		Initialpos = transform.position.z;
		Sportlightobj.intensity=0.1f;
	}

	void Startnow()
	{
		Bikesound.Play ();
		Intronow = false;
		// Once the intro ends, physics can no longer tip the bike or change its height.
		_Bikerigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
		// The first boost comes 30 seconds after the intro and then repeats every 45 seconds.
		InvokeRepeating ("Enablebooster", 30, 45);
		PlayplayerRandomvoicenow (0, 2);
	}

	void LateUpdate()
	{
		if (Gamecontrol.Gamestopnow || Intronow) 
		{
			return;
		}
		if (Leftlean) 
		{
			// Each leaning frame moves the steer by speed/100. At speed 50 that is 0.5, so full
			// lock takes two frames; at speed 100 or more it takes one.
			Steerinput-=speed/100f;
			Steerinput=Mathf.Clamp(Steerinput,-1f,1f);
		}
		if (Rightlean) 
		{
			Steerinput+=speed/100f;
			Steerinput=Mathf.Clamp(Steerinput,-1f,1f);
		}
		// Accel adds 10 units per second. Without it, speed only falls while above 60, and Deaccel
		// takes off another 10 per second.
		if (Accel) 
		{
			speed+=10f*Time.deltaTime;
			Onlyonce=false;
		}
		else if(speed>60f)
		{
			speed-=10f*Time.deltaTime;
		}
		if (Deaccel) 
		{
			speed-=10f*Time.deltaTime;
			// FixedUpdate clamps speed to at least 5, so this threshold can still be reached while
			// slowing.
			if(speed<=10)
			{
				if(!Onlyonce)
				{
					Onlyonce=true;
					PlayplayerSolovoicenow(2);
				}
			}
		}
	}
	
	void FixedUpdate()
	{
		if(Gamecontrol.Gamestopnow || Intronow )
		{
			return;
		}
		pos=transform.position;
		// If the 30-unit forward ray hits an AI-tagged object, avoidance starts. A hit on anything
		// else keeps the previous state. No hit clears every lean flag and eases the steer back
		// toward 0.
		if (Physics.Raycast (RaycastForward.transform.position, RaycastForward.transform.forward, out hit, 30f)) 
		{
			if(hit.transform.CompareTag("AI"))
			{
				CheckLeftandRight=true;
			}
		}
		else
		{
			CheckLeftandRight=false;
			Rightlean = Leftlean = false;
			Checkedges = false;
			Steerinput = Mathf.Lerp(Steerinput, 0, 10f * Time.deltaTime);
		}
		if (CheckLeftandRight) 
		{
			// 5-unit side rays look for layer 13. A hit on the right means lean left, and a hit on
			// the left means lean right. If both hit, the left check runs second, so the right
			// lean wins.
			if (Physics.Raycast (transform.position, transform.right, out hit, 5f)) 
			{
				if (hit.transform.gameObject.layer == 13) 
				{
					TakeLeftlean=true;
					TakeRightlean=false;
					Rightlean = false;
					Leftlean=true;
					Checkedges=true;

				}
			}
			if (Physics.Raycast (transform.position, transform.right*-1f, out hit, 5f)) 
			{
				if (hit.transform.gameObject.layer == 13) 
				{
					TakeLeftlean=false;
					TakeRightlean=true;
					Leftlean = false;
					Rightlean=true;
					Checkedges=true;
				}
			}
			// When neither side ray hits, the right ray's result is fully overwritten by the left
			// ray. A blocked left ray gives a right lean, and a clear one gives a left lean. The
			// lean flags set here are only cleared when the forward ray hits nothing.
			if(!Checkedges)
			{
				if (Physics.Raycast (RaycastRight.transform.position, RaycastRight.transform.forward, out hit, 30f)) 
				{
					TakeLeftlean=true;
					TakeRightlean=false;
				}
				else
				{
					TakeLeftlean=false;
					TakeRightlean=true;
				}

				if(Physics.Raycast (RaycastLeft.transform.position, RaycastLeft.transform.forward, out hit, 30f))
				{
					TakeRightlean=true;
					TakeLeftlean=false;

				}
				else
				{
					TakeRightlean=false;
					TakeLeftlean=true;
				}
				
				if(TakeLeftlean)
				{
					Leftlean=true;
				}
				if(TakeRightlean)
				{
					Rightlean=true;
				}
			}
		}

		//Left -5 Right 5
		pos.x += 0.2f * Steerinput; //Sterring Input varies from -1 to 1

		// Because the boundary check uses the clamped x, Reachedboundaries is true exactly at x =
		// -5 or 5.
		pos.x = Mathf.Clamp(pos.x, -5f, 5f);

		//Handling the Rotation of the player according to game needs.
		carbodyeuler = Carbody.transform.eulerAngles;
		carbodyeuler.z = Steerinput * -Rotatinvalue;


		//Check if reached boundries
		if (pos.x <= -5f) 
		{
			Reachedboundaries = true;
		}
		else if (pos.x >= 5f) 
		{
			Reachedboundaries = true;
		}
		else 
		{
			Reachedboundaries = false;
		}

		Carbody.transform.rotation = Quaternion.Lerp (Carbody.transform.rotation, Quaternion.Euler (carbodyeuler), 10f * Time.deltaTime); 
		// Yaws the chassis by up to 10 degrees in the steer direction, and straightens it once the
		// rider sits on a road edge.
		if (!Reachedboundaries) 
		{
			Chasisobj.transform.rotation = Quaternion.Lerp (Chasisobj.transform.rotation, Quaternion.Euler (0, Steerinput * 10f, 0), 10f * Time.deltaTime);
		} 
		else 
		{
			Chasisobj.transform.rotation = Quaternion.Lerp (Chasisobj.transform.rotation, Quaternion.Euler (0, Steerinput * 0f, 0), 10f * Time.deltaTime);
		}
		if (!Boosterclicked) 
		{
			// During a scheduled boost, Enablebooster's raised speed is not clamped.
			speed=Mathf.Clamp (speed, 5f, Maxspeed);
		}
		Forcedir = Vector3.forward * speed;
		// Keeps the current vertical velocity so only the forward component is replaced.
		Forcedir.y = _Bikerigidbody.velocity.y;
		if(!IsInAir)
		{
			_Bikerigidbody.velocity = Forcedir;
		}

		//Handling Z position of the Player
		transform.position = pos;

		// Example: 400 units travelled along Z gives 100.
		Travelleddistance = (pos.z - Initialpos)/4f;


		if (Boosterclicked && Boostercount > 0f) 
		{
			// Drains 10 per second, so a full count of 100 lasts 10 seconds.
			Boostercount-=Time.deltaTime * 10f;
			_UIcontrolobj.Boosterfillimg.fillAmount=Boostercount/100f;

			if(!IsBooster)
			{
				IsBooster=true;
				Nitroeffect.SetActive (true);
				
				PlayplayerRandomvoicenow(3,5);
				// Example: Maxspeed 100 and speed 100 give 120, which is clamped to the range 100
				// to 120.
				Boostermaxspeed = speed + 20f;
				Boostermaxspeed = Mathf.Clamp(Boostermaxspeed, Maxspeed, Maxspeed + 20f);
				
			}
			speed = Boostermaxspeed;
		} 
		else if(IsBooster)
		{ 
			// Turns the nitro effect off once the boost flag clears or the count runs out.
			Nitroeffect.SetActive(false);
			IsBooster=false;
		}
	}	
	
	void Checkcoineffect()
	{
		// Turns on the first inactive pooled coin effect; if all are active, nothing changes.
		for (int i=0; i<Coineffect.Length; i++) 
		{
			if(!Coineffect[i].activeSelf)
			{
				Coineffect[i].SetActive(true);
				break;
			}
		}
	}

	void OnCollisionEnter(Collision col)
	{
		if (col.transform.CompareTag ("AI")) 
		{
			// Slows down for two seconds after hitting another AI. The Deaccel guard keeps only
			// one Accelarateagain pending.
			if(!Deaccel)
			{
				Accel=false;
				Deaccel=true;
				Invoke("Accelarateagain",2f);
			}
			PlayplayerRandomvoicenow(8,11);
		}
		else if(col.transform != null && !col.transform.CompareTag ("Base"))
		{
			if(!IsBooster)
			{
				if(!Dontcrashnow)
				{
					Health -=10f;
				}
			}
		}

		if (col.transform.CompareTag ("Base")) 
		{
			if(IsInAir)
			{
				IsInAir=false;
			}
		}
	}


	void Accelarateagain()
	{
		Accel = true;
		Deaccel = false;
	}
	
	void Downforce()
	{
		UnityEngine.Debug.Log ("Exist in downforce....");
		// An impulse of mass × 50 always changes the vertical velocity by 50 downward, whatever
		// the mass.
		_Bikerigidbody.AddForce (_Bikerigidbody.mass * 50f * Vector3.up*-1f , ForceMode.Impulse);
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.transform.CompareTag ("Multiplayercheckpoint"))
		{
			if(UIcontrol.Obj)
			{
				// Each rider that reaches a checkpoint bumps the shared position. The rider that
				// takes it to exactly 1 marks the challenge failed and shows the finish screen two
				// seconds later.
				UIcontrol.Obj.Playerpostion ++;

				if(UIcontrol.Obj.Playerpostion ==1 )
				{
					UIcontrol.Obj.Challengefailed =true;
					UIcontrol.Obj.Invoke("ShowmultiplayerLevelfinished",2f);
				}
			}
		}
	}

	public void Enablebooster()
	{
		speed = Boostermaxspeed;
		Maxspeed = Boostermaxspeed;
		Boosterclicked = true;
		Nitroeffect.SetActive(true);
		// Cancelling first restarts the four-second timer if a boost is triggered again before it
		// ends.
		CancelInvoke ("Resetbooster");
		Invoke ("Resetbooster", 4f); 
	}
	
	public void Resetbooster()
	{
		speed = 40f;
		// If FixedUpdate raised Boostermaxspeed while Boostercount was above zero, Maxspeed ends
		// higher than it was before the boost.
		Maxspeed = Boostermaxspeed-20f;
		Boosterclicked = false;
		Nitroeffect.SetActive(false);
	}

	void Disableshieldnow()
	{
		Shieldobj.SetActive (false);
		Dontcrashnow = false;
	}

	void PlayplayerRandomvoicenow(int minindex ,int maxindex)
	{
	}

	void   PlayplayerSolovoicenow(int Index)
	{
	}
}
