using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns the boss of a boss level: bossList holds one prefab for each of levels 20, 40, 60, 80
/// and 100.
/// </summary>
public class GetLevelBoss : MonoBehaviour 
{
	public List<GameObject> bossList;
	
	public void StartSpawnBoss()
	{
		GameObject bossPrefab = bossList[CacheGame.GetCurrentLevel() / 20 - 1];
		MainScene.Instance.enemyParentLvBoss.SetActive(true);
		GameObject boss = (GameObject)Instantiate(bossPrefab, bossPrefab.transform.localPosition, Quaternion.identity);
		boss.transform.parent = MainScene.Instance.enemyParentLvBoss_Cache;
	}
}
