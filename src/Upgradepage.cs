using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The page every menu path ends on: shows the cash, picks an unlocked bike and starts the race.
/// It also keeps the save keys, the first-run defaults and the cash.
/// </summary>
public class Upgradepage : MonoBehaviour {
    public static Upgradepage Obj;
    public Animator Setanim;
    public Text Totalcashtext;
    // Names of the saved keys.
    public static string Totalchallengesunlocked = "Totalchallengesunlocked";
    public static string Bikesunlocked = "Bikesunlocked";
    public static string Username = "Username";
    public static string Selecteduserpicindex = "Selecteduserpicindex";
    public static string Totalcash = "Totalcash";
    // 0-based; Createplayer loads SportCar(Bikeindexvalue + 1).
    public static int Bikeindexvalue;
    void Awake()
    {
        Obj = this;
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// Writes first-run defaults only where a key is missing, so saved progress is kept.
    /// </summary>
    public static void Initializedata()
    {
        if (!PlayerPrefs.HasKey(Totalchallengesunlocked))
        {
            PlayerPrefs.SetInt(Totalchallengesunlocked, 1);
        }
        if (!PlayerPrefs.HasKey(Bikesunlocked))
        {
            // One character per bike, '1' meaning unlocked; only the first bike is.
            PlayerPrefs.SetString(Bikesunlocked, "100000000");
        }
        if (!PlayerPrefs.HasKey(Totalcash))
        {
            PlayerPrefs.SetInt(Totalcash, 0);
        }
    }
    public static void Addcash(int amount)
    {
        PlayerPrefs.SetInt(Totalcash, CheckCash() + amount);
    }
    public static int CheckCash()
    {
        return PlayerPrefs.GetInt(Totalcash);
    }
    public void Upgradeup()
    {
        this.gameObject.SetActive(true);
        Setanim.SetTrigger("Setin");
        Totalcashtext.text = CheckCash().ToString();
    }
    /// <summary>
    /// A locked bike leaves the choice as it was.
    /// </summary>
    public void Bikeclicked(int index)
    {
        string bikes = PlayerPrefs.GetString(Bikesunlocked);
        if (index < bikes.Length && bikes[index] == '1')
        {
            Bikeindexvalue = index;
        }
    }
    public void Playbuttonclicked()
    {
        Menupage.Obj.Loadingset.SetActive(true);
        SceneManager.LoadScene("Game");
    }
}
