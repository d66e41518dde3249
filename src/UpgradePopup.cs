/*
 * Shows the cost and before-and-after stat bars for a gun's next upgrade level. On confirm it
 * charges gems or coin, raises the saved level and has the item and the shop redraw. During the
 * first-visit tutorial, setup spawns a pointer, and a successful upgrade marks the tutorial done
 * and removes the shop's overlay.
 */
using System;
using UnityEngine;

public class UpgradePopup : MonoBehaviour
{
    public tk2dSprite imageSung;

    public tk2dTextMesh cost;

    public tk2dTextMesh nameSung;

    public tk2dClippedSprite damageOld;

    public tk2dClippedSprite damageNew;

    public tk2dClippedSprite fRateOld;

    public tk2dClippedSprite fRateNew;

    public tk2dClippedSprite weightOld;

    public tk2dClippedSprite weightNew;

    public ItemGun itemGun;

    public int levelGun;

    public int price;

    public tk2dSprite iconCost;

    public Transform upgradeBtn;

    private Vector3 tmpPosO;

    private Vector3 tmpPosN;

    public ControlGunShop controlGunShop;

    private Rect rect = new Rect(0f, 0f, 1f, 1f);

    public void setup(ItemGun item)
    {
        itemGun = item;
        imageSung.SetSprite(item.imageGun.spriteId);
        ModelConfigGun dataGun = ControlConfigGun.getDataGun(item.id);
        nameSung.text = dataGun.getName();
        levelGun = SaveLoadStateGame.Instance().dataStateGame.getLevelGun(item.id);
        price = 0;
        DataCurrentGunUtils currentGunWithId = ConfigGame.getCurrentGunWithId(item.id);
        if (item.model.IsOnlyBuyGem)
        {
            iconCost.SetSprite("diamond");
        }
        else
        {
            iconCost.SetSprite("coin");
        }
        // Levels 0, 1 and 2 map to the first, second and third upgrade price in the gun's
        // currency; any other level leaves price at 0.
        if (levelGun == 0)
        {
            if (item.model.IsOnlyBuyGem)
            {
                price = dataGun.priceGUpgradeLevel1;
            }
            else
            {
                price = dataGun.getPriceUpgradeFirstTime();
            }
        }
        else if (levelGun == 1)
        {
            if (item.model.IsOnlyBuyGem)
            {
                price = dataGun.priceGUpgradeLevel2;
            }
            else
            {
                price = dataGun.getPriceUpgradeSecondTime();
            }
        }
        else if (levelGun == 2)
        {
            if (item.model.IsOnlyBuyGem)
            {
                price = dataGun.priceGUpgradeLevel3;
            }
            else
            {
                price = dataGun.getPriceUpgradeThirdTime();
            }
        }
        // Each new value is the current stat plus the per-level increase, over the same maximum.
        // Example: damage 40, increase 10 and maximum 100 give 0.4 and 0.5.
        presentIndexBar(damageOld, damageNew, currentGunWithId.damage / Constants.MAX_DAMAGE_GUN, (currentGunWithId.damage + item.model.getDamageIncreasePerLevel()) / Constants.MAX_DAMAGE_GUN);
        presentIndexBar(fRateOld, fRateNew, currentGunWithId.speed / Constants.MAX_FRATE_GUN, (currentGunWithId.speed + item.model.SpeedShootingIncreasePerlevel) / Constants.MAX_FRATE_GUN);
        presentIndexBar(weightOld, weightNew, currentGunWithId.weight / Constants.MAX_WEIGHT_GUN, (currentGunWithId.weight + item.model.WeightIncreasePerleve) / Constants.MAX_WEIGHT_GUN);
        cost.text = price + string.Empty;
        // On the first visit a pointer is added at local (0, 267) and registered through
        // regisTutor5.
        if (!Prefs.Instance().isFirstEnterShopScreen())
        {
            GameObject pointer = UnityEngine.Object.Instantiate(Resources.Load("Pearl/pTut"), new Vector3(640f, 320f, -32f), Quaternion.identity) as GameObject;
            pointer.transform.parent = base.transform;
            Vector3 localPosition = pointer.transform.localPosition;
            localPosition.x = 0f;
            localPosition.y = 267f;
            pointer.transform.localPosition = localPosition;
            pointer.GetComponent<pTutorAutoDestroy>().regisTutor5(this);
        }
    }

