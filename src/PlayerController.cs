/*
 * Runs the player ship. It fires pooled bullets every 0.22 s, takes damage from trigger contacts,
 * and collects items. Awake caches the local offsets of the muzzle transforms, so each shot only
 * adds numbers to the ship position. The fire loop reads bullet type and count from CacheGame on
 * every tick, so a pickup changes the next volley. All damage goes through UpdateHpPlayer, which
 * redraws the HP bar and label; on death it writes base upgrades and one fewer life to CacheGame,
 * destroys the ship, and hands control to ReloadPlayer or the lose popup. While the shield flag is
 * set, every damage branch is skipped.
 */
using UnityEngine;
using System.Collections;

public class PlayerController : MonoBehaviour {
	public int indexPlayer;
	/// <summary>
	/// Current hit points; the value present at Start becomes totalHp, the 100% mark for the bar
	/// and label.
	/// </summary>
	public float hp;
	
	private float totalHp;

	public GameObject shieldStart; 

	public Transform posAddBullet1;
	public Transform posAddBullet21;
	public Transform posAddBullet22;
	public Transform posAddBullet31;
	public Transform posAddBullet33;
	
	public string nameBulletDefault1;
	public string nameBulletDefault3;
	
	private string nameOneBullet;
	private string nameThreeBullet;

	/// <summary>
	/// Starts true, so the ship takes no damage from spawn until RemoveShieldWhenStart clears it
	/// after 3 s.
	/// </summary>
	private bool isShowShield = true;	
	
	/// <summary>
	/// Clip rect of the HP bar; width and height stay 1 and only x is moved, kept between -1 and 0.
	/// </summary>
	private Rect rect;
	
	/// <summary>
	/// Shot positions are these cached parent-space offsets added to the ship's local position.
	/// </summary>
	private Transform playerTrans_Cache;
	private float posAdd1X_Cache;
	private float posAdd21X_Cache;
	private float posAdd22X_Cache;
	private float posAdd31X_Cache;
	private float posAdd33X_Cache;
	
	private float posAdd1Y_Cache;
	private float posAdd21Y_Cache;
	private float posAdd22Y_Cache;
	private float posAdd31Y_Cache;
	private float posAdd33Y_Cache;
	
	
	/// <summary>
	/// The offsets are read once here, and every shot reuses these numbers instead of the muzzle
	/// transforms.
	/// </summary>
	void Awake(){
		posAdd1X_Cache=posAddBullet1.transform.localPosition.x;
		posAdd21X_Cache=posAddBullet21.transform.localPosition.x;
		posAdd22X_Cache=posAddBullet22.transform.localPosition.x;
		posAdd31X_Cache=posAddBullet31.transform.localPosition.x;
		posAdd33X_Cache=posAddBullet33.transform.localPosition.x;

		posAdd1Y_Cache=posAddBullet1.transform.localPosition.y;
		posAdd21Y_Cache=posAddBullet21.transform.localPosition.y;
		posAdd22Y_Cache=posAddBullet22.transform.localPosition.y;
		posAdd31Y_Cache=posAddBullet31.transform.localPosition.y;
		posAdd33Y_Cache=posAddBullet33.transform.localPosition.y;
		
		playerTrans_Cache=gameObject.transform;
	}
	
	void Start() {
		// Its x is recomputed on the first hit before the rect is ever applied to the bar.
		rect=new Rect(1,0,1,1);	
		TCore.SoundManager.SoundPlayerShow();
		totalHp=hp;
		StartCoroutine("AddBullet");
		StartCoroutine("RemoveShieldWhenStart");
	}
	
	/// <summary>
	/// Runs for the ship's life and waits before firing, so the first volley leaves 0.22 s after
	/// Start. ChangeTypeBullet must run first so nameOneBullet is set before Spawn uses it.
	/// </summary>
	IEnumerator AddBullet(){
		while(true){
			yield return new WaitForSeconds(0.22f);
			ChangeTypeBullet();
			ChangeNumberBullet();
		}
	}
	
