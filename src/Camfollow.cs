/*
 * Moves the camera rig. During the intro it follows an iTween path for 4.5 s, first turning toward
 * Lookobj and, after 4 s, easing to a fixed 12° pitch. Once the intro ends it sits Height above
 * and Distance behind the player at x 0, casts a ray forward to add track, and eases the child
 * camera's local z. Checkcamveiew cycles three views that set pitch, height, distance and field of
 * view; view 3 parents the rig to Fpsviewobj instead.
 */
using UnityEngine;

public class Camfollow : MonoBehaviour {
	public GameObject Player;
	public float Height = 2.0f;
	public float Distance = 5.0f;
	public Animator Cameranim;
	public static Camfollow Obj;
	public Camera _Camobj;
	Gamecontrol Gamecontrolref;
	/// <summary>
	/// Views 1 and 2 are chase views. View 3 mounts the rig on Fpsviewobj and skips the position
	/// update in LateUpdate.
	/// </summary>
	public int Camviewvalue = 1;
	public GameObject Boostereffect;
	public Transform Lookobj;
	public Transform[] Intropoints;
	Vector3 pos;
	float dist;
	public int Currentwaypoint;
	Vector3 dir;
	Vector3 Newdir;
	bool Lookcarnowvar;
	Vector3 Campos;
	public float offsetzvalue;
	float xrot;
	int Fieldofview;
	Vector3 rot;
	RaycastHit hit;

	void Awake () {
		Obj = this;
	}
	void Start () {
		if (Gamecontrol.Obj) {
			Player = Gamecontrol.Obj.gameObject;
			Gamecontrolref = Gamecontrol.Obj;
		}
		Camviewvalue = 1;
		Camview1 ();
		Boostereffect.SetActive (false);
		iTween.MoveTo (gameObject, iTween.Hash ("Path", iTweenPath.GetPath ("Path"), "time", 4.5f, "easetype", "Linear"));
		Lookcarnowvar = false;
		Invoke ("Lookcarnow", 4.0f);
	}
	void Lookcarnow () {
		Lookcarnowvar = true;
	}
	void LateUpdate () {
		if (Gamecontrol.Intronow) {
			dir = Lookobj.transform.position - transform.position;
			Newdir = Quaternion.LookRotation (dir).eulerAngles;
			if (!Lookcarnowvar) {
				// Lerping by 3×deltaTime closes about 5% of the remaining angle per frame at 60
				// fps.
				transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.Euler (Newdir), 3.0f * Time.deltaTime);
			} else {
				transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.Euler (new Vector3 (12.0f, 0.0f, 0.0f)), 3.0f * Time.deltaTime);
			}
		} else {
			pos = Player.transform.position;
			pos.y += Height;
			pos.z -= Distance;
			if (Camviewvalue != 1) {
				pos.x = 0.0f;
			} else {
				pos.x = 0.0f;
			}
			if (Camviewvalue != 3) {
				transform.position = pos;
			}
			// A hit on an Attachtrack object within 50 units ahead asks Loopcontrol for more
			// track, then disables that object so it triggers only once.
			if (Physics.Raycast (transform.position, Vector3.forward, out hit, 50.0f)) {
				if (hit.transform.tag == "Attachtrack") {
					Loopcontrol.Obj.Addtracknow ();
					hit.transform.gameObject.SetActive (false);
				}
			}
			Campos = _Camobj.transform.localPosition;
			// The camera child's local z eases toward -offsetzvalue. View 3 snaps instead and
			// zeroes offsetzvalue, which takes effect next frame because Campos is already
			// computed.
			Campos.z = offsetzvalue * -1;
			if (Camviewvalue == 3) {
				offsetzvalue = 0.0f;
				_Camobj.transform.localPosition = Campos;
			} else {
				_Camobj.transform.localPosition = Vector3.Lerp (_Camobj.transform.localPosition, Campos, 2.0f * Time.deltaTime);
			}
		}
	}
	void Camview1 () {
		xrot = 12.0f;
		Height = 6.0f;
		Distance = 12.0f;
		Fieldofview = 45;
		_Camobj.fieldOfView = Fieldofview;
		transform.eulerAngles = Vector3.zero;
		rot = transform.eulerAngles;
		rot.x = xrot;
		transform.eulerAngles = rot;
		transform.parent = null;
		Gamecontrolref.Handsobj.SetActive (false);
	}
	void Camview2 () {
		xrot = 22.0f;
		Height = 7.0f;
		Distance = 14.0f;
		Fieldofview = 40;
		_Camobj.fieldOfView = Fieldofview;
		transform.eulerAngles = Vector3.zero;
		rot = transform.eulerAngles;
		rot.x = xrot;
		transform.eulerAngles = rot;
		transform.parent = null;
		Gamecontrolref.Handsobj.SetActive (false);
	}
	void Camview3 () {
		xrot = 4.5f;
		Fieldofview = 40;
		_Camobj.fieldOfView = Fieldofview;
		rot.x = xrot;
		transform.eulerAngles = rot;
		transform.parent = Gamecontrolref.Fpsviewobj.transform;
		transform.localPosition = Vector3.zero;
		transform.localEulerAngles = Vector3.zero;
		Gamecontrolref.Handsobj.SetActive (true);
		if (UIcontrol.Obj.Camerahelpobj.activeSelf) {
			UIcontrol.Obj.Camerahelpobj.SetActive (false);
			// Records that the camera help was seen. The key is written only if absent.
			if (!PlayerPrefs.HasKey ("Camhelp")) {
				PlayerPrefs.SetString ("Camhelp","true");
			}
		}
	}








	public void Checkcamveiew () {
		// Cycles 1 → 2 → 3 → 1.
		if (Camviewvalue < 3) {
			Camviewvalue += 1;
		} else {
			Camviewvalue = 1;
		}
		if (Camviewvalue == 1) {
			Camview1 ();
		} else if (Camviewvalue == 2) {
			Camview2 ();
		} else {
			Camview3 ();
		}
	}
}
