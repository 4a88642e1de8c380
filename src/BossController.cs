/*
 * Runs a boss that holds hit points and a clipped HP bar, fires three kinds of aimed shots from
 * coroutines, and ends the level when hp reaches zero. Start sets the bullet cap from the saved
 * current level, then starts four named coroutines: single shots, an opening burst, spread fans
 * and a seconds counter. Player bullets call updateHP on each hit, which redraws the bar and, on
 * the killing hit, awards score, spawns the death effect and an item, and asks MainScene for the
 * win popup. Shots raise MainScene's shared numEnemyBulletShow counter, which the caps here read
 * and BulletEnemy lowers as its bullets despawn.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

using System.Collections.Generic;

using TCore;

public class BossController : MonoBehaviour {

    public string enemy_name;
    /// <summary>
    /// Chosen once in Start from 1 to 3, since the int Random.Range excludes its max; a shot fires
    /// only when a fresh roll equals it, so the odds depend on each roll's range, not on this
    /// value.
    /// </summary>
    private int numberChooseShoot;

    //Item trong Enemy
    public List<GameObject> itemInEnemy;
    
    /// <summary>
    /// Whole seconds since Start, counted by AddTimeEnemyDie and subtracted from numScore at death:
    /// numScore 500 and a 40-second fight award 460.
    /// </summary>
    private int timeBossDie;
    public float hp;
    private float totalHpStart;
    public int numScore;

    /// <summary>
    /// Ceiling on numEnemyBulletShow for the capped shots; Start overwrites any inspector value.
    /// </summary>
    public int maxBulletBoss;
    public int numBulletEnemyAddLevel;

    public Sprite s3bulletBoss;
    public Sprite s5bulletBoss;
    
    private Transform transGameObj_Cache;
    public tk2dClippedSprite tk2dClippedHpBoss;
    /// <summary>
    /// Clip window for the HP bar; updateHP moves only its x, from 0 at full hp to -1 at none.
    /// </summary>
    private Rect rect;
    public GameObject parentHpFilledBoss_Cache;

    #region enemy child
    public List<GameObject> enemyChild;
    #endregion

    void Awake () {
        rect = new Rect(1, 0, 1, 1);
        transGameObj_Cache = gameObject.transform;
        // Overwrites the public field with the bar's parent, which updateHP shows on each hit and
        // InvSpriteHP hides half a second later.
        parentHpFilledBoss_Cache = tk2dClippedHpBoss.transform.parent.gameObject;
        tk2dClippedHpBoss.ClipRect = rect;
    }

    void Start () {

        // Every 20th level (20, 40, ...) starts at 15 and others at 8, then level / 20 is added:
        // level 45 gives 8 + 2 = 10, level 40 gives 15 + 2 = 17.
        if (CacheGame.GetCurrentLevel() % 20 == 0)
        {
            maxBulletBoss = 15;
        }
        else
        {
            maxBulletBoss = 8;
        }

        numBulletEnemyAddLevel = CacheGame.GetCurrentLevel() / 20;
        maxBulletBoss = maxBulletBoss + numBulletEnemyAddLevel; 

        totalHpStart = hp;
        numberChooseShoot = Random.Range(1, 4);

        // Started by name so updateHP can stop them by name; the string StopCoroutine only stops
        // coroutines started with the string overload.
        StartCoroutine("EnemyShootOne");
        StartCoroutine("EnemyShootOneIdle");
        StartCoroutine("EnemyShootDouble");
        StartCoroutine("AddTimeEnemyDie");
    }

    /// <summary>
    /// Each StartCoroutine call adds a new instance, so calling this while the four still run makes
    /// each fire twice as often.
    /// </summary>
    void StartShoot()
    {
        StartCoroutine("EnemyShootOne");
        StartCoroutine("EnemyShootOneIdle");
        StartCoroutine("EnemyShootDouble");
        StartCoroutine("AddTimeEnemyDie");
    }
    //func nay xét vị trí HP khi Boss bị bắn
    public void updateHP(float hpMinus)
    {
        // A boss that died this frame is destroyed at its end; later hits in that frame count for
        // nothing.
        if (hp <= 0)
        {
            return;
        }
        hp -= hpMinus;

        parentHpFilledBoss_Cache.SetActive(true);

        // Fraction of starting hp left, turned into a left shift of the window: 1200 start hp with
        // 300 left gives a 0.25 and x -0.75. The clamps keep x in [-1, 0] when overkill drives a
        // below zero or extra hp lifts it above one.
        float a = hp / totalHpStart;
        rect.x = -(1 - a);

        if (rect.x < -1)
        {
            rect.x = -1;
        }

        else if (rect.x > 0)
        {
            rect.x = 0;
        }

        tk2dClippedHpBoss.ClipRect = rect;

        // Each hit starts its own half-second timer, so an earlier hit's timer can hide the bar
        // while later hits are still landing.
        StartCoroutine("InvSpriteHP");

        if (hp <= 0)
        {
            int i = numScore - timeBossDie;
            MainScene.Instance.StartAddScore(i);
            SoundManager.SoundBossDie();

            Transform effectDie = PoolManager.Pools["Pools"].Spawn("Effect_EnemyDie2", Vector3.zero, Quaternion.identity);
            effectDie.localScale = new Vector3(effectDie.localScale.x * 2, effectDie.localScale.y * 2, 1);
            effectDie.localPosition = new Vector3(transGameObj_Cache.localPosition.x, transGameObj_Cache.localPosition.y, 10);
            effectDie.gameObject.GetComponent<EffectManager>().StartHide();

            // Drops one prefab picked uniformly from the list; the int Random.Range gives 0 to
            // Count - 1, and a null or empty list drops nothing.
            if (itemInEnemy != null && itemInEnemy.Count > 0)
            {
                Instantiate(itemInEnemy[Random.Range(0, itemInEnemy.Count)], this.gameObject.transform.localPosition, Quaternion.identity);
            }

            MainScene.Instance.enemyParentLvBoss.gameObject.SetActive(false);
            
            // The win popup is requested only if MainScene has not already marked the level
            // finished.
            if (!MainScene.Instance.isFinishLevel)
            {
                MainScene.Instance.StartShowPopupWin();
            }
            // Destroy takes effect at the end of the frame, so the StopCoroutine calls below still
            // run.
            Destroy(gameObject);
            StopCoroutine("EnemyShootOne");
            StopCoroutine("EnemyShootDouble");
            StopCoroutine("EnemyShootOneIdle");
            StopCoroutine("AddTimeEnemyDie");
        }
    }

    /// <summary>
    /// Counts timeBossDie up once per second and ends after the first tick that finds hp at or
    /// below zero.
    /// </summary>
    IEnumerator AddTimeEnemyDie()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            timeBossDie += 1;
            if (hp <= 0)
            {
                break;

            }
        }
    }

    
    IEnumerator InvSpriteHP()
    {
        yield return new WaitForSeconds(0.5f);
        parentHpFilledBoss_Cache.SetActive(false);
    }

    /// <summary>
    /// Every 0.6 s, while the boss's x lies between MainScene's left and right bounds and fewer
    /// than maxBulletBoss bullets are out, a 1-in-3 roll fires one downward boss bullet at a random
    /// slant, about one shot per 1.8 s on average.
    /// </summary>
    IEnumerator EnemyShootOne()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.6f);

            //Condition for bullet in screen , limit bullet in screen
            if (transGameObj_Cache.localPosition.x >= MainScene.Instance.posLeftX_Cache)
            {
                if (transGameObj_Cache.localPosition.x <= MainScene.Instance.posRightX_Cache && MainScene.Instance.numEnemyBulletShow < maxBulletBoss)
                {
                    int i = Random.Range(1, 4);
                    if (i == numberChooseShoot)
                    {
                        Transform bossBulletIns = PoolManager.Pools["Pools"].Spawn("bulletBoss", Vector3.zero, Quaternion.identity);
                        bossBulletIns.localPosition = new Vector3(transGameObj_Cache.localPosition.x, transGameObj_Cache.localPosition.y, 10);
                        MainScene.Instance.numEnemyBulletShow += 1;

                        Vector3 posGunOrigi = new Vector3(transGameObj_Cache.localPosition.x, transGameObj_Cache.localPosition.y, 0);
                        float gocban;
                        //random xem Boss đứng vị trí nào trên màn hình
                        if (transGameObj_Cache.localPosition.x <= -1.5)
                        {
                            gocban = Random.Range(-2f, 0f);
                        }

                        else if (transGameObj_Cache.localPosition.x < 1.5 && transGameObj_Cache.localPosition.x > -1.5)
                        {
                            gocban = Random.Range(-2f, 2f);
                        }

                        else
                        {
                            gocban = Random.Range(0f, 2f);
                        }

                        // The aim point is 5 units below and the offset sideways; only the z and w
                        // parts of the LookRotation result are copied, so the bullet turns about
                        // the z axis alone.
                        Vector3 posGun = new Vector3(transGameObj_Cache.localPosition.x - gocban, transGameObj_Cache.localPosition.y - 5, 0);
                        Quaternion rotGun = Quaternion.LookRotation(posGun - posGunOrigi, transform.TransformDirection(Vector3.forward));
                        bossBulletIns.rotation = new Quaternion(0, 0, rotGun.z, rotGun.w);
                    }
                }
            }
        }
    }

    public void StartShootIdle()
    {
        StartCoroutine("EnemyShootOneIdle");
    }

    /// <summary>
    /// Fires a boss bullet every 0.28 s while the boss is within the screen bounds, with a wider ±3
    /// slant and no cap check before firing, and ends after the fourth tick or once the shared
    /// counter exceeds maxBulletBoss.
    /// </summary>
    IEnumerator EnemyShootOneIdle()
    {
        int numBullet = 0;
        while (true)
        {
            yield return new WaitForSeconds(0.28f);

            // Counts ticks, not shots: a tick spent off screen still uses up one of the four.
            numBullet += 1;
            //Condition for bullet in screen , limit bullet in screen
            if (transGameObj_Cache.localPosition.x >= MainScene.Instance.posLeftX_Cache)
            {
                if (transGameObj_Cache.localPosition.x <= MainScene.Instance.posRightX_Cache)
                {
                    Transform bossBulletIns = PoolManager.Pools["Pools"].Spawn("bulletBoss", Vector3.zero, Quaternion.identity);
                    bossBulletIns.localPosition = new Vector3(transGameObj_Cache.localPosition.x, transGameObj_Cache.localPosition.y, 10);
                    MainScene.Instance.numEnemyBulletShow += 1;

                    Vector3 posGunOrigi = new Vector3(transGameObj_Cache.localPosition.x, transGameObj_Cache.localPosition.y, 0);
                    float gocban;
                    //random xem Boss đứng vị trí nào
                    if (transGameObj_Cache.localPosition.x <= -1.5)
                    {
                        gocban = Random.Range(-3f, 0f);
                    }

                    else if (transGameObj_Cache.localPosition.x < 1.5 && transGameObj_Cache.localPosition.x > -1.5)
                    {
                        gocban = Random.Range(-3f, 3f);
                    }

                    else
                    {
                        gocban = Random.Range(0f, 3f);
                    }

                    Vector3 posGun = new Vector3(transGameObj_Cache.localPosition.x - gocban, transGameObj_Cache.localPosition.y - 5, 0);
                    Quaternion rotGun = Quaternion.LookRotation(posGun - posGunOrigi, transform.TransformDirection(Vector3.forward));
                    bossBulletIns.rotation = new Quaternion(0, 0, rotGun.z, rotGun.w);
                }
            }

            //Boss bắn 4 viên liên tiếp
            if (numBullet >= 4 || MainScene.Instance.numEnemyBulletShow > maxBulletBoss)
            {
                // The check follows the shot, so a tick fires even when the counter is already
                // past the cap.
                break;
            }
        }
    }

    /// <summary>
    /// Every 1.18 s while on screen, rolls 1 to 4: on 1 or 3 a seven-bullet fan fires with a 1-in-9
    /// chance, otherwise a three-bullet fan with a 1-in-4 chance, each only while the counter is
    /// below maxBulletBoss.
    /// </summary>
    IEnumerator EnemyShootDouble()
    {
        while (true)
        {
            yield return new WaitForSeconds(1.18f);

            //Condition for bullet in screen , limit bullet in screen
            if (transGameObj_Cache.localPosition.x >= MainScene.Instance.posLeftX_Cache)
            {
                if (transGameObj_Cache.localPosition.x <= MainScene.Instance.posRightX_Cache)
                {
                    int numberBullet = Random.Range(1, 5);
                    if (numberBullet == 1 || numberBullet == 3)
                    {
                        int i = Random.Range(1, 10);
                        if (i == numberChooseShoot)
                        {
                            Vector3 posGunOrigi = new Vector3(transGameObj_Cache.localPosition.x, transGameObj_Cache.localPosition.y, 0);
                            // The cap is checked once before the fan, so all seven bullets spawn:
                            // at cap 10 with 9 out, the count becomes 16.
                            if (MainScene.Instance.numEnemyBulletShow < maxBulletBoss)
                            {
                                // a runs -3 to 3 and the drop is (4 - |a|) * 0.7, so the centre
                                // bullet aims 2.8 units straight down and the outer ones, aimed at
                                // (x ± 3, y - 0.7), fly nearly sideways.
                                for (int a = -3; a < 4; a++)
                                {
                                    float gocbanY;
                                    if (a <= 0)
                                    {
                                        gocbanY = (a + 4) * 0.7f;
                                    }

                                    else
                                    {
                                        gocbanY = (-a + 4) * 0.7f;
                                    }

                                    Transform bossBulletIns = PoolManager.Pools["Pools"].Spawn("bulletEnemy", Vector3.zero, Quaternion.identity);
                                    // The pool reuses instances, so scale and sprite are set on
                                    // every spawn.
                                    bossBulletIns.localScale = new Vector3(0.65f, 0.65f, 1);
                                    bossBulletIns.localPosition = new Vector3(transGameObj_Cache.localPosition.x, transGameObj_Cache.localPosition.y, 10);

                                    bossBulletIns.gameObject.GetComponent<SpriteRenderer>().sprite = s5bulletBoss;
                                    MainScene.Instance.numEnemyBulletShow += 1;

                                    Vector3 posGun = new Vector3(transGameObj_Cache.localPosition.x - a, transGameObj_Cache.localPosition.y - gocbanY, 0);
                                    Quaternion rotGun = Quaternion.LookRotation(posGun - posGunOrigi, transform.TransformDirection(Vector3.forward));
                                    bossBulletIns.transform.rotation = new Quaternion(0, 0, rotGun.z, rotGun.w);


                                }
                            }
                        }
                    }

                    else
                    {
                        int i = Random.Range(1, 5);
                        if (i == numberChooseShoot)
                        {
                            Vector3 posGunOrigi = new Vector3(transGameObj_Cache.localPosition.x, transGameObj_Cache.localPosition.y, 0);
                            if (MainScene.Instance.numEnemyBulletShow < maxBulletBoss)
                            {
                                // a runs -1 to 1 and the drop is (5 - |a|) * 0.7: 3.5 units for
                                // the centre bullet and 2.8 for the two side ones.
                                for (int a = -1; a < 2; a++)
                                {
                                    float gocbanY;
                                    if (a <= 0)
                                    {
                                        gocbanY = (a + 5) * 0.7f;
                                    }

                                    else
                                    {
                                        gocbanY = (-a + 5) * 0.7f;
                                    }

                                    Transform bossBulletIns = PoolManager.Pools["Pools"].Spawn("bulletEnemy", Vector3.zero, Quaternion.identity);
                                    bossBulletIns.localScale = new Vector3(0.69f, 0.69f, 1);
                                    bossBulletIns.localPosition = new Vector3(transGameObj_Cache.localPosition.x, transGameObj_Cache.localPosition.y, 10);

                                    bossBulletIns.gameObject.GetComponent<SpriteRenderer>().sprite = s3bulletBoss;
                                    MainScene.Instance.numEnemyBulletShow += 1;

                                    Vector3 posGun = new Vector3(transGameObj_Cache.localPosition.x - a, transGameObj_Cache.localPosition.y - gocbanY, 0);
                                    Quaternion rotGun = Quaternion.LookRotation(posGun - posGunOrigi, transform.TransformDirection(Vector3.forward));
                                    bossBulletIns.rotation = new Quaternion(0, 0, rotGun.z, rotGun.w);

                                }
                            }
                        }
                    }
                }
            }
        }
    }

}