	void OnTriggerEnter2D (Collider2D collider) {
		// A hit that lands while shielded leaves the enemy bullet active.
		if(collider.tag=="bulletEnemy" && !MainScene.Instance.isFinishLevel){
			BulletEnemy bulletEnemy =collider.GetComponent<BulletEnemy>();
			
			if(!isShowShield){
				TCore.SoundManager.SoundPlayer_Enemy();
				UpdateHpPlayer(bulletEnemy.power);
				if(hp>0){
					// The hit effect is shown only if the ship survives; the death path spawns its
					// own effect.
					Transform hpPlayer_Clone = PathologicalGames.PoolManager.Pools["Pools"].Spawn("Effect_TrigerPlayer-Bullet", Vector3.zero,Quaternion.identity);
					hpPlayer_Clone.localPosition=new Vector3(bulletEnemy.trans_cache.localPosition.x,bulletEnemy.trans_cache.localPosition.y,10);
					hpPlayer_Clone.gameObject.GetComponent<EffectManager>().StartHide();
				}
				
				MainScene.Instance.numEnemyBulletShow-=1;
				
				// The bullet is deactivated and its hpBullet restored to hpStart.
				bulletEnemy.gameObject.SetActive(false);
				bulletEnemy.hpBullet=bulletEnemy.hpStart;
			}
		}
		if(collider.tag=="enemy" && !MainScene.Instance.isFinishLevel){
			EnemyController enemyController= collider.GetComponent<EnemyController>();
			
			if(!isShowShield){
				TCore.SoundManager.SoundPlayer_Enemy();
				UpdateHpPlayer(enemyController.power);
				// updateHP receives the enemy's hp truncated to int plus 3, so hp 10.7 gives 13.
				enemyController.updateHP((int)enemyController.hp+3);
			}
		}
		
		// Boss contact has no isFinishLevel check and always costs a flat 100.
		if(collider.tag=="boss" && !isShowShield){
			TCore.SoundManager.SoundPlayer_Enemy();
			UpdateHpPlayer(100);
		}
		
		
		// Items are collected even while shielded and after the level ends.
		if(collider.tag=="itemEnemy"){
			TCore.SoundManager.SoundPlayer_Item();
			ItemInEnemyManager itemInEnemyManager= collider.GetComponent<ItemInEnemyManager>();
			itemInEnemyManager.SetItemToPlayer();
			Transform go = PathologicalGames.PoolManager.Pools["Pools"].Spawn("Effect_TrigerItem", Vector3.zero,Quaternion.identity);
			go.localPosition=new Vector3(playerTrans_Cache.localPosition.x,playerTrans_Cache.localPosition.y,10);
			go.gameObject.GetComponent<EffectManager>().StartHide();
			
			// ChangeShield acts only if the item just set the shield value in CacheGame to 1.
			ChangeShield();
		}
	}
	
	public void UpdateHpPlayer(float minusHp){
		// A ship that died this frame is destroyed at its end; later hits in that frame count for
		// nothing.
		if(hp<=0)
			return;
		hp-=minusHp;
		// Example: hp 60 of 100 gives scaleX 0.6 and x -0.4. Overkill pushes x below -1 and
		// healing above totalHp pushes it above 0; both are clamped.
		float scaleX=hp/totalHp;
		rect.x=-(1-scaleX);
		if(rect.x<-1)
			rect.x=-1;
		else if(rect.x>0)
			rect.x=0;
		MainScene.Instance.tk2dClippedHpPlayer.ClipRect=rect;
		
		// The percentage is cut to a whole number: hp 49.6 of 100 shows 49%, hp 50 of 150 shows
		// 33%.
		MainScene.Instance.lHpPlayer.text=((int)(hp*100/totalHp))+"%";
		
		if(hp<=0){
			Transform go = PathologicalGames.PoolManager.Pools["Pools"].Spawn("Effect_PlayerDie", Vector3.zero,Quaternion.identity);
			go.localPosition=new Vector3(playerTrans_Cache.localPosition.x,playerTrans_Cache.localPosition.y,10);
			go.gameObject.GetComponent<EffectManager>().StartHide();
			MainScene.Instance.lHpPlayer.text="0%";
			// Death resets the upgrades to 1 bullet, type 1 and shield 2, and takes one life.
			CacheGame.SetNumberBulletShoot(1);
			CacheGame.SetTypeBullet(1);
			CacheGame.SetShield(2);
			CacheGame.SetNumberLifePlayer(CacheGame.GetNumberLifePlayer()-1);
			MainScene.Instance.lnumLifePlayer.text=""+CacheGame.GetNumberLifePlayer();
			
			TCore.SoundManager.SoundPlayerDie();
			MainScene.Instance.reloadPlayer.playerDied=true;
			// Destroy takes effect at the end of the frame, so the lose-or-reload choice below
			// still runs.
			Destroy(gameObject);
			if(CacheGame.GetNumberLifePlayer()<=0 && !MainScene.Instance.isFinishLevel){
				MainScene.Instance.StartShowPopupLose();
			}else{
				MainScene.Instance.reloadPlayer.StartRealoadPlayer();
			}
		}
	}
	
