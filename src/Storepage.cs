/*
 * A store popup built like the settings one: Awake stores the instance in Obj and hides it,
 * Storeup activates it with "Setin", and StoreDown plays "Setout" and hides it a second later.
 * Showupgradenow closes the store and has Upgradepage run Upgradeup 0.5 s later.
 */
using UnityEngine;
using UnityEngine.UI;

public class Storepage : MonoBehaviour {
    public static Storepage Obj;
    public Animator Setanim;
    public static bool IsMute;
    void Awake()
    {
        Obj = this;
        this.gameObject.SetActive(false);
    }
    void Start () {
		
	}
	public void Storeup()
    {
        // A close still pending would hide the popup just opened.
        CancelInvoke("Disablenow");
        this.gameObject.SetActive(true);
        Setanim.SetTrigger("Setin");
    }
    public void StoreDown()
    {
        Setanim.SetTrigger("Setout");
        Closepopup();
    }
    public void Showupgradenow()
    {
        StoreDown();
        Upgradepage.Obj.Invoke("Upgradeup", 0.5f);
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
