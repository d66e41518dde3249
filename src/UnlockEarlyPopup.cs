/*
 * Popup that lets the player pay gems to unlock a gun before its unlock day. setup fills in the
 * image, name and animated stat bars and sets the price to a tenth of the gun's gem cost. upgrade
 * pays, sets the saved unlockEarly flag, closes, and asks the shop to redraw the same gun with
 * afterBuy true so its buy button appears.
 */
using System.Collections;
using UnityEngine;

public class UnlockEarlyPopup : MonoBehaviour
{
    public tk2dSprite imageSung;

    public tk2dTextMesh cost;

    public tk2dTextMesh nameSung;

    public tk2dClippedSprite damageOld;

    public tk2dClippedSprite fRateOld;

    public tk2dClippedSprite weightOld;

    public ItemGun itemGun;

    public int levelGun;

    public int price;

    public tk2dSprite iconCost;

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
        iconCost.SetSprite("diamond");
        // Integer division: a gem cost of 250 gives 25, and any cost under 10 gives 0.
        price = dataGun.getCostGem() / 10;
        StartCoroutine(changeDataBar(damageOld, currentGunWithId.damage / Constants.MAX_DAMAGE_GUN));
        StartCoroutine(changeDataBar(weightOld, currentGunWithId.weight / Constants.MAX_WEIGHT_GUN));
        StartCoroutine(changeDataBar(fRateOld, currentGunWithId.speed / Constants.MAX_FRATE_GUN));
        cost.text = price + string.Empty;
    }

    /// <summary>
    /// Same fill as the shop's bars. The coroutines run on this popup and stop when it is
    /// deactivated.
    /// </summary>
    private IEnumerator changeDataBar(tk2dClippedSprite sprite, float dest)
    {
        Rect r = new Rect(0f, 0f, 0f, 1f);
        float t = 0f;
        while (t <= 1f)
        {
            t += Time.deltaTime;
            r.width = Mathf.Min(t, 1f) * dest;
            sprite.ClipRect = r;
            yield return null;
        }
    }

    public void close()
    {
        base.gameObject.SetActive(value: false);
    }

    public void upgrade()
    {
        SoundManager.Instance.soundBtnClick();
        // On success the popup closes before the shop redraws, and the save happens last. If the
        // player is short, the diamond shop opens and this popup hides.
        if (ConfigGame.getGem() >= price)
        {
            ConfigGame.subGem(price);
            SaveLoadStateGame.Instance().dataStateGame.unlockEarly[itemGun.id - 1] = true;
            close();
            controlGunShop.changeGun(itemGun, afterBuy: true, reLoadPresentIndex: false);
            ConfigGame.Save();
        }
        else
        {
            controlGunShop.controlScript.changeToCashShopPopup.show(haveToShowDiamondShop: true);
            base.gameObject.SetActive(value: false);
        }
    }
}
