/*
 * Runs the win popup. Start marks the level finished, may unlock the next level, computes bonus
 * and total score, and saves the high score. It also schedules the booms, the fade and the button
 * tweens. FinishPopupWin starts the bonus count, which chains into the total count, then the
 * high-score highlight and the banner ad. FinishScaleBtnReset enables the button colliders.
 */
using UnityEngine;
using System.Collections;

public class PopupGameWin : MonoBehaviour {
	
	private int currentLevel;
	private int maxLevelUnlock;
	
	public UILabel lScoreBonus;
	public UILabel lTotalScore;
	public UILabel lHighScore;
	public GameObject panelBtnNext;
	public GameObject panelBtnReset;
	public GameObject panelBtnLevel;
	
	public int scoreBonus;
	public int totalScore;
	
	public GameObject sNewHigh;


	public GameObject fade;
	
	// Use this for initialization
	void Start () {
		MainScene.Instance.isFinishLevel=true;
		StartCoroutine("ShowFade");
		StartCoroutine("StartSoundWin");
		StartCoroutine(StartSoundBooom(0.2f));
		StartCoroutine(StartSoundBooom(0.5f));
		StartCoroutine(StartSoundBooom(0.8f));
		StartCoroutine(StartSoundBooom(1.0f));
		StartCoroutine(StartSoundBooom(1.9f));
		
		// Unlocks only when the highest unlocked level is played and it is below 110: max 5 with
		// level 5 becomes max 6, while replaying level 3 changes nothing.
		if(CacheGame.GetCurrentLevel()>=CacheGame.GetMaxLevel() && CacheGame.GetCurrentLevel()<110){
			int numLvUnlock=CacheGame.GetMaxLevel();
			CacheGame.SetMaxLevel(numLvUnlock+1);
		}
		
		lScoreBonus.text="Bonus: "+0;
		lTotalScore.text="TotalScore: "+MainScene.Instance.numScore;
		// SetScoreBonus must come first, because SetHighScore compares against the totalScore it
		// computes.
		SetScoreBonus();
		SetHighScore();
	}
	
	IEnumerator ShowBigBanner(){
		yield return new WaitForSeconds(0.6f);
		ShowAdmob.Instance.ShowBigBanner();
	}

	IEnumerator StartSoundBooom(float time){
		yield return new WaitForSeconds(time);
		TCore.SoundManager.SoundGameLose();
	}
	
	IEnumerator StartSoundWin(){
		yield return new WaitForSeconds(2.6f);
		TCore.SoundManager.PlayGameWin();

				panelBtnNext.GetComponent<TweenScale>().enabled=true;
				panelBtnReset.GetComponent<TweenScale>().enabled=true;
				panelBtnLevel.GetComponent<TweenScale>().enabled=true;
	}
	
	IEnumerator ShowFade(){
		
		yield return new WaitForSeconds(1);
		fade.GetComponent<UISprite>().enabled=true;
	}
	
	public void NextLevel(){
		TCore.SoundManager.PlayClickButton();
		// Wraps around: level 37 goes to 38 and level 110 goes back to 1.
		int numLevel=CacheGame.GetCurrentLevel()%110+1;
		CacheGame.SetCurrentLevel(numLevel);
		
		Application.LoadLevel("Main");
	}
	
	/// <summary>
	/// Replays the same level with fresh lives and base upgrades.
	/// </summary>
	public void ButtonReset(){
		TCore.SoundManager.PlayClickButton();
		CacheGame.SetNumberLifePlayer(3);
		CacheGame.SetNumberBulletShoot(1);
		CacheGame.SetTypeBullet(1);
		CacheGame.SetShield(2);
		
		Application.LoadLevel("Main");
	}
	
	public void BackListLevel(){
		Application.LoadLevel("SelectLevel");
	}
	
	public void FinishPopupWin(){
		lScoreBonus.gameObject.SetActive(true);
		StartCoroutine("GetScoreBonus");
	}
	
