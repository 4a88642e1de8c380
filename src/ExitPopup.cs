/*
 * Exit popup buttons: yes quits the application, no only hides the popup.
 */
using UnityEngine;
using TCore;

public class ExitPopup : MonoBehaviour {
	void Start () {}
    public void ButtonYes()
    {
        SoundManager.PlayClickButton();
        Application.Quit();
    }

    public void ButtonNo()
    {
        SoundManager.PlayClickButton();
        gameObject.SetActive(false);
    }
}
