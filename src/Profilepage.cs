/*
 * Lets the player choose a picture index and a name, both saved in PlayerPrefs under keys from
 * Upgradepage. The page hides itself on Awake and when enabled after a name is already stored.
 * Continue saves the name only when it is longer than 3 characters.
 */
using UnityEngine;
using UnityEngine.UI;

public class Profilepage : MonoBehaviour {

    public InputField _Inputfieldref;
    public Text Validationtext;
    void Awake()
    {
        gameObject.SetActive(false);
        Validationtext.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        if (PlayerPrefs.HasKey(Upgradepage.Username))
        {
            gameObject.SetActive(false);
        }
    }

    public void Selecteduserpic(int indexvalue)
    {
        PlayerPrefs.SetInt(Upgradepage.Selecteduserpicindex, indexvalue);
    }

    public void Continuebuttonclicked()
    {
        // For example, "abcd" is saved, while "abc" shows the validation text.
        if (_Inputfieldref.text.Length > 3)
        {
            PlayerPrefs.SetString(Upgradepage.Username, _Inputfieldref.text);
            gameObject.SetActive(false);
        }
        else
        {
            Validationtext.gameObject.SetActive(true);
            Debug.Log("Name should contain more than 3 letters");
        }
    }
}