	public void FinishHighScore(){
		lHighScore.gameObject.transform.localScale=Vector3.one;
	}
	
	public void FinishScaleBtnReset(){
		panelBtnNext.transform.GetChild(0).gameObject.GetComponent<BoxCollider>().enabled=true;
		panelBtnLevel.transform.GetChild(0).gameObject.GetComponent<BoxCollider>().enabled=true;
		panelBtnReset.transform.GetChild(0).gameObject.GetComponent<BoxCollider>().enabled=true;
	}
	
	private void SetHighScore(){
		lHighScore.text="HighScore: "+CacheGame.GetHighScore(CacheGame.GetCurrentLevel());
		
		if(CacheGame.GetHighScore(CacheGame.GetCurrentLevel())<totalScore){
			CacheGame.SetHighScore(CacheGame.GetCurrentLevel(),totalScore);
		}
	}
	
	private void SetScoreBonus(){
		// Example: timePlay 50, 300 bullets and level 4 give 668 + 668 + 40 = 1376. A low time
		// term becomes 30 to 49, and a low bullet term 25 to 49.
		int numScore1=1268-MainScene.Instance.timePlay*12;
		int numScore2=2168-MainScene.Instance.numBulletPlayerUse*5;
		int numScore3=CacheGame.GetCurrentLevel()*10;
		
		if(numScore1<26)
			numScore1=Random.Range(30,50);
		if(numScore2<28)
			numScore2=Random.Range(25,50);
		
		scoreBonus=numScore1+numScore2 +numScore3;
		totalScore=scoreBonus+ MainScene.Instance.numScore;
	}
	
	/// <summary>
	/// Steps by 96, 25, 2 or 1 depending on the gap, then starts GetTotalScore.
	/// </summary>
	private IEnumerator GetScoreBonus(){
		int scoreBonusStart=0;
		TCore.SoundManager.SoundScore();
		while(true){
			yield return new WaitForSeconds(0.01f);
			
			
			if(scoreBonus-scoreBonusStart >150){
				scoreBonusStart+=96;
			}else if(scoreBonus -scoreBonusStart >50){
				scoreBonusStart+=25;
			}else if(scoreBonus -scoreBonusStart >10){
				scoreBonusStart+=2;
			}else{
				scoreBonusStart+=1;
			}
			
			lScoreBonus.text="Bonus: "+scoreBonusStart;
			
			if(scoreBonusStart>=scoreBonus){
				scoreBonusStart=scoreBonus;
				break;
			}
		}
		
		lScoreBonus.text="Bonus: "+scoreBonusStart;
		
		StartCoroutine("GetTotalScore");
	}
	
	
	
	private IEnumerator GetTotalScore(){
		// Starts from the run score, so only the bonus portion animates.
		int numScoreStart=totalScore-scoreBonus;
		TCore.SoundManager.SoundScore();
		while(true){
			yield return new WaitForSeconds(0.01f);
			
			
			if(totalScore -numScoreStart >150){
				numScoreStart+=120;
			}else if(totalScore -numScoreStart >50){
				numScoreStart+=40;
			}else if(totalScore -numScoreStart >15){
				numScoreStart+=2;
			}else{
				numScoreStart+=1;
			}
			
			lTotalScore.text="TotalScore: "+numScoreStart;
			
			if(numScoreStart>=totalScore){
				numScoreStart=totalScore;
				break;
			}
		}
		
		lTotalScore.text="TotalScore: "+totalScore;
		
		// Uses <= because Start already stored totalScore on a new record, making the stored value
		// equal to the total; the label then shows it.
		if(CacheGame.GetHighScore(CacheGame.GetCurrentLevel())<=totalScore){
			sNewHigh.SetActive(true);
			lHighScore.text="HighScore: "+CacheGame.GetHighScore(CacheGame.GetCurrentLevel());
			
			lHighScore.gameObject.GetComponent<TweenScale>().enabled=true;
			
			TCore.SoundManager.SoundHightScore();
		}
		
		StartCoroutine("ShowBigBanner");
	}
}
