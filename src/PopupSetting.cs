/*
 * Settings popup that keeps music and sound flags in the PlayerPrefs keys MusicValue and
 * SoundValue and shows them on HomeScene's buttons: value 1 shows the off icon, and any other
 * value, including the unset 0, shows the on icon. Start syncs both icons; each toggle flips its
 * flag, redraws its icon and calls PlayHomeBG. A HomeScene must be in the scene, since every icon
 * change goes through HomeScene.Instance.
 */
using UnityEngine;
using TCore;

public class PopupSetting : MonoBehaviour {

	
	void Start () {

        SoundManager.PlayShowPopup();

        if (PlayerPrefs.GetInt("SoundValue") == 1)
        {
            HomeScene.Instance.btn_sound.transform.GetChild(0).GetComponent<UISprite>().spriteName = "bt_sound_off";
        }

        else
        {
            HomeScene.Instance.btn_sound.transform.GetChild(0).GetComponent<UISprite>().spriteName = "bt_sound_on";
        }

        if (PlayerPrefs.GetInt("MusicValue") == 1)
        {
            HomeScene.Instance.btn_music.transform.GetChild(0).GetComponent<UISprite>().spriteName = "bt_music_off";
        }

        else
        {
            HomeScene.Instance.btn_music.transform.GetChild(0).GetComponent<UISprite>().spriteName = "bt_music";
        }
    }

    public void MusicButton()
    {

        // Flips between 1 and 2; an unset 0 becomes 1, so the first press on a fresh install shows
        // the off icon.
        int i = PlayerPrefs.GetInt("MusicValue");
        if(i == 1)
        {
            PlayerPrefs.SetInt("MusicValue", 2);
        }
        else
        {
            PlayerPrefs.SetInt("MusicValue", 1);
        }

        SoundManager.PlayClickButton();
        if(PlayerPrefs.GetInt("MusicValue") == 1)
        {
            HomeScene.Instance.btn_music.transform.GetChild(0).GetComponent<UISprite>().spriteName = "bt_music_off";
        }

        else
        {
            HomeScene.Instance.btn_music.transform.GetChild(0).GetComponent<UISprite>().spriteName = "bt_music";
        }

        // Runs after the new value is written, so the updated flag is already saved when
        // PlayHomeBG is called.
        SoundManager.PlayHomeBG();

    }

    public void SoundButton()
    {
        int i = PlayerPrefs.GetInt("SoundValue");
        if(i == 1)
        {
            PlayerPrefs.SetInt("SoundValue", 2);
        }
        else
        {
            PlayerPrefs.SetInt("SoundValue", 1);
        }

        SoundManager.PlayClickButton();
        if(PlayerPrefs.GetInt("SoundValue") == 1)
        {
            HomeScene.Instance.btn_sound.transform.GetChild(0).GetComponent<UISprite>().spriteName = "bt_sound_off";
        }

        else
        {
            HomeScene.Instance.btn_sound.transform.GetChild(0).GetComponent<UISprite>().spriteName = "bt_sound_on";
        }

        SoundManager.PlayHomeBG();

        // Logs the value read before the flip.
        Debug.Log("intSound " + i);

    }

    public void BackButton()
    {
        SoundManager.PlayClickButton();
    }
    
    public void MoreGameButton()
    {
        SoundManager.PlayClickButton();
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
        
    }

    public void ButtonInvFB()
    {
        SoundManager.PlayClickButton();
    }
   
}
