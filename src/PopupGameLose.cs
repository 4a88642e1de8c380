/*
 * Runs the lose popup. Start marks the level finished, which PlayerController checks before
 * applying bullet and enemy hits and before showing this popup. It then plays the lose sound
 * twice, stores the run score as the level's high score if it is higher, and shows a banner ad
 * after 2.8 s. The score label stays at 0 until OnFinishPopup starts the count-up. Retry restores
 * 3 lives and reloads Main.
 */
using UnityEngine;
using System.Collections;

public class PopupGameLose : MonoBehaviour {
	public UILabel lScore;
	public UILabel lHighScore;

	// Use this for initialization
	void Start () {
		MainScene.Instance.isFinishLevel=true;
		
		TCore.SoundManager.SoundGameLose();
		lScore.text="Score: "+0;
		// The label shows the stored high score before it is updated, so a new record appears only
		// when GetScore re-reads it.
		SetHighScore();
		
		StartCoroutine("StartSound");
		StartCoroutine("ShowBigBanner");
	}
	
	IEnumerator ShowBigBanner(){
		yield return new WaitForSeconds(2.8f);
		ShowAdmob.Instance.ShowBigBanner();
	}
	
	IEnumerator StartSound(){
		yield return new WaitForSeconds(1.1f);
		TCore.SoundManager.SoundGameLose();
	}
	
	private void SetHighScore(){
		lHighScore.text="HighScore: "+CacheGame.GetHighScore(CacheGame.GetCurrentLevel());
		
		if(CacheGame.GetHighScore(CacheGame.GetCurrentLevel())< MainScene.Instance.numScore){
			CacheGame.SetHighScore(CacheGame.GetCurrentLevel(),MainScene.Instance.numScore);
		}
	}
	
	/// <summary>
	/// Counts up every 0.01 s, with the step set by the remaining gap. A score of 200 goes 80, 106,
	/// 132, 158, then rises by 1 for 42 ticks. A score of 0 steps to 1 and is clamped back to 0.
	/// </summary>
	private IEnumerator GetScore(){
		int numScoreStart=0;
		TCore.SoundManager.SoundScore();
		while(true){
			yield return new WaitForSeconds(0.01f);
			
			
			if(MainScene.Instance.numScore -numScoreStart >150){
				numScoreStart+=80;
			}else if(MainScene.Instance.numScore -numScoreStart >50){
				numScoreStart+=26;
			}else if(MainScene.Instance.numScore -numScoreStart >20){
				numScoreStart+=1;
			}else{
				numScoreStart+=1;
			}
			
			lScore.text="Score: "+numScoreStart;
			
			if(numScoreStart>=MainScene.Instance.numScore){
				numScoreStart=MainScene.Instance.numScore;
				break;
			}
		}
		lScore.text="Score: "+numScoreStart;
		lHighScore.text="HighScore: "+CacheGame.GetHighScore(CacheGame.GetCurrentLevel());
	}
	
	
	public void OnFinishPopup(){
		StartCoroutine("GetScore");
	}
	
	/// <summary>
	/// Only lives are restored; the bullet and shield values written on death carry into the retry.
	/// </summary>
	public void ButtonRetry(){
		CacheGame.SetNumberLifePlayer(3);
		Application.LoadLevel("Main");
	}
	
	public void BackListLevel(){
		Application.LoadLevel("SelectLevel");
	}
}
