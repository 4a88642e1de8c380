/*
 * Home screen button handlers, each playing a UI sound; rate opens a link, exit shows the exit
 * popup and a big ad banner, play loads SelectLevel, and setup does nothing more.
 */
using UnityEngine;
using TCore;

public class HomeButton : MonoBehaviour {
    void Start () {}
    public void RateButton()
    {
        SoundManager.PlayClickButton();
        Application.OpenURL("market://details?id=com.example.spaceshooter");
    }
    public void ButtonSetup()
    {
        SoundManager.PlayShowPopup();
    }

    public void ButtonExit()
    {
        SoundManager.PlayShowPopup();
        HomeScene.Instance.popupExit.SetActive(true);
        ShowAdmob.Instance.ShowBigBanner();
    }

    public void ButtonPlay()
    {
        SoundManager.PlayClickButton();
        Application.LoadLevel("SelectLevel");
    }
}
