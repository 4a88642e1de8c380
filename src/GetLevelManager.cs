/*
 * Spawns the enemies of a normal level from text data, moves them along HOPath curves with DOTween
 * and cycles them through attack waves. StartSpawnLevel loads the level and item data and spawns
 * every enemy at once, hidden. Each enemy waits its own delay, flies its start path and then its
 * path to a holding point. numEnemyComplete counts enemies sitting at their points: an arrival or
 * a return adds one, and a launched attacker subtracts one. Whenever that count equals totalEnemy,
 * a new wave starts. Items are handed to enemies by spawn order as the enemies are created.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween.Path;
using TCore;
using DG.Tweening;

public class GetLevelManager : MonoBehaviour 
{
	#region AllCacheGameManager
	/// <summary>
	/// Filled on first use by a scene search; while no GetLevelManager exists, the getter returns
	/// null and searches again on every call.
	/// </summary>
	private static GetLevelManager instance;
	
	public static GetLevelManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<GetLevelManager>();
			}
			
			return instance;
		}
	}
	#endregion
	
	public List<EnemyController> enemyList;
	public List<HOPath> pathsStartList;
	public List<HOPath> pathGoPoinList;
	public List<HOPath> pathBackPoinList;
	public List<HOPath> pathAttackList;
	
	public List<GameObject> listItemInEnemy;
	
	public List<GameObject> listEnemyShow;
	public List<GameObject> listEnemyChooseAttack;
	
	public EnemyController GetEnemyByName(string name)
	{
		// SingleOrDefault returns null when nothing matches and throws when more than one entry
		// matches, so names must be unique in each list used by these lookups.
		return enemyList.SingleOrDefault(d => d.enemy_name == name);
	}
	public HOPath GetPathStartByName(string name)
	{
		return pathsStartList.SingleOrDefault(d => d.name == name);
	}
	public HOPath GetPathGoPoinByName(string number)
	{
		// Go-point and back-point paths are found by a fixed prefix plus the enemy's number from
		// the level data, e.g. number "3" finds "pathToPoin3" and "pathBackPoin3".
		return pathGoPoinList.SingleOrDefault(d => d.name == "pathToPoin" + number);
	}
	public HOPath GetPathBackPoinByName(string number)
	{
		return pathBackPoinList.SingleOrDefault(d => d.name == "pathBackPoin" + number);
	}
	
	public int totalScore {get; set;}
	public int totalEnemy;
	public int totalEnemyStart;
	public int numEnemyComplete;
	public bool isStartAttack;
	
	public LevelData levelData { get; set; }
	public EnemyItemData enemyItemData { get; set; }
	
	/// <summary>
	/// numLevelItemFist is the spawn count at which the next item drops, numLevelItemNext is the
	/// gap between drops, and indexItem is the next entry of the item list to hand out.
	/// </summary>
	int numLevelItemFist;
	int numLevelItemNext;
	int indexItem;
	void Start () 
	{
	
	}

	public void StartSpawnLevel()
	{
		levelData = LevelLoader.ParserDataFromTxtFile<LevelData>("level" + CacheGame.GetCurrentLevel());
		
		totalEnemyStart = levelData.enemies.Length;
		totalEnemy = totalEnemyStart;
		enemyItemData = LevelLoader.ParserDataFromTxtFile<EnemyItemData>("itemLevel" + CacheGame.GetCurrentLevel());
		
		// Random.Range with ints excludes its upper bound, so the first drop lands on spawn 5 to
		// 12.
		numLevelItemFist = Random.Range(5, 13);
		// Integer division spreads the drops over about 20 spawns after the first, e.g. 5 items
		// give 20 / 4 = 5 spawns apart; a single item has no next drop, so it divides by 1.
		numLevelItemNext = 20 / System.Math.Max(1, enemyItemData.listEnemyItem.Length - 1);
		
		StartGetListEnemy();
	}
	
	void StartGetListEnemy()
	{
		// count is 1-based, so the first enemy gets enemyNum 1, and the item thresholds are
		// compared against this spawn order.
		int count = 0;
		foreach (var item in levelData.enemies)
		{
			count++;
			
			EnemyController enemyTemp = GetEnemyByName(item.enemy_name);
			HOPath pathStart = GetPathStartByName(item.pathStart);
			HOPath pathGoPoin = GetPathGoPoinByName(item.number);
			HOPath pathBackPoin = GetPathBackPoinByName(item.number);
			
			SpawnEnemy(enemyTemp, item.time, pathStart, pathGoPoin, pathBackPoin, count);
		}
	}
	
	void SpawnEnemy(EnemyController enemy, float time, HOPath pathStart, HOPath pathGoPoin, HOPath pathBackPoin, int intDepth)
	{
		// The clone starts at the start path's x and y with z 10 and is hidden, so it is in
		// listEnemyShow before it appears.
		GameObject enemyClone = (GameObject)Instantiate(enemy.gameObject, Vector3.zero, Quaternion.identity);
		enemyClone.transform.localPosition = new Vector3(pathStart.transform.localPosition.x, pathStart.transform.localPosition.y, 10);
		enemyClone.name = "Enemy_" + intDepth + " - time_" + time;
		EnemyController enemyTemp_Clone = enemyClone.GetComponent<EnemyController>();
		enemyTemp_Clone.enemyNum = intDepth;
		enemyTemp_Clone.pathBackPoin = pathBackPoin;
		
		listEnemyShow.Add(enemyClone);
		
		// Example: a threshold of 7 and a gap of 5 put items on spawns 7, 12, 17 and so on; the
		// index check stops drops once the item list runs out.
		if(intDepth == numLevelItemFist && indexItem < enemyItemData.listEnemyItem.Length)
		{
			GameObject item_Prefab_ = GetItemEnemyByName(enemyItemData.listEnemyItem[indexItem].item_name);
			numLevelItemFist += numLevelItemNext;
			indexItem ++;
			enemyTemp_Clone.itemInEnemy = item_Prefab_;
		}
		enemyClone.SetActive(false);
		
		StartCoroutine(ChangePathStartStep1(time, enemyClone.transform, pathStart, pathGoPoin));
	}
	
	/// <summary>
	/// The total delay before an enemy appears is one second plus its own level time.
	/// </summary>
	IEnumerator ChangePathStartStep1(float time, Transform enemy, HOPath pathStart, HOPath pathToPoin)
	{
		yield return new WaitForSeconds(1f);
		StartCoroutine(ChangePathStart(time, enemy, pathStart, pathToPoin));
	}
	
	IEnumerator ChangePathStart(float time, Transform enemy, HOPath pathStart, HOPath pathToPoin)
	{
		yield return new WaitForSeconds(time);
		enemy.gameObject.SetActive(true);
		// The start path takes 8 seconds, and only when it ends does the enemy head for its point.
		enemy.DOPath(pathStart.Points, 8f, PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.Linear).OnComplete(() => ChangePathToPoin(enemy, pathToPoin));
	}
	
	void ChangePathToPoin(Transform enemy, HOPath pathToPoin)
	{
		// Unity's null check is also true for a destroyed object, so an enemy destroyed during its
		// start path never reaches a point and is never counted.
		if(enemy != null)
		{
			EnemyController enemyScript = enemy.gameObject.GetComponent<EnemyController>();
			enemy.DOPath(pathToPoin.Points, 1f, PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.Linear)
					.OnComplete(() => { 
					numEnemyComplete++;
					enemyScript.isCompletePoin = true;

					// The wave starts only when every remaining enemy sits at its point; with 12
					// enemies, the 12th arrival triggers it.
					if(numEnemyComplete == totalEnemy)
					{
						StartPathToAttack();
					}
				});
		}
	}
	
	public void StartPathToAttack()
	{
		StartCoroutine("StartPathToAttackStep2");
	}
	
	IEnumerator StartPathToAttackStep2()
	{
		int numEnemyAttack;
		
		// Int Random.Range excludes the upper bound: over 20 enemies gives 4 or 5 attackers, 11 to
		// 20 gives 3 or 4, 6 to 10 gives 2 or 3, and 2 to 5 always gives 1.
		if(totalEnemy > 20)
		{
			numEnemyAttack = Random.Range(4, 6);
		}
		else if(totalEnemy > 10)
		{
			numEnemyAttack = Random.Range(3, 5);
		}
		else if(totalEnemy > 5)
		{
			numEnemyAttack = Random.Range(2, 4);
		}
		else if(totalEnemy >= 2)
		{
			numEnemyAttack = Random.Range(1, 2);
		}
		else
		{
			numEnemyAttack = 1;
		}

		isStartAttack = true;
		// One attack path is picked per wave and shared by all of its attackers.
		HOPath pathAttack = pathAttackList[Random.Range(0, pathAttackList.Count)];
		
		// Picks come from a copy, and each chosen enemy is removed from it, so no enemy is picked
		// twice in a wave while listEnemyShow stays whole.
		listEnemyChooseAttack = new List<GameObject>(listEnemyShow);
		
 		for (int i = 0; i < numEnemyAttack; i++)
        {
			yield return new WaitForSeconds(0.35f);
			
			if(listEnemyChooseAttack.Count > 0)
			{
				int index = Random.Range(0, listEnemyChooseAttack.Count);
				GameObject enemyPoinToAttack = listEnemyChooseAttack[index];
				// A destroyed entry stays in the copy, and that turn launches no attacker.
				if (enemyPoinToAttack != null)
				{
					EnemyController enemyAttackScript = enemyPoinToAttack.GetComponent<EnemyController>();
					listEnemyChooseAttack.RemoveAt(index);
					
					enemyAttackScript.isCompletePoin = false;
					// Lowering the count keeps the next wave from starting until this attacker has
					// returned.
					numEnemyComplete -= 1;
					
					Transform enemyPoinToAttack_Trans = enemyPoinToAttack.transform;
					
					ChangePathToAttack(enemyPoinToAttack_Trans, pathAttack);
				}
			}
        }
		
		listEnemyChooseAttack = null;
		isStartAttack = false;
	}
	void ChangePathToAttack(Transform enemyAttack, HOPath pathAttack)
	{
		if (enemyAttack != null)
		{
			SoundManager.SoundEnemyShow();
			
			enemyAttack.DOPath(pathAttack.Points, 14f ,PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.Linear)
			.OnComplete(() => StartCoroutine(StartPathBackPoin(enemyAttack)));
		}
	}

	IEnumerator StartPathBackPoin(Transform enemy)
	{
		// After its 14-second attack path, the enemy is moved to the start of its back path at z 0
		// and flies it in 3.9 seconds; its return adds it back to the count.
		yield return new WaitForSeconds(0.2f);
		
		if(enemy != null)
		{	
			EnemyController enemyScript = enemy.gameObject.GetComponent<EnemyController>();
			HOPath pathBackPoin = enemyScript.pathBackPoin;
			enemy.localPosition = new Vector3(pathBackPoin.transform.localPosition.x, pathBackPoin.transform.localPosition.y, 0);
			
			enemy.DOPath(pathBackPoin.Points, 3.9f, PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.Linear)
			.OnComplete(() => { 
					numEnemyComplete += 1;
					enemyScript.isCompletePoin = true;

					if(numEnemyComplete == totalEnemy)
					{
						StartPathToAttack();
					}
				});
		}
	}

    public GameObject GetItemEnemyByName(string name)
    {
        // Items are matched on their ItemInEnemyManager name, so every prefab in the list needs
        // that component.
        return listItemInEnemy.SingleOrDefault(d => d.GetComponent<ItemInEnemyManager>().item_name == name);
    }

    void SetItemToEnemy()
    {
        // Gives each item entry a spawn number: it starts at 5 to 13 and then steps by 20 / (count
        // - 1), e.g. a start of 6 with 3 items gives 6, 16 and 26.
        int start = Random.Range(5, 14);
        int next = 20 / System.Math.Max(1, enemyItemData.listEnemyItem.Length - 1);
        foreach (var item in enemyItemData.listEnemyItem)
        {
            item.numEnemy = start;
            start += next;
        }
    }

    void SpawnItemEnemy(GameObject enemyCheck)
    {
        // Assigns the prefab of each item entry whose numEnemy equals this enemy's spawn number;
        // when several match, the last one wins.
        foreach (var item in enemyItemData.listEnemyItem)
        {
            if (enemyCheck.GetComponent<EnemyController>().enemyNum == item.numEnemy)
            {
                GameObject item_Prefab_ = GetItemEnemyByName(item.item_name);
                enemyCheck.GetComponent<EnemyController>().itemInEnemy = item_Prefab_;
            }
        }
    }
}
