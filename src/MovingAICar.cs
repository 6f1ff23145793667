/*
 * Drives a pooled traffic car down a straight lane by setting its rigidbody velocity directly
 * instead of using wheel torque. Each physics step, unless the intro is running, CheckRedSignal
 * first casts a short ray ahead and brakes by raising drag when another AI car or the player is in
 * front. LateUpdateMe then applies crash sliding and lane velocity, and spins the wheel meshes
 * near the player. Once a second, checkPlayerDistance returns the car to
 * AIvehilcecontrol.Poolvehicles and deactivates it when it falls behind the player. OnEnable
 * resets the car's state each time a pooled car is reused.
 */
using UnityEngine;
using System.Collections;

public class MovingAICar : MonoBehaviour {
	public WheelCollider FrontLeftWheel,FrontRightWheel,RearLeftWheel,RearRightWheel;
	public Transform FrontwheelL,FrontwheelR,RearwheelL,RearwheelR;
	/// <summary>
	/// Only the height (y) of the rigidbody's centre of mass is replaced by this value, in Start.
	/// </summary>
	public float vehicleCenterOfMass;
	float BrakePower;
	float EngineRPM;
	public float steeringSharpness = 12f;
	public float Speedofvehicle=10;
	float EngineTorque=600;
	float MaxEngineRPM=3000.0f;
	float MinEngineRPM=1000.0f;
	public float Maxspeed=350;
	float inputSteer;
	float inputTorque;
	Rigidbody Myrigidbody;
	public bool Ismoving=false;
	public bool Iscop=false;
	public bool IsCrashed=false;
	public bool Checkwheelrotationnow=true;
	public int Crashdirection=-1;
	float Dragvalue;
	float Velocityofplayer;
	float Distanceofplayer;
	float Initialmass;
	Vector3 Initialpos,Initialrot;
	public GameObject CarBody;
	public Material[] CarBodyMaterial;
	float Playerdistance,Initialspeed;
	float Frontrot,Rearrot,Frontleftrot,Frontrightrot,Rearleftrot,Rearrightrot;
	public AudioClip Vehiclesound,Sirensoundclip;
	public AudioSource Thisaudio,Siresound;
	bool Isstarted=false;
	public bool IsRedSignal;
	float Forwardvalue=8;
	public GameObject Raycastobj,RaycastobjLeft,RaycastobjRight;
	public bool IsShowLogs=false;
	public Light[] Brakelights;
	float Forwarddirforce=4500;
	public AIvehilcecontrol _AIvehicleref;
	public int Lengthofray=80;
	public GameObject Scoretriggerobj;
	public GameObject Bodyobj;
	public GameObject Nightmodeobj;
	public bool Istwoway=false;
	public GameObject Rampobj;
	public Animator Bodyanim;

	void Awake()
	{
		// Cached here, but Resetnow has to cache it again because Resetcar destroys the component.
		Myrigidbody = GetComponent<Rigidbody>();

		// The night object is switched off first and back on only in night mode, so its final
		// state depends only on Menupage.Nightmode.
		if (Nightmodeobj) {
			Nightmodeobj.SetActive (false);
		}

		if (Menupage.Nightmode && Nightmodeobj) {
			Nightmodeobj.SetActive (true);
		}
	}

	void OnBecameInvisible()
	{



	}
	void OnBecameVisible()
	{



	}

