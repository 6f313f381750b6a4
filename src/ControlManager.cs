/*
 * Handles menu buttons and the back key by loading scenes, playing a click sound, opening the
 * store page and clearing saved scores. Start writes first-launch defaults to PlayerPrefs, with
 * sound on. Most handlers find the "MusicOnPlay" object and mark it DontDestroyOnLoad before
 * changing scene, so its music continues into the next scene. Classic and TimeTrial destroy that
 * object instead and store the chosen mode under Constant.levelKey (1 for classic, 0 for time
 * trial) before loading "Loading".
 */
using UnityEngine;
using UnityEngine.UI;
public class ControlManager : MonoBehaviour {
    public AudioClip soundEffect;
    public string appleId = string.Empty;
    public string androidPackage = string.Empty;

	// Use this for initialization
	void Start () {
        // GetInt returns 0 for a missing key, so this runs only until checkFirstTime has been
        // written once.
        if (PlayerPrefs.GetInt("checkFirstTime") == 0)
        {
            PlayerPrefs.SetInt("checkFirstTime", 1);
            PlayerPrefs.SetInt(Constant.soundKey, 1);
        }
	}
	
	// Update is called once per frame
	void Update () {
        // Escape quits in scene index 0, does nothing in index 1, and goes back to Home in every
        // other scene.
        if (Application.loadedLevel == 0)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Application.Quit();
            }
        }
        else if(Application.loadedLevel != 1)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Application.LoadLevel("Home");
            }
        }
	}

    public void Play()
    {
        if (PlayerPrefs.GetInt(Constant.soundKey) == 1)
        {
            GetComponent<AudioSource>().PlayOneShot(soundEffect);
        }
        // The Toggle is disabled so it cannot be changed during the 0.5 second delay before
        // WaitToPlay loads Level.
        GameObject toggle = GameObject.Find("Toggle");
        toggle.GetComponent<Toggle>().enabled = false;
        Invoke("WaitToPlay", 0.5f);
    }

    public void LeaderBoard()
    {
        GameObject _music = GameObject.Find("MusicOnPlay");
        DontDestroyOnLoad(_music);
        Application.LoadLevel("LeaderBoard");
    }

    public void Rate()
    {

        // Opens the Android store page for androidPackage; with an empty package the id in the
        // link is empty.
        Application.OpenURL("market://details?id=" + androidPackage);
    }

    public void Classic()
    {
        Destroy(GameObject.Find("MusicOnPlay"));
        PlayerPrefs.SetInt(Constant.levelKey, 1);
        Application.LoadLevel("Loading");
    }

    public void TimeTrial()
    {
        Destroy(GameObject.Find("MusicOnPlay"));
        PlayerPrefs.SetInt(Constant.levelKey, 0);
        Application.LoadLevel("Loading");
    }

    public void WaitToPlay()
    {
        GameObject _music = GameObject.Find("MusicOnPlay");
        DontDestroyOnLoad(_music);
        Application.LoadLevel("Level");
    }
    
    public void Menu()
    {
        GameObject _music = GameObject.Find("MusicOnPlay");
        _music.GetComponent<AudioSource>().Play();
        DontDestroyOnLoad(_music);
        // Menu also restarts the music and clears all round state through Constant.ResetValue
        // before reloading Level.
        Constant.ResetValue();
        Application.LoadLevel("Level");
    }
    public void Subjects()
    {
        GameObject _music = GameObject.Find("MusicOnPlay");
        DontDestroyOnLoad(_music);
        Application.LoadLevel("Subjects");
    }
    public void Reset()
    {
        // Clears the two values stored under Constant.cls_num1 and Constant.time_num1.
        PlayerPrefs.SetInt(Constant.cls_num1, 0);
        PlayerPrefs.SetInt(Constant.time_num1, 0);
    }
}
