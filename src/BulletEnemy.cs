/*
 * Moves an enemy bullet down its own axis and returns it to the pool when it reaches posBottom or
 * has taken hpBullet player hits. Both paths lower MainScene's numEnemyBulletShow once and reset
 * hp and scale, so the pooled object comes back fresh.
 */
using UnityEngine;
using PathologicalGames;

public class BulletEnemy : MonoBehaviour {
	public float speedBulletEnemy;
    public float hpBullet;
    public float hpStart;
    public float power;
	public Transform trans_cache;

	void Awake(){
		trans_cache = gameObject.transform;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {		
		trans_cache.Translate (Vector3.down * speedBulletEnemy * Time.deltaTime);
	}

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "posBottom")
        {
            MainScene.Instance.numEnemyBulletShow -= 1;
            hpBullet = hpStart;
            trans_cache.localScale = Vector3.one;
            PoolManager.Pools["Pools"].Despawn(gameObject.transform);
        }
    }

    /// <summary>
    /// Called by Bullet once per hit: with hpBullet 2 the bullet survives the first hit and
    /// despawns on the second.
    /// </summary>
    public void HPBulletEnemy()
    {
        hpBullet -= 1;
        if(hpBullet <= 0)
        {
            MainScene.Instance.numEnemyBulletShow -= 1;
            hpBullet = hpStart;
            trans_cache.localScale = Vector3.one;
            PoolManager.Pools["Pools"].Despawn(gameObject.transform);
        }
    }
}