	void OnEnable()
	{


		// Calls checkPlayerDistance at once and then every second. Both checkPlayerDistance and
		// Makecrashfalse cancel it before the car goes back to the pool.
		InvokeRepeating ("checkPlayerDistance", 0, 1);

		MoveNow ();

		// Drag may still be high from CheckRedSignal's braking, so a reused car starts with no
		// drag.
		GetComponent<Rigidbody> ().drag = 0;

		if (CarBodyMaterial.Length > 0 && CarBody != null && CarBody.GetComponent<Renderer> ()) {
			CarBody.GetComponent<Renderer> ().material.mainTexture = CarBodyMaterial [Random.Range (0, CarBodyMaterial.Length)].mainTexture;
		}

		if (Thisaudio) {
			Thisaudio.dopplerLevel = 0;
			Thisaudio.volume = 0.75f;
			Thisaudio.maxDistance = 15;
			Thisaudio.minDistance = 10;
			Thisaudio.clip = Vehiclesound;
			Thisaudio.loop = true;
			Thisaudio.Play ();
		}
		if (Siresound) {
			Siresound.dopplerLevel = 0;
			Siresound.volume = 0.15f;
			Siresound.maxDistance = 15;
			Siresound.minDistance = 10;
			Siresound.clip = Sirensoundclip;
			Siresound.loop = true;
			Siresound.Play ();
		}

		// Tag "AI" is what CheckRedSignal's ray looks for on other cars, so a reused car is again
		// seen as traffic.
		Scoretriggerobj.SetActive (true);
		Myrigidbody.angularDrag = 0;
		// With rotation and height frozen, the car stays upright on its lane plane, since the
		// wheel colliders carry no load.
		Myrigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
		transform.localEulerAngles = Vector3.zero;
		Bodyobj.layer = 12;
		Bodyobj.transform.tag = "AI";
		IsCrashed = false;

		if (Istwoway) {
			rot = transform.localEulerAngles;
			rot.y = 180;
			transform.localEulerAngles = rot;
		}

		// The ramp check runs after the two-way check, so a car with a ramp faces 0 degrees even
		// when Istwoway turned it to 180.
		if (Rampobj != null) {
			Rampobj.SetActive (true);
			rot = transform.localEulerAngles;
			rot.y = 0;
			transform.localEulerAngles = rot;
		}

	}
	void Start () {

		if (CarBodyMaterial.Length > 0 && CarBody != null && CarBody.GetComponent<Renderer> ()) {
			CarBody.GetComponent<Renderer> ().material.mainTexture = CarBodyMaterial [Random.Range (0, CarBodyMaterial.Length)].mainTexture;
		}

		Vector3 CenterOfMass = Myrigidbody.centerOfMass;
		CenterOfMass.y = vehicleCenterOfMass;
		GetComponent<Rigidbody>().centerOfMass = CenterOfMass;
		Myrigidbody.interpolation =RigidbodyInterpolation.Interpolate;
		// Saved drag, mass, position, rotation and speed; Resetnow restores all of these except
		// speed.
		Dragvalue = Myrigidbody.drag;
		Initialmass = Myrigidbody.mass;
		Initialpos = Myrigidbody.transform.localPosition;
		Initialrot = Myrigidbody.transform.localEulerAngles;
		Initialspeed = Speedofvehicle;
		// Disables the wheel colliders and sets their radius to 0, so the car rests on its body.
		// It also sets Isgrounded, which LateUpdateMe requires.
		Setwheelstatus (false);




		if (Thisaudio) {
			Thisaudio.dopplerLevel = 0;
			Thisaudio.volume = 0.75f;
			Thisaudio.maxDistance = 15;
			Thisaudio.minDistance = 10;
			Thisaudio.clip = Vehiclesound;
			Thisaudio.loop = true;
			Thisaudio.Play ();
		}
		if (Siresound) {
			Siresound.dopplerLevel = 0;
			Siresound.volume = 0.15f;
			Siresound.maxDistance = 15;
			Siresound.minDistance = 10;
			Siresound.clip = Sirensoundclip;
			Siresound.loop = true;
			Siresound.Play ();
		}

		// Brakelights must hold at least two lights.
		Brakelights [0].enabled = false;
		Brakelights [1].enabled = false;
		_AIvehicleref = AIvehilcecontrol.Obj;


		InvokeRepeating ("checkPlayerDistance", 0, 1);

		MoveNow ();

		if (Istwoway) {
			rot = transform.localEulerAngles;
			rot.y = 180;
			transform.localEulerAngles = rot;
		}

		if (Rampobj != null) {
			Rampobj.SetActive (true);
			rot = transform.localEulerAngles;
			rot.y = 0;
			transform.localEulerAngles = rot;
		}

		// The mask clears only bit 14 (1<<14 is 16384), so the forward ray ignores layer 14, where
		// Setwheelstatus puts the wheel colliders.
		_Layermaskval = 1 << 14;
		_Layermaskval = ~_Layermaskval;
	}

	LayerMask _Layermaskval;

