/*
 * Drives one level button: SetLevel writes the number and, for levels above the saved max level,
 * disables the collider, hides the label and picks locked art. Clicking stores the level, resets
 * lives to 3 and loads the Main scene.
 */
using UnityEngine;

public class LevelItemObj : MonoBehaviour {
    public int numLevel;
    public UILabel lNumLevel;
        
    void Start()
    {
        SetLevel(numLevel);
    }

    public void SetLevel(int num)
    {
        numLevel = num; 
        lNumLevel.text = "" + num;
        if (num > CacheGame.GetMaxLevel())
        {
            gameObject.GetComponent<BoxCollider>().enabled = false;
            lNumLevel.gameObject.SetActive(false);

            // Every 20th level gets the boss lock art; others choose by the parent's sprite name.
            if (num % 20 != 0)
            {
                if (gameObject.transform.parent.gameObject.GetComponent<UISprite>().spriteName == "bg_lv_space")
                {
                    gameObject.transform.GetChild(0).GetComponent<UISprite>().spriteName = "bg_lv_space_disable";
                }

                else
                {
                    gameObject.transform.GetChild(0).GetComponent<UISprite>().spriteName = "bg_lv_space_lock";
                }
            }

            else
            {
                gameObject.transform.GetChild(0).GetComponent<UISprite>().spriteName = "bg_lv_boss_disable";
            }
        }

        else
        {
            if(gameObject.transform.parent.gameObject.GetComponent<UISprite>().spriteName == "bg_lv_space")
            {
                gameObject.transform.GetChild(0).gameObject.GetComponent<UISprite>().spriteName = "bg_lv_space";
            }
        }

    }
    
    /// <summary>
    /// NGUI sends OnClick through the BoxCollider, so disabling it in SetLevel is what makes locked
    /// levels unclickable.
    /// </summary>
    void OnClick()
    {
        TCore.SoundManager.PlayClickButton();
        CacheGame.SetCurrentLevel(numLevel);
        CacheGame.SetNumberLifePlayer(3);
        Application.LoadLevel("Main");
    }
   
}
