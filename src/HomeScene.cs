using UnityEngine;
using TCore;
using System.Collections.Generic;

/// <summary>
/// Home scene root; holds the popup and settings button references other scripts reach through
/// Instance.
/// </summary>
public class HomeScene : MonoBehaviour {
    public GameObject popupExit;
    public GameObject btn_sound;
    public GameObject btn_music;
    
    private static HomeScene _instance;
    public static HomeScene Instance
    {
        get
        {
            // Lazily found on first access and cached; returns null if no HomeScene is in the
            // loaded scene.
            if (_instance == null)
                _instance = FindObjectOfType<HomeScene>();
            return _instance;
        }
    }
    
	void Start () {

        SoundManager.PlayHomeBG();
        // Marks that the level picker is entered from the home scene (value 1).
        CacheGame.SetToSelectScene(1);

        // Seeds the unlocked level to 1 on first run so level 1 is playable; never lowers an
        // existing value.
        if (!PlayerPrefs.HasKey("MaxLevel"))
        {
            CacheGame.SetMaxLevel(1);
        }
        GameThrive.Init("YOUR_GAMETHRIVE_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER", HandleNotification);

    }

    void Update()
    {
        // GetKeyDown is true on the frame the key goes down, so a held key opens the popup once;
        // Escape is the Android back button.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            SoundManager.PlayShowPopup();
            popupExit.SetActive(true);
 
        }
    }

    /// <summary>
    /// Notification callback; incoming notifications are accepted and ignored.
    /// </summary>
    static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
    {
    }
}