	void MoveNow()
	{
		Ismoving = true;

	}
	public void Muteallsounds()
	{
		if (Thisaudio) {
			Thisaudio.Pause ();
		}
		if (Siresound) {
			Siresound.Pause ();
		}
	}



	void FixedUpdate () {
		
		
		if (Gamecontrol.Intronow)
			return;
		

		// Braking drag is settled before LateUpdateMe sets velocity, so both take effect in the
		// same step.
		CheckRedSignal ();
		LateUpdateMe ();
	
		



	}
	public void LateUpdateMe()
	{
		// While IsRedSignal is set, nothing here changes velocity, so the car keeps whatever
		// velocity and drag it already has.
		if (IsRedSignal)
			return;

		// Crashmovement runs before the lane step below, which also sets velocity when its
		// conditions hold.
		if (IsCrashed) {
			Crashmovement ();

		}


		if (Ismoving) {
			if (Isgrounded) {
				
				if (Myrigidbody) {
					
				
						// Lane velocity is set only at normal or faster time scale. At a time
						// scale of 0.5, for example, the car keeps its last velocity.
						if (Time.timeScale >= 1 && !Gamecontrol.Gamestopnow) {

							NavigateTowardsWaypoint ();


					

					if (!Ismoving) {
						MoveAIenemyCar ();
					}



						if (Checkwheelrotationnow) {
							Checkwheelrotation ();
						}
				




				}
			}
		}
		}
	}

	void Checkwheelrotation()
	{

		// The wheels turn only within 50 units of the player, at a fixed 10 degrees per physics
		// step, whatever the speed.
		if (Vector3.Distance (transform.position, _AIvehicleref.Playerobj.transform.position) < 50) {

			FrontwheelL.transform.Rotate (10f, 0, 0);
			FrontwheelR.transform .Rotate (10f, 0, 0);
			RearwheelL.transform.Rotate (10f, 0f, 0f);
			RearwheelR.transform.Rotate (10f, 0f, 0f);
		}
	}
	Vector3 rot,dir,currentpos,playerpos;
	public void Crashmovement()
	{
		// For a positive direction, back minus right is (-1,0,-1), and negating and scaling by 25
		// gives (25,0,25), forward and to the right. Otherwise back plus right is (1,0,-1), which
		// gives (-25,0,25), forward and to the left.
		if (Crashdirection > 0) {
			dir = (Vector3.back - Vector3.right);
			Myrigidbody.velocity = dir*-1 * 25;
		} else {
			dir = (Vector3.back +Vector3.right);
			Myrigidbody.velocity = dir*-1 * 25;
		}
		Myrigidbody.angularDrag = 0;
		// Rotation is zeroed every step, so the car slides without spinning.
		Myrigidbody.transform.eulerAngles = Vector3.zero;
	}
	public void Makecrashfalse()
	{

		IsCrashed = false;
		CancelInvoke ("checkPlayerDistance");
		_AIvehicleref.Poolvehicles.Add (this.gameObject);
		transform.gameObject.SetActive (false);
		Istwoway = false;
	}
	Vector3 currentangles;
	Vector3 Hittransformangles;
	void checkPlayerDistance()
	{

		currentpos = transform.position;
		playerpos = _AIvehicleref.Playerobj.transform.position;


			// Only falling behind is checked. With the player at z 200, a car at z 149 is pooled,
			// but one at z 150 is not.
			if (currentpos.z < playerpos.z - 50) {
			CancelInvoke ("checkPlayerDistance");
			_AIvehicleref.Poolvehicles.Add (this.gameObject);
				Istwoway = false;
			this.gameObject.SetActive (false);
			}
	}
	bool RightIndication,LeftIndication,Isonlyonce;

