/*
 * Moves a pooled player bullet along its own up axis and resolves each contact by the other
 * collider's tag. Reaching posTop just returns it to the pool; hitting an enemy bullet calls
 * HPBulletEnemy, and hitting an enemy or boss passes power to that target's updateHP, each
 * followed by a spark only if the target is still alive. Every despawn path first restores power
 * from powerStart, so a reused bullet starts at that value.
 */
using UnityEngine;
using PathologicalGames;
using TCore;

public class Bullet : MonoBehaviour {
    public string nameEffect;
    public float speedBullet;
    public float power;
    public float powerStart;

    /// <summary>
    /// Child whose local offset, added to the bullet's position, places the hit spark.
    /// </summary>
    public Transform posEffect;
    private float posEffectX_Cache;
    private float posEffectY_Cache;

    private Transform trans_Cache;
    private Vector3 scaleEffectBullet;
    
    void Awake()
    {
        posEffectX_Cache = posEffect.localPosition.x;
        posEffectY_Cache = posEffect.localPosition.y;
        trans_Cache = gameObject.transform;
        scaleEffectBullet = new Vector3(0.6f, 0.6f, 1);
    }

    void Start () 
    {
    
	}
	
	void Update ()
    {
        // Translate defaults to local space, so a rotated bullet travels along its own up
        // direction.
        trans_Cache.Translate(Vector3.up * speedBullet * Time.deltaTime);
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        // A collider has one tag, so at most one of these separate if blocks acts on a contact.
        if (collider.tag == "posTop")
        {
            power = powerStart;
            PoolManager.Pools["Pools"].Despawn(gameObject.transform);
        }

        if (collider.tag == "bulletEnemy")
        {
            BulletEnemy bulletEnemy = collider.GetComponent<BulletEnemy>();
            bulletEnemy.HPBulletEnemy();

            SoundManager.SoundBullet_Enemy();
            // HPBulletEnemy despawns the enemy bullet when its hp runs out, leaving it inactive;
            // the spark shows only for one still up after the hit.
            if(bulletEnemy.gameObject.activeSelf)
            {
                Transform effectBulletAndEnemy = PoolManager.Pools["Pools"].Spawn("Effect_TrigerBullet_Enemy", Vector3.zero, Quaternion.identity);
                effectBulletAndEnemy.localScale = scaleEffectBullet;
                effectBulletAndEnemy.localPosition = posEffect.localPosition + trans_Cache.localPosition;
                effectBulletAndEnemy.gameObject.GetComponent<EffectManager>().StartHide();
            }

            power = powerStart;
            PoolManager.Pools["Pools"].Despawn(gameObject.transform);
        }

        if (collider.tag == "enemy")
        {
            // Once the level is finished, enemy and boss contacts are ignored and the bullet keeps
            // flying without despawning.
            if (MainScene.Instance.isFinishLevel == false)
            {
                SoundManager.SoundBullet_Enemy();
                EnemyController enemy = collider.GetComponent<EnemyController>();

                enemy.updateHP(power);
                if(enemy.hp > 0)
                {
                    Transform effectBulletAndEnemy = PoolManager.Pools["Pools"].Spawn("Effect_TrigerBullet_Enemy", Vector3.zero, Quaternion.identity);
                    effectBulletAndEnemy.localPosition = posEffect.localPosition + trans_Cache.localPosition;
                    effectBulletAndEnemy.gameObject.GetComponent<EffectManager>().StartHide();
                }

                power = powerStart;
                PoolManager.Pools["Pools"].Despawn(gameObject.transform);
            }
        }

        if (collider.tag == "boss")
        {
            if (MainScene.Instance.isFinishLevel == false)
            {
                SoundManager.SoundBullet_Enemy();
                BossController bossController = collider.GetComponent<BossController>();
                bossController.updateHP(power);

                // On the killing hit updateHP spawns the boss's own death effect, so the spark is
                // skipped.
                if (bossController.hp > 0)
                {
                    Transform effectBulletAndEnemy = PoolManager.Pools["Pools"].Spawn("Effect_TrigerBullet_Enemy", Vector3.zero, Quaternion.identity);
                    effectBulletAndEnemy.localPosition = posEffect.localPosition + trans_Cache.localPosition;
                    effectBulletAndEnemy.gameObject.GetComponent<EffectManager>().StartHide();
                }

                power = powerStart;
                PoolManager.Pools["Pools"].Despawn(gameObject.transform);
            }
        }

        
    }
}
