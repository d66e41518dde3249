using System;

/// <summary>
/// The saved game. The per-gun arrays hold the six guns at index id - 1. Loadout slot 2
/// (gunIdOptionSecond) is 0 while empty. A new game owns gun 1, which is in slot 1 and current.
/// </summary>
[Serializable]
public class DataStateGame
{
    public int coinNo = 1000;

    public int gemNo = 50;

    public int day = 1;

    public int heroId = 1;

    public int currentGunId = 1;

    public int gunIdOptionFirst = 1;

    public int gunIdOptionSecond;

    public bool[] gunBought = new bool[6] { true, false, false, false, false, false };

    public int[] levelGun = new int[6];

    public int[] bulletContain = new int[6];

    public bool[] unlockEarly = new bool[6];

    public bool isGunIsBought(int id)
    {
        return gunBought[id - 1];
    }

    public void buyGun(int id)
    {
        gunBought[id - 1] = true;
    }

    public int getLevelGun(int id)
    {
        return levelGun[id - 1];
    }

    public void upgradeGun(int id)
    {
        levelGun[id - 1]++;
    }

    public int getNumberBulletAvaiavleOfGun(int id)
    {
        return bulletContain[id - 1];
    }
}
