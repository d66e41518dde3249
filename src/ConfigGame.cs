/*
 * These methods read and write fields of the single DataStateGame that SaveLoadStateGame holds. A
 * change is visible in memory at once, but it reaches PlayerPrefs storage only through Save.
 * subCoin and subGem subtract the value as given, and the balance is not checked here.
 */
using UnityEngine;

/// <summary>
/// The game's state as the screens use it, on SaveLoadStateGame's dataStateGame.
/// </summary>
public static class ConfigGame
{
    /// <summary>
    /// The data is looked up on each use, so a replaced instance or dataStateGame is picked up.
    /// </summary>
    private static DataStateGame data => SaveLoadStateGame.Instance().dataStateGame;

    public static int getCoin()
    {
        return data.coinNo;
    }

    public static void subCoin(int value)
    {
        data.coinNo -= value;
    }

    public static int getGem()
    {
        return data.gemNo;
    }

    public static void subGem(int value)
    {
        data.gemNo -= value;
    }

    public static int getDay()
    {
        return data.day;
    }

    public static int getCurrentHeroId()
    {
        return data.heroId;
    }

    public static DataCurrentGunUtils getCurrentGunIdSelect()
    {
        return getCurrentGunWithId(data.currentGunId);
    }

    public static DataCurrentGunUtils getCurrentGunWithId(int id)
    {
        // A new object is built on each call from the saved level. For example, gun 3 at level 2
        // gets damage 60 + 2 × 8 = 76.
        return new DataCurrentGunUtils(id, data.getLevelGun(id));
    }

    public static int getCurrentGunIdOptionFirst()
    {
        return data.gunIdOptionFirst;
    }

    public static int getCurrentGunIdOptionSecond()
    {
        return data.gunIdOptionSecond;
    }

    public static void setCurrentGunId(int id)
    {
        data.currentGunId = id;
    }

    public static void setCurrentGunIdOptionFirst(int id)
    {
        data.gunIdOptionFirst = id;
    }

    public static void setCurrentGunIdOptionTwo(int id)
    {
        data.gunIdOptionSecond = id;
    }

    /// <summary>
    /// Writes the game into PlayerPrefs and makes every key lasting, the tutorial flag too.
    /// </summary>
    public static void Save()
    {
        SaveLoadStateGame.Instance().save();
        // The order matters: save only puts the JSON into a PlayerPrefs key, and PlayerPrefs.Save
        // then writes every key, so it must come second.
        PlayerPrefs.Save();
    }
}
