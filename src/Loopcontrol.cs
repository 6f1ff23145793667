/*
 * Keeps the road going by cycling a set of track pieces. Awake picks a random piece and places it
 * at the origin. Each Addtracknow call takes the next index, wrapping to 0 after the last, and
 * places that piece Addeddistance further along z with its trigger turned back on.
 */
using UnityEngine;

public class Loopcontrol : MonoBehaviour
{

    public GameObject[] Alltracks;
    public static Loopcontrol Obj;
    public int Currenttracknumber;
    Vector3 Trackpos;
    public int Addeddistance=2000;
    void Awake()
    {
        Obj = this;
        Currenttracknumber = UnityEngine.Random.Range(0, Alltracks.Length);
        Alltracks[Currenttracknumber].SetActive(true);
        Alltracks[Currenttracknumber].transform.position = Vector3.zero;
        Trackpos = Alltracks[Currenttracknumber].transform.position;
    }

   public void Addtracknow()
    {
        if(Currenttracknumber < Alltracks.Length - 1)
        {
            Currenttracknumber++;
        }
        else
        {
            Currenttracknumber = 0;
        }
        // With 2000, successive pieces sit at z 0, 2000, 4000 and so on, each moved ahead of the
        // last.
        Trackpos.z += Addeddistance;
        Trackpos.y = 0;
        Alltracks[Currenttracknumber].SetActive(true);
        Alltracks[Currenttracknumber].transform.position = Trackpos;
        Alltracks[Currenttracknumber].GetComponent<Trackpiece>().Triggerobj.SetActive(true);
    }
    
}