    /// <summary>
    /// The old and new bars overlap, so they are set at different depths: the larger value gets z
    /// -0.1 and the other -1, and when the values are equal the new bar gets -1. The shared rect is
    /// a struct, so each ClipRect assignment takes its own width.
    /// </summary>
    private void presentIndexBar(tk2dClippedSprite oldS, tk2dClippedSprite newS, float valueOldS, float valueNewS)
    {
        tmpPosO = oldS.transform.localPosition;
        tmpPosN = newS.transform.localPosition;
        if (valueNewS > valueOldS)
        {
            tmpPosO.z = -1f;
            tmpPosN.z = -0.1f;
        }
        else
        {
            tmpPosN.z = -1f;
            tmpPosO.z = -0.1f;
        }
        oldS.transform.localPosition = tmpPosO;
        newS.transform.localPosition = tmpPosN;
        rect.width = valueOldS;
        oldS.ClipRect = rect;
        rect.width = valueNewS;
        newS.ClipRect = rect;
    }

    public void close()
    {
        SoundManager.Instance.soundBtnClick();
        base.gameObject.SetActive(value: false);
    }

    public void upgrade()
    {
        // The currency follows the gun's model: gems for gem-only guns, coin otherwise.
        if (itemGun.model.IsOnlyBuyGem)
        {
            if (ConfigGame.getGem() >= price)
            {
                ConfigGame.subGem(price);
                // Success order: pay, raise the level, close, redraw the item's bar, then
                // changeGun with afterBuy true restarts the shop's stat bars. The save comes last.
                SaveLoadStateGame.Instance().dataStateGame.upgradeGun(itemGun.id);
                close();
                itemGun.checkUpgradeBar();
                controlGunShop.changeGun(itemGun, afterBuy: true, reLoadPresentIndex: true);
                // The first completed upgrade ends the tutorial: the flag is saved, the overlay is
                // destroyed and upgradeBtn goes back to local z -3.
                if (!Prefs.Instance().isFirstEnterShopScreen())
                {
                    Prefs.Instance().setFirstEnterShopScreen();
                    UnityEngine.Object.Destroy(controlGunShop.firstEnterMapScreenOpacity);
                    Vector3 localPosition = upgradeBtn.localPosition;
                    localPosition.z = -3f;
                    upgradeBtn.localPosition = localPosition;
                }
                ConfigGame.Save();
            }
            else
            {
                SoundManager.Instance.soundBtnClick();
                controlGunShop.controlScript.changeToCashShopPopup.show(haveToShowDiamondShop: true);
            }
        }
        else
        {
            if (ConfigGame.getCoin() >= price)
            {
                ConfigGame.subCoin(price);
                SaveLoadStateGame.Instance().dataStateGame.upgradeGun(itemGun.id);
                close();
                itemGun.checkUpgradeBar();
                controlGunShop.changeGun(itemGun, afterBuy: true, reLoadPresentIndex: true);
                if (!Prefs.Instance().isFirstEnterShopScreen())
                {
                    Prefs.Instance().setFirstEnterShopScreen();
                    UnityEngine.Object.Destroy(controlGunShop.firstEnterMapScreenOpacity);
                    Vector3 localPosition = upgradeBtn.localPosition;
                    localPosition.z = -3f;
                    upgradeBtn.localPosition = localPosition;
                }
                ConfigGame.Save();
                return;
            }
            // Short of coin, so the cash shop opens without the diamond flag; the click sound
            // plays here because close is not called on this path.
            SoundManager.Instance.soundBtnClick();
            controlGunShop.controlScript.changeToCashShopPopup.show(haveToShowDiamondShop: false);
        }
    }

    public void clickTutor5()
    {
        // Moves upgradeBtn to world z -35, past the overlay's -30 and the pointer's -32 spawn
        // depth.
        Vector3 position = upgradeBtn.position;
        position.z = -35f;
        upgradeBtn.position = position;
    }
}
