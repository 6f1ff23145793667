/*
 * A settings popup kept as a single instance in Obj. Awake registers it and hides its object, and
 * Settingsup shows it with the "Setin" animator trigger. Closing plays "Setout", calls
 * Menupage.Showfadeobj and deactivates the object one second later by Invoke. The sound handlers
 * set the static IsMute flag and the global AudioListener.volume to 0 or 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settingspage : MonoBehaviour {
    public static Settingspage Obj = null;
    public Animator Setanim;
    public static bool IsMute;
    public GameObject Soundon;
    public GameObject Soundoff;
    void Awake()
    {
        
        Obj = this;
        this.gameObject.SetActive(false);
    }
    void Start () {
		
	}
    public void Soundonfunc()
    {
        IsMute = false;
        CheckSoundStatus();
        AudioListener.volume = 1;
    }
    public void Soundofffunc()
    {
        IsMute = true;
        AudioListener.volume = 0;
        CheckSoundStatus();
    }
    void CheckSoundStatus()
    {
        // Both are cleared first so exactly one stays active: Soundon while muted, Soundoff
        // otherwise.
        Soundoff.SetActive(false);
        Soundon.SetActive(false);
        if (IsMute)
        {
            Soundon.SetActive(true);
        }
        else
        {
            Soundoff.SetActive(true);
        }
    }
    public void Settingsup()
    {
        // A close still pending would hide the popup just opened.
        CancelInvoke("Disablenow");
        this.gameObject.SetActive(true);
        Setanim.SetTrigger("Setin");
        CheckSoundStatus();
    }
    public void SettingsDown()
    {
        Setanim.SetTrigger("Setout");
        Closepopup();
    }
    public void ShowMenunow()
    {
        SettingsDown();
        Modeselectionpage.Obj.Invoke("Modeselectionup", 0.5f);
    }
    public void Closepopup()
    {
        Menupage.Showfadeobj();
        Invoke("Disablenow", 1f);
    }
    void Disablenow()
    {
        this.gameObject.SetActive(false);
    }

}
