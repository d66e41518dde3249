/// <summary>
/// One gun's configuration. A coin gun is bought and upgraded for coins from its coin unlock day; a
/// gem-only gun (IsOnlyBuyGem) for gems from its cash unlock day. Every gun has a gem price, of
/// which an early unlock costs a tenth. Ammo packs are sold for coins.
/// </summary>
public class ModelConfigGun
{
    public string name;

    public bool IsOnlyBuyGem;

    public int costCoin;

    public int costGem;

    public int dateUnlockCoin;

    public int dateUnlockCash;

    public int pricePackBullet;

    public int numberBulletPerPackage;

    public int priceUpgradeFirstTime;

    public int priceUpgradeSecondTime;

    public int priceUpgradeThirdTime;

    public int priceGUpgradeLevel1;

    public int priceGUpgradeLevel2;

    public int priceGUpgradeLevel3;

    public float damage;

    public float speed;

    public float weight;

    public float damageIncreasePerLevel;

    public float SpeedShootingIncreasePerlevel;

    public float WeightIncreasePerleve;

    public string getName()
    {
        return name;
    }

    public int getCostCoin()
    {
        return costCoin;
    }

    public int getCostGem()
    {
        return costGem;
    }

    public int getDateUnlockCoin()
    {
        return dateUnlockCoin;
    }

    public int getDateUnlockCash()
    {
        return dateUnlockCash;
    }

    public int getPricePackBullet()
    {
        return pricePackBullet;
    }

    public int getNumberBulletPerPackage()
    {
        return numberBulletPerPackage;
    }

    public int getPriceUpgradeFirstTime()
    {
        return priceUpgradeFirstTime;
    }

    public int getPriceUpgradeSecondTime()
    {
        return priceUpgradeSecondTime;
    }

    public int getPriceUpgradeThirdTime()
    {
        return priceUpgradeThirdTime;
    }

    public float getDamageIncreasePerLevel()
    {
        return damageIncreasePerLevel;
    }
}
