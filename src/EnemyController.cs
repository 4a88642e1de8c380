using UnityEngine;
using Holoville.HOTween.Path;
using PathologicalGames;

/// <summary>
/// Enemy of a normal level, flown along its paths by GetLevelManager; dies when its hp reaches 0.
/// </summary>
public class EnemyController : MonoBehaviour 
{
	public string enemy_name;
	public float hp;
	public float power;
	public int numScore;
	
	public int enemyNum;
	public HOPath pathBackPoin;
	public GameObject itemInEnemy;
	public bool isCompletePoin;
	
	public void updateHP(float hpMinus)
	{
		// A dead enemy is gone at the end of the frame; later hits in that frame count for nothing.
		if (hp <= 0)
			return;
		
		hp -= hpMinus;
		if (hp > 0)
			return;
		
		MainScene.Instance.StartAddScore(numScore);
		Transform effectDie = PoolManager.Pools["Pools"].Spawn("Effect_EnemyDie", Vector3.zero, Quaternion.identity);
		effectDie.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 10);
		effectDie.gameObject.GetComponent<EffectManager>().StartHide();
		
		if (itemInEnemy != null)
		{
			Instantiate(itemInEnemy, transform.localPosition, Quaternion.identity);
		}
		
		GetLevelManager levelManager = GetLevelManager.Instance;
		levelManager.listEnemyShow.Remove(gameObject);
		levelManager.totalEnemy -= 1;
		if (isCompletePoin)
		{
			levelManager.numEnemyComplete -= 1;
		}
		Destroy(gameObject);
		
		if (levelManager.totalEnemy <= 0)
		{
			if (!MainScene.Instance.isFinishLevel)
			{
				MainScene.Instance.StartShowPopupWin();
			}
		}
		// The rest wait at their points for the next wave, as the last one home would start it.
		else if (levelManager.numEnemyComplete == levelManager.totalEnemy && !levelManager.isStartAttack)
		{
			levelManager.StartPathToAttack();
		}
	}
}
