/*
 * One gun entry in the shop list, keyed by its id. When the gun is not owned it shows the price,
 * the currency icon and a lock; when owned it shows the upgrade level bar. chamthan marks
 * membership in either loadout slot. A click forwards to ControlGunShop.changeGun, which calls
 * setActiveGun and setDeActiveGun to move the highlight.
 */
using UnityEngine;

public class ItemGun : MonoBehaviour
{
    /// <summary>
    /// Must equal this entry's position in ControlGunShop.listItem plus 1, and keys both the config
    /// and the saved data.
    /// </summary>
    public int id;

    public ControlGunShop controlGunShop;

    public tk2dSprite bgItemGun;

    public int price;

    public ModelConfigGun model;

    public tk2dClippedSprite upgradeGunLevelDisplay;

    public int levelGun;

    public tk2dSprite imageGun;

    public int costUpgrade;

    public tk2dTextMesh priceBuy;

    public tk2dSprite iconBuy;

    public tk2dSprite gunLock;

    public GameObject chamthan;

    public Rect rectUpgrade1 = new Rect(0f, 0f, 0.33f, 1f);

    public Rect rectUpgrade2 = new Rect(0f, 0f, 0.66f, 1f);

    public Rect rectUpgrade3 = new Rect(0f, 0f, 1f, 1f);

    private Rect tmpRect = new Rect(0f, 0f, 1f, 1f);

    private void Start()
    {
        // model is also reloaded in checkUpgradeBar and setActiveGun, so it is set even when those
        // run before Start.
        model = ControlConfigGun.getDataGun(id);
        checkUpgradeBar();
    }

    public void checkIconSelect()
    {
        // The marker shows whenever this id is in either loadout slot.
        if (id == ConfigGame.getCurrentGunIdOptionFirst() || id == ConfigGame.getCurrentGunIdOptionSecond())
        {
            chamthan.SetActive(value: true);
        }
        else
        {
            chamthan.SetActive(value: false);
        }
    }

    public int getImageGunId()
    {
        return imageGun.spriteId;
    }

    private void Update()
    {
    }

    public void checkUpgradeBar()
    {
        model = ControlConfigGun.getDataGun(id);
        // Owned: the level bar clips as in the shop panel (level 0 hides it) and the price and
        // lock hide.
        if (SaveLoadStateGame.Instance().dataStateGame.isGunIsBought(id))
        {
            int levelGun = SaveLoadStateGame.Instance().dataStateGame.getLevelGun(id);
            upgradeGunLevelDisplay.gameObject.SetActive(value: true);
            if (levelGun < 3)
            {
                if (levelGun == 0)
                {
                    upgradeGunLevelDisplay.gameObject.SetActive(value: false);
                }
                else if (levelGun == 1)
                {
                    upgradeGunLevelDisplay.ClipRect = rectUpgrade1;
                }
                else if (levelGun == 2)
                {
                    upgradeGunLevelDisplay.ClipRect = rectUpgrade2;
                }
            }
            else if (levelGun == 3)
            {
                upgradeGunLevelDisplay.ClipRect = rectUpgrade3;
            }
            priceBuy.gameObject.SetActive(value: false);
            iconBuy.gameObject.SetActive(value: false);
            gunLock.gameObject.SetActive(value: false);
            return;
        }
        // Not owned: the price shows in gems for gem-only guns and in coin otherwise, with the
        // matching icon and the lock.
        priceBuy.gameObject.SetActive(value: true);
        iconBuy.gameObject.SetActive(value: true);
        upgradeGunLevelDisplay.gameObject.SetActive(value: false);
        if (model.IsOnlyBuyGem)
        {
            priceBuy.text = string.Empty + model.getCostGem();
            iconBuy.SetSprite("diamond");
        }
        else
        {
            priceBuy.text = string.Empty + model.getCostCoin();
            iconBuy.SetSprite("coin");
        }
        gunLock.gameObject.SetActive(value: true);
    }

    public void click()
    {
        SoundManager.Instance.soundBtnClick();
        controlGunShop.changeGun(this, afterBuy: false, reLoadPresentIndex: true);
    }

    public void setActiveGun()
    {
        model = ControlConfigGun.getDataGun(id);
        controlGunShop.nameGun.text = model.getName();
        bgItemGun.color = Color.white;
        // Swaps the weapon on the shop's hero body, so currentHeroBody must already exist.
        controlGunShop.currentHeroBody.changeSung(id);
        checkUpgradeBar();
    }

    public void setDeActiveGun()
    {
        bgItemGun.color = Color.gray;
        checkUpgradeBar();
    }
}
