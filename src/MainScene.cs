/*
 * Runs a level scene. Awake caches transforms, and Start resets the time scale, fills the HUD
 * labels, starts the play-time counter and hands spawning to either the boss manager or the normal
 * level manager. The escape key opens the pause popup, StartAddScore animates the score label, and
 * the win and lose popups open after a short delay. Once set, isFinishLevel blocks pausing, stops
 * the timer and keeps these popups from opening.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using TCore;

public class MainScene : MonoBehaviour 
{
	#region AllCacheGameManager
	private static MainScene _instance;
	
	public static MainScene Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<MainScene>();
			}
			
			return _instance;
		}
	}
	#endregion
	
	[HideInInspector]public bool isFinishLevel;
	
	public GameObject cameraRoot;
	
	public Transform posLeft;
	public Transform posRight;
	public Transform posUp;
	public Transform posBotton;
	
	public float posLeftX_Cache;
	public float posRightX_Cache;
	
	public GameObject player1Prefab;
	public GameObject player2Prefab;
	public GameObject player3Prefab;
	public GameObject player4Prefab;
	public GameObject player5Prefab;
	public GameObject player6Prefab;
	
	public GameObject poolManager;
	public GameObject bulletParent;
	
	public Transform tranformBulletParent;
	
	public GameObject enemyParent;
	public Transform parentEnemy_Cache;
	
	public GameObject enemyParentLvBoss;
	public Transform enemyParentLvBoss_Cache;
	
	public GetLevelManager getLevelManager;
	public GetLevelBoss getLevelBoss;
	
	public GameObject popupGameWin;
	public GameObject popupGameLose;
	
	public GameObject popupPause;
	
	public ReloadPlayer reloadPlayer;
	
	public tk2dClippedSprite tk2dClippedHpPlayer;
	public tk2dTextMesh lHpPlayer;
	public tk2dTextMesh lnumLifePlayer;
	
	public tk2dTextMesh lnumLevel;
	public tk2dTextMesh lnumScore;
	
	[HideInInspector] public int timePlay = 0;
	[HideInInspector] public int numBulletPlayerUse = 0;
	[HideInInspector] public int numScore = 0;
	
	int numScoreStartAdd = 0;
	[HideInInspector] public int numEnemyBulletShow;
	
	void Awake () 
	{
		// Cached in Awake, which runs before Start on scene objects.
		tranformBulletParent = bulletParent.transform;
		
		parentEnemy_Cache = enemyParent.transform;
		enemyParentLvBoss_Cache = enemyParentLvBoss.transform;
		
		posLeftX_Cache = posLeft.localPosition.x;
		posRightX_Cache = posRight.localPosition.x;
	}
	
	void Start() 
	{
		SoundManager.StopHomeBG();
		SoundManager.StopGameWin();
		// Restores normal time, since pausing sets it to 0.
		Time.timeScale = 1;
		
		CacheGame.SetToSelectScene(2);
		
		lHpPlayer.text = "100%";
		lnumLifePlayer.text = string.Empty + CacheGame.GetNumberLifePlayer();
		lnumLevel.text = "Lv: " + CacheGame.GetCurrentLevel();
		lnumScore.text = "Score: 0";
		
		StartCoroutine("AddTimePlayer");
		
		ShowAdmob.Instance.RequestShowBigBanner();
		
		// Every 20th level is a boss level: levels 20 and 40 spawn a boss, while level 21 spawns a
		// normal wave.
		if(CacheGame.GetCurrentLevel() % 20 == 0)
			getLevelBoss.StartSpawnBoss();
		else
			getLevelManager.StartSpawnLevel();
	}
	
	void Update ()
	{
		// GetKeyDown fires once a press, so a held Escape pauses once; the finish flag blocks
		// pausing once the level is over.
		if(Input.GetKeyDown(KeyCode.Escape) && !isFinishLevel)
		{
			SoundManager.PlayShowPopup();
			cameraRoot.SetActive(true);
			popupPause.SetActive(true);
			Time.timeScale = 0;
		}
	}
	
	IEnumerator AddTimePlayer()
	{
		// WaitForSeconds uses scaled time, so the counter stops while a pause holds timeScale at
		// 0; the second in which the level finishes is still counted before the loop ends.
		while(true)
		{
			yield return new WaitForSeconds(1);
			timePlay += 1;
			if(isFinishLevel)
				break;
		}
	}
	
	public void StartAddScore(int scoreAdd)
	{
		StartCoroutine(AddScore(scoreAdd));
	}
	
	IEnumerator AddScore(int scoreAdd)
	{	
		numScore += scoreAdd;
		// The label counts up at most 36 steps: from a score of 100, adding 50 gives a total of
		// 150 and starts the display at 114, while adding 10 gives 110 and starts it at 100.
		if(scoreAdd > 36)
		{
			numScoreStartAdd = numScore -36;
		}
		else
		{
			numScoreStartAdd = numScore - scoreAdd;
		}
		
		while(true)
		{
			// Each step waits at least one frame; overlapping calls share numScoreStartAdd, and
			// the later call resets it.
			yield return new WaitForSeconds(0.01f);
			numScoreStartAdd += 1;
			lnumScore.text = "Score: " + numScoreStartAdd;
			
			if(numScoreStartAdd >= numScore)
			{
				numScoreStartAdd = numScore;
				break;
			}
		}
		lnumScore.text = "Score: " + numScore;
	}
	
	public void StartShowPopupWin()
	{
		StartCoroutine("ShowPopupWin");
	}
	
	IEnumerator ShowPopupWin()
	{
		yield return new WaitForSeconds(0.05f);
		// The delay lets a finish flagged in the meantime cancel the popup.
		if(!isFinishLevel)
		{
			cameraRoot.SetActive(true);
			popupGameWin.SetActive(true);
		}
	}
	
	public void StartShowPopupLose()
	{
		StartCoroutine("ShowPopupLose");
	}
	
	IEnumerator ShowPopupLose()
	{
		yield return new WaitForSeconds(0.2f);
		if(!isFinishLevel)
		{
			cameraRoot.SetActive(true);
			popupGameLose.SetActive(true);
		}
	}
}
