/*
 * Waits timeDelay seconds, then every 17 seconds advances the UISprite's name through beak_1,
 * beak_2, beak_3, beak_4 and back to beak_2, so beak_1 is shown only at the start.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;
using TCore;

public class ChangeSpriteBreak : MonoBehaviour {

	public float timeDelay;
	public UISprite spriteCache;
	
	void Awake () {
		spriteCache = gameObject.GetComponent<UISprite>();
	}

	void Start () 
	{
		StartCoroutine ("ChangeTimeDelay");
	}

	IEnumerator ChangeTimeDelay(){
		yield return new WaitForSeconds (timeDelay);
		StartCoroutine ("ChangeBeak");
    }

    IEnumerator ChangeBeak()
    {
        while (true)
        {
            yield return new WaitForSeconds(17);
            
            // A name outside these four is never changed, and the loop keeps ticking.
            if (spriteCache.spriteName == "beak_1")
            {
                spriteCache.spriteName = "beak_2";
            }

            else if (spriteCache.spriteName == "beak_2")
            {
                spriteCache.spriteName = "beak_3";
            }

            else if (spriteCache.spriteName == "beak_3")
            {
                spriteCache.spriteName = "beak_4";
            }

            else if (spriteCache.spriteName == "beak_4")
            {
                spriteCache.spriteName = "beak_2";
            }
            
        }
    }
}
