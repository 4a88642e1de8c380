/*
 * A power-up that falls down the screen at speedItem units per second and plays a sound when it
 * appears. When SetItemToPlayer is called, it stores its effect in CacheGame and hides itself.
 * Reaching the object tagged "posBottom" hides it too.
 */
using UnityEngine;
using DG.Tweening;
using TCore;

public enum TypeItem
{
	bullet1,
	bullet2,
	bullet3,
	bullet4,
	bullet5,
	
	bullet6,
	bullet7,
	bullet8,
	bullet9,
	bullet10,
	
	twoBullet,
	threeBullet,
	shield,
}

public class ItemInEnemyManager : MonoBehaviour 
{
	public string item_name;
	public float speedItem;
	
	public TypeItem typeItem;
	
	/// <summary>
	/// Cached in Awake so that Update reuses the transform every frame.
	/// </summary>
	Transform tran_Cache;
	void Awake () 
	{
		tran_Cache = transform;
	}
	
	void Start() 
	{
		SoundManager.SoundItemShow();
	}
	
	void Update() 
	{
		tran_Cache.Translate(Vector3.down * speedItem * Time.deltaTime);
	}
	
	public void SetItemToPlayer()
	{
		// bullet1 sets bullet type 2, and bullet3 to bullet10 set the type equal to their own
		// number; twoBullet and threeBullet set the shot count, and shield sets the shield to 1.
		if(typeItem == TypeItem.bullet1)
		{
			CacheGame.SetTypeBullet(2);
		}
		else if(typeItem == TypeItem.bullet3)
		{
			CacheGame.SetTypeBullet(3);
		}
		else if(typeItem == TypeItem.bullet4)
		{
			CacheGame.SetTypeBullet(4);
		}
		else if(typeItem == TypeItem.bullet5)
		{
			CacheGame.SetTypeBullet(5);
		}
		else if(typeItem == TypeItem.bullet6)
		{
			CacheGame.SetTypeBullet(6);
		}
		else if(typeItem == TypeItem.bullet7)
		{
			CacheGame.SetTypeBullet(7);
		}
		else if(typeItem == TypeItem.bullet8)
		{
			CacheGame.SetTypeBullet(8);
		}
		else if(typeItem == TypeItem.bullet9)
		{
			CacheGame.SetTypeBullet(9);
		}
		else if(typeItem == TypeItem.bullet10)
		{
			CacheGame.SetTypeBullet(10);
		}
		else if(typeItem == TypeItem.twoBullet)
		{
			CacheGame.SetNumberBulletShoot(2);
		}
		else if(typeItem == TypeItem.threeBullet)
		{
			CacheGame.SetNumberBulletShoot(3);
		}
		else if(typeItem == TypeItem.shield)
		{
			CacheGame.SetShield(1);
		}
		
		gameObject.SetActive(false);
	}
	
	void OnTriggerEnter2D(Collider2D collider) 
    {
        if (collider.tag == "posBottom") 
        {
           gameObject.SetActive(false);
        }
    }
}