	/// <summary>
	/// Maps bullet types 2 to 10 to pool prefab names; any other value, including 1, uses the
	/// inspector defaults.
	/// </summary>
	public void ChangeTypeBullet(){
		if(CacheGame.GetTypeBullet()==2){
			nameOneBullet="bullet2_violet1"; 
			nameThreeBullet="bullet2_violet3";
		}else if(CacheGame.GetTypeBullet()==3){
			nameOneBullet="bullet3_gold1";
			nameThreeBullet="bullet3_gold3";
		}else if(CacheGame.GetTypeBullet()==4){
			nameOneBullet="bullet4_cam1";
			nameThreeBullet="bullet4_cam3";
		}else if(CacheGame.GetTypeBullet()==5){
			nameOneBullet="bullet5_green1";
			nameThreeBullet="bullet5_green3";
		}else if(CacheGame.GetTypeBullet()==6){
			nameOneBullet="bullet6_yellow1";
			nameThreeBullet="bullet6_yellow3";
		}else if(CacheGame.GetTypeBullet()==7){
			nameOneBullet="bullet7_pink1";
			nameThreeBullet="bullet7_pink3";
		}
		else if(CacheGame.GetTypeBullet()==8){
			nameOneBullet="bullet8_light1";
			nameThreeBullet="bullet8_light3";
		}else if(CacheGame.GetTypeBullet()==9){
			nameOneBullet="bullet9_phoenix1";
			nameThreeBullet="bullet9_phoenix3";
		}else if(CacheGame.GetTypeBullet()==10){
			nameOneBullet="bullet10_moon1";
			nameThreeBullet="bullet10_moon3";
		}
		else{
			nameOneBullet=""+nameBulletDefault1;
			nameThreeBullet=""+nameBulletDefault3;
		}
	}
	
	/// <summary>
	/// Count 2 fires a side pair, count 3 a center shot plus a delayed side pair, and anything else
	/// one center shot. numBulletPlayerUse grows by the count and later lowers the win bonus.
	/// </summary>
	public void ChangeNumberBullet(){
		if(CacheGame.GetNumberBulletShoot()==2){
			MainScene.Instance.numBulletPlayerUse+=2;
			Transform go2 = PathologicalGames.PoolManager.Pools["Pools"].Spawn(nameOneBullet, Vector3.zero,Quaternion.identity);
			go2.localPosition=new Vector3(playerTrans_Cache.localPosition.x+posAdd21X_Cache,playerTrans_Cache.localPosition.y+posAdd21Y_Cache,10);
			// Each shot of the pair is scaled to 80% of the power the spawned bullet has.
			go2.GetComponent<Bullet>().power*=0.8f;
			
			Transform go3 = PathologicalGames.PoolManager.Pools["Pools"].Spawn(nameOneBullet, Vector3.zero,Quaternion.identity);
			go3.localPosition=new Vector3(playerTrans_Cache.localPosition.x+posAdd22X_Cache,playerTrans_Cache.localPosition.y+posAdd22Y_Cache,10);
			go3.GetComponent<Bullet>().power*=0.8f;
		}else if(CacheGame.GetNumberBulletShoot()==3){
			MainScene.Instance.numBulletPlayerUse+=3;
			Transform go1 = PathologicalGames.PoolManager.Pools["Pools"].Spawn(nameOneBullet, Vector3.zero,Quaternion.identity);
			go1.localPosition=new Vector3(playerTrans_Cache.localPosition.x+posAdd1X_Cache,playerTrans_Cache.localPosition.y+posAdd1Y_Cache,10);
			
			// 0.28 s is longer than the 0.22 s cycle, so a volley's side pair appears after the
			// next volley's center shot. Name and position are read when the pair fires.
			StartCoroutine("DelayBullet3");
		}else{
			MainScene.Instance.numBulletPlayerUse+=1;
			Transform go1 = PathologicalGames.PoolManager.Pools["Pools"].Spawn(nameOneBullet, Vector3.zero,Quaternion.identity);
			go1.localPosition=new Vector3(playerTrans_Cache.localPosition.x+posAdd1X_Cache,playerTrans_Cache.localPosition.y+posAdd1Y_Cache,10);
		}
	}
	
	IEnumerator DelayBullet3(){
		yield return new WaitForSeconds(0.28f);
		Transform go31 = PathologicalGames.PoolManager.Pools["Pools"].Spawn(nameThreeBullet, Vector3.zero,Quaternion.identity);
		go31.localPosition=new Vector3(playerTrans_Cache.localPosition.x+posAdd31X_Cache,playerTrans_Cache.localPosition.y+posAdd31Y_Cache,10);
		
		Transform go33 = PathologicalGames.PoolManager.Pools["Pools"].Spawn(nameThreeBullet, Vector3.zero,Quaternion.identity);
		go33.localPosition=new Vector3(playerTrans_Cache.localPosition.x+posAdd33X_Cache,playerTrans_Cache.localPosition.y+posAdd33Y_Cache,10);
	}
	
	
	public void ChangeShield(){
		if(CacheGame.GetShield()==1){
			StartCoroutine("ReMoveShieldItem");
			
			isShowShield=true;
			shieldStart.SetActive(true);
		}
	}
	
	/// <summary>
	/// After 6.8 s the shield drops and CacheGame gets 2, the same value written on death and
	/// reset.
	/// </summary>
	IEnumerator ReMoveShieldItem(){
		yield return new WaitForSeconds(6.8f);
		isShowShield=false;
		shieldStart.SetActive(false);
		CacheGame.SetShield(2);
	}
	
	/// <summary>
	/// Unlike the item shield, the spawn shield leaves the stored shield value untouched.
	/// </summary>
	IEnumerator RemoveShieldWhenStart(){
		yield return new WaitForSeconds(3);
		
		isShowShield=false;
		shieldStart.SetActive(false);
	}
}