	public bool Isslowdown=false;
	public bool Isgrounded;
	RaycastHit hit;
	Vector3 pos;
	void CheckRedSignal()
	{ 
		
		// The ray reaches 5 units forward from Raycastobj and skips layer 14.
		if (Physics.Raycast (Raycastobj.transform.position, Raycastobj.transform.forward, out hit,5, _Layermaskval)) {
			if (hit.transform.CompareTag ("AI") || hit.transform.CompareTag("Player")) {
				if (Isslowdown == false) {
					Isslowdown = true;
					Brakelights [0].enabled = true;
					Brakelights [1].enabled = true;

				}
				// Drag grows by 15 every physics step while the path stays blocked, so after 4
				// steps it is 60. It drops back to 0 in the branches below once nothing tagged is
				// ahead.
				Myrigidbody.drag +=  15;

				if (IsShowLogs) {
					// When logging is on, the hit object must have a parent.
					Debug.Log ("Hit transform 111" + hit.transform.parent.name);
				}
			} else {
				Isslowdown = false;
				Myrigidbody.drag = 0;
				if (IsShowLogs) {
					Debug.Log ("Hit transform222 ");
				}
			}
		} else {

			Isslowdown = false;
			Myrigidbody.drag = 0;
			if (IsShowLogs) {
				Debug.Log ("Hit transform222 ");
			}
		
		}

	}
	void Downforce()
	{

	}


	public void MoveAIenemyCar()
	{
		// Starts a short boost: speed rises by 30 and Maxspeed becomes 450, and Makenormalspeed
		// undoes this 3 seconds later.
		Myrigidbody.Sleep ();

	


		Ismoving = true;

		GetWaypointsAI ();
		Speedofvehicle += 30;
		Maxspeed = 450;
		Invoke ("Makenormalspeed", 3);
		Invoke ("StopAllIndicators", 0.5f);
		CancelInvoke ("ChangeTrack");

		Checksound (0, true);

		// Random.Range on ints excludes its maximum, so the horn repeats every 6 to 9 seconds.
		InvokeRepeating ("Harnnow", 0, Random.Range (6, 10));

		// Thisaudio must be assigned here, as this line does not check for null.
		Thisaudio.volume = 0.75f;



		// The wheel colliders get mass 1500 during the boost and 1000 afterwards.
		Setmass (1500);
		Isstarted = true;


	}

	void Makenormalspeed()
	{
		CancelInvoke ("Downforce");
		Maxspeed = 600;
		// It subtracts 35 against the boost's 30, so a speed of 10 goes to 40 and then to 5.
		Speedofvehicle -= 35;



		Setmass (1000);
		Isstarted = false;
	}
	public void GetWaypointsAI()
	{

	}


	void ShowRightIndication()
	{





	}
	void ShowLifetIndication()
	{





	}

	public void ShowLightIndication()
	{
		StopAllIndicators ();
	}
	public void StopAllIndicators()
	{
		


	}
	void ChangeTrack()
	{
	}
	void Slowdownfalse()
	{
		Isslowdown = false;
	}
	/// <summary>
	/// Sets drag to 10 and clears the flag after 1.5 seconds. The drag itself is left for
	/// CheckRedSignal to reset.
	/// </summary>
	IEnumerator Slowdownvehicle()
	{
		
		Isslowdown = true;
		Myrigidbody.drag = 10;
		yield return new WaitForSeconds (1.5f);
		Isslowdown = false;


	}



	void NavigateTowardsWaypoint()
	{
		if (Istwoway == false) {
			// The speed is a fixed 20 units per second along world z, with Speedofvehicle and
			// Maxspeed unused. Two-way cars move toward negative z.
			Myrigidbody.velocity = (Vector3.forward) * 20;
		}else 
		{
			Myrigidbody.velocity = (Vector3.forward) * -20;
		}
		





    }




	/// <summary>
	/// Destroy takes effect only at the end of the frame, so Resetnow waits 0.05 seconds before
	/// checking for and adding a fresh rigidbody.
	/// </summary>
	public void Resetcar()
	{
		if (GetComponent<Rigidbody> ()) {
			Destroy (GetComponent<Rigidbody> ());
		}
		Invoke ("Resetnow", 0.05f);
	}
	void Resetnow()
	{
		if (!GetComponent<Rigidbody> ()) {
			gameObject.AddComponent<Rigidbody> ();
		}
		// Must be cached again, or Myrigidbody would still refer to the destroyed component.
		Myrigidbody = GetComponent<Rigidbody> ();
		Myrigidbody.velocity = Vector3.zero;
		Myrigidbody.angularVelocity = Vector3.zero;
		Ismoving = false;
		Myrigidbody.transform.localPosition = Initialpos;
		Myrigidbody.transform.localEulerAngles = Initialrot;
		Myrigidbody.drag = Dragvalue;
		Myrigidbody.mass = Initialmass;
		// Speed becomes 30, not the value saved in Initialspeed.
		Speedofvehicle = 30;

		if(CarBodyMaterial.Length>0 && CarBody!=null && CarBody.GetComponent<Renderer>())
		{
			CarBody.GetComponent<Renderer> ().material.mainTexture = CarBodyMaterial[Random.Range(0,CarBodyMaterial.Length)].mainTexture;
		}

	}
	public void Applyforce(float Direction,float Dir)
	{

	}
	void Forwardforce()
	{

	}
	public void Resetrigidbody()
	{

	}

