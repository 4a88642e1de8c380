/*
 * Runs the pause popup. It shows the current level, restarts the level with fresh lives and base
 * upgrades, returns to level select, or resumes by setting the time scale back to 1 and hiding the
 * pause camera root and popup.
 */
using UnityEngine;

public class PopupPause : MonoBehaviour {
	public UILabel lNumLevel;

	void Start () {
		lNumLevel.text="Level : "+CacheGame.GetCurrentLevel();
	}
	
	public void BackListLevel(){
		TCore.SoundManager.PlayClickButton();
		
		Application.LoadLevel("SelectLevel");
	}
	
	/// <summary>
	/// Writes the same reset values as the win popup's reset before reloading Main.
	/// </summary>
	public void Reset(){
		TCore.SoundManager.PlayClickButton();
		
		CacheGame.SetNumberLifePlayer(3);
		CacheGame.SetNumberBulletShoot(1);
		CacheGame.SetTypeBullet(1);
		CacheGame.SetShield(2);
		
		Application.LoadLevel("Main");
	}
	
	public void Resume(){
		Time.timeScale=1;
		
		TCore.SoundManager.PlayClickButton();
		MainScene.Instance.cameraRoot.SetActive(false);
		MainScene.Instance.popupPause.SetActive(false);
	}
}
