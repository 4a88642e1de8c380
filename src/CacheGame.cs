/*
 * Static helpers that keep game progress and settings as PlayerPrefs integers under fixed keys, so
 * values persist between sessions and are read from any scene without an instance. Every getter
 * returns 0 for a key that was never set.
 */
using UnityEngine;

//Chi co static moi goi dc tu ben ngoai
//Dùng để set số tiền
public class CacheGame : MonoBehaviour
{
    public static void SetCoin(int coin)
    {
        PlayerPrefs.SetInt("TotalCoin", coin);
    }

    public static int GetCoin()
    {
        return PlayerPrefs.GetInt("TotalCoin");
    }

    //Level, score
    public static void SetHighScore(int level, int score)
    {
        // One key per level: level 7 is stored under HighScore7.
        PlayerPrefs.SetInt("HighScore" + level, score);
    }

    public static int GetHighScore(int level)
    {
        return PlayerPrefs.GetInt("HighScore" + level);
    }

    public static void SetCurrentLevel(int curLevel)
    {
        PlayerPrefs.SetInt("CurentLevelPlay", curLevel);
    }

    /// <summary>
    /// Read by BossController to size its bullet cap; returns 0 until LevelItemObj first stores a
    /// chosen level.
    /// </summary>
    public static int GetCurrentLevel()
    {
        return PlayerPrefs.GetInt("CurentLevelPlay");
    }

    /// <summary>
    /// LevelItemObj locks every level above this value; HomeScene seeds it with 1 when the key is
    /// missing.
    /// </summary>
    public static void SetMaxLevel(int max)
    {
        PlayerPrefs.SetInt("MaxLevel", max);
    }

    public static int GetMaxLevel()
    {
        return PlayerPrefs.GetInt("MaxLevel");
    }

    public static void SetToSelectScene(int scene)
    {
        PlayerPrefs.SetInt("ToSelectScene_From", scene);
    }

    public static int GetToSelectScene()
    {
        return PlayerPrefs.GetInt("ToSelectScene_From");
    }

    public static void SetUsedInapp(int inapp)
    {
        PlayerPrefs.SetInt("UsedInapp", inapp);
    }

    public static int GetUsedInapp()
    {
        return PlayerPrefs.GetInt("UsedInapp");
    }

    public static void SetNumberBulletShoot(int number)
    {
        PlayerPrefs.SetInt("NumberBulletShoot", number);
    }

    public static int GetNumberBulletShoot()
    {
        return PlayerPrefs.GetInt("NumberBulletShoot");
    }

    /// <summary>
    /// LevelItemObj resets this to 3 whenever a level is chosen.
    /// </summary>
    public static void SetNumberLifePlayer(int number)
    {
        PlayerPrefs.SetInt("SoMangCuaNguoiChoi", number);
    }

    public static int GetNumberLifePlayer()
    {
        return PlayerPrefs.GetInt("SoMangCuaNguoiChoi");
    }

    public static void SetTypeBullet(int type)
    {
        PlayerPrefs.SetInt("TypeBulletShoot", type);
    }

    public static int GetTypeBullet()
    {
        return PlayerPrefs.GetInt("TypeBulletShoot");
    }

    public static void SetShield(int type)
    {
        PlayerPrefs.SetInt("Shield_Player", type);
    }

    public static int GetShield()
    {
        return PlayerPrefs.GetInt("Shield_Player");
    }

}