	/// <summary>
	/// The forces are scaled by mass, so the push is the same for any body mass. Its sideways sign
	/// follows Dirnew, and the velocity is zeroed 5 seconds later.
	/// </summary>
	public IEnumerator foreceapply(float Direction,float Dirnew)
	{

		Myrigidbody.AddForce (Myrigidbody.mass * 1000 *  transform.up);
		Myrigidbody.AddForce (Myrigidbody.mass * 20000 *  transform.forward);
		if (Dirnew > 0) {
			Myrigidbody.AddForce (Myrigidbody.mass * 2500 * transform.right);
		} else {
			Myrigidbody.AddForce (Myrigidbody.mass * -2500 * transform.right);
		}
		yield return new WaitForSeconds (5);
		Myrigidbody.velocity.Normalize ();

		Myrigidbody.velocity = Vector3.zero;
	}
	public IEnumerator Sideforce(float Direction)
	{
		yield return new WaitForSeconds (0.01f);
		// The sign of Direction picks the side the force pushes toward.
		Myrigidbody.AddForce (Myrigidbody.mass  * Direction * transform.right);
	}
	void Checkobstacles()
	{
		pos = transform.position;
		pos.y = pos.y + 1;

	}
	void Safetrack()
	{

	}

	public void Setwheelstatus(bool Enablestatus)
	{
		
		if (GetComponent<Rigidbody> ()) {
			Isgrounded = true;
			FrontLeftWheel.GetComponent<WheelCollider> ().enabled = Enablestatus;
			FrontRightWheel.GetComponent<WheelCollider> ().enabled = Enablestatus;
			RearLeftWheel.GetComponent<WheelCollider> ().enabled = Enablestatus;
			RearRightWheel.GetComponent<WheelCollider> ().enabled = Enablestatus;
			// A radius of 0.75 is used when enabling and 0 when disabling. Layer 14 keeps the
			// wheels out of CheckRedSignal's ray.
			float Radiusvalue = 0.75f;
			if (Enablestatus == false) {
				Radiusvalue = 0;
			}
			FrontLeftWheel.GetComponent<WheelCollider> ().radius = Radiusvalue;
			FrontRightWheel.GetComponent<WheelCollider> ().radius = Radiusvalue;
			RearLeftWheel.GetComponent<WheelCollider> ().radius = Radiusvalue;
			RearRightWheel.GetComponent<WheelCollider> ().radius = Radiusvalue;
			FrontLeftWheel.gameObject.layer = 14;
			FrontRightWheel.gameObject.layer = 14;
			RearLeftWheel.gameObject.layer = 14;
			RearRightWheel.gameObject.layer = 14;
		}

	}

	void Setmass(int Massvalue)
	{
		if (GetComponent<Rigidbody> ()) {
			FrontLeftWheel.GetComponent<WheelCollider> ().mass = Massvalue;
			FrontRightWheel.GetComponent<WheelCollider> ().mass = Massvalue;
			RearLeftWheel.GetComponent<WheelCollider> ().mass = Massvalue;
			RearRightWheel.GetComponent<WheelCollider> ().mass = Massvalue;

		}
	}


	void Checksound(int Clipnumber,bool Looptype)
	{



		
	}
	public void Checkpassobjsounds(int Clipnumber)
	{





	}

	/// <summary>
	/// Called repeatedly through the InvokeRepeating set up in MoveAIenemyCar.
	/// </summary>
	void Harnnow()
	{
		Checkpassobjsounds (3);

	}
}
