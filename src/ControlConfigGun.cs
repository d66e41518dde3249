/// <summary>
/// The game's gun table. Gun ids run 1 to 6 and index it as id - 1. Gun 1, the starter gun, is
/// owned in a new game and has unlimited ammo.
/// </summary>
public static class ControlConfigGun
{
    /// <summary>
    /// Index i holds gun id i + 1, so the Pistol is gun 1 and the Rocket is gun 6. Fields left out
    /// default to 0. The Pistol therefore has costCoin 0 and no ammo pack, and the two gem-only
    /// guns have no coin price or coin upgrade prices; they use dateUnlockCash and the
    /// priceGUpgradeLevel fields instead. As an example, the Shotgun at level 1 has damage 68,
    /// speed 22 and weight 38.
    /// </summary>
    private static readonly ModelConfigGun[] guns = new ModelConfigGun[]
    {
        new ModelConfigGun { name = "Pistol", costGem = 20, dateUnlockCoin = 1,
            priceUpgradeFirstTime = 100, priceUpgradeSecondTime = 200, priceUpgradeThirdTime = 400,
            damage = 20f, speed = 30f, weight = 10f, damageIncreasePerLevel = 5f, SpeedShootingIncreasePerlevel = 5f, WeightIncreasePerleve = 2f },
        new ModelConfigGun { name = "Uzi", costCoin = 500, costGem = 50, dateUnlockCoin = 1, pricePackBullet = 50, numberBulletPerPackage = 30,
            priceUpgradeFirstTime = 150, priceUpgradeSecondTime = 300, priceUpgradeThirdTime = 600,
            damage = 15f, speed = 60f, weight = 15f, damageIncreasePerLevel = 3f, SpeedShootingIncreasePerlevel = 5f, WeightIncreasePerleve = 1f },
        new ModelConfigGun { name = "Shotgun", costCoin = 1200, costGem = 125, dateUnlockCoin = 3, pricePackBullet = 80, numberBulletPerPackage = 12,
            priceUpgradeFirstTime = 300, priceUpgradeSecondTime = 600, priceUpgradeThirdTime = 1200,
            damage = 60f, speed = 20f, weight = 35f, damageIncreasePerLevel = 8f, SpeedShootingIncreasePerlevel = 2f, WeightIncreasePerleve = 3f },
        new ModelConfigGun { name = "Rifle", costCoin = 2500, costGem = 250, dateUnlockCoin = 6, pricePackBullet = 120, numberBulletPerPackage = 30,
            priceUpgradeFirstTime = 500, priceUpgradeSecondTime = 1000, priceUpgradeThirdTime = 2000,
            damage = 45f, speed = 45f, weight = 30f, damageIncreasePerLevel = 6f, SpeedShootingIncreasePerlevel = 4f, WeightIncreasePerleve = 2f },
        new ModelConfigGun { name = "Laser", IsOnlyBuyGem = true, costGem = 40, dateUnlockCash = 1, pricePackBullet = 100, numberBulletPerPackage = 40,
            priceGUpgradeLevel1 = 10, priceGUpgradeLevel2 = 20, priceGUpgradeLevel3 = 40,
            damage = 50f, speed = 50f, weight = 20f, damageIncreasePerLevel = 6f, SpeedShootingIncreasePerlevel = 5f, WeightIncreasePerleve = 2f },
        new ModelConfigGun { name = "Rocket", IsOnlyBuyGem = true, costGem = 95, dateUnlockCash = 4, pricePackBullet = 150, numberBulletPerPackage = 5,
            priceGUpgradeLevel1 = 15, priceGUpgradeLevel2 = 30, priceGUpgradeLevel3 = 60,
            damage = 88f, speed = 10f, weight = 60f, damageIncreasePerLevel = 4f, SpeedShootingIncreasePerlevel = 2f, WeightIncreasePerleve = 5f },
    };

    public static ModelConfigGun getDataGun(int id)
    {
        // Ids are not range-checked: 0 or 7 throws IndexOutOfRangeException. The same model object
        // is returned on every call, so a caller that changes a field changes the table for
        // everyone.
        return guns[id - 1];
    }
}
