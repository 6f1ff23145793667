/*
 * Holds the trigger object that Loopcontrol turns on again each time it moves this piece ahead.
 */
using UnityEngine;

public class Trackpiece : MonoBehaviour
{
    public GameObject Triggerobj;
}
