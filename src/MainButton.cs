/*
 * Pauses the game from a tk2d button by playing the popup sound, showing the pause popup and
 * setting Time.timeScale to 0; the tk2d handler also turns on cameraRoot.
 */
using UnityEngine;

public class MainButton : MonoBehaviour 
{
	public tk2dButton pauseButton;
	void Start () 
	{
		pauseButton.ButtonDownEvent += PauseButtonClickTK2D;
	}
	
	public void PauseButtonClickTK2D(tk2dButton button_)
	{
		TCore.SoundManager.PlayShowPopup();
		MainScene.Instance.cameraRoot.SetActive(true);
		MainScene.Instance.popupPause.SetActive(true);
		Time.timeScale = 0;
	}
	
	public void PauseButtonClick()
	{
		TCore.SoundManager.PlayShowPopup();
		MainScene.Instance.popupPause.SetActive(true);
		Time.timeScale = 0;
	}
}
