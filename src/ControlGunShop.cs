/*
 * Runs the gun shop screen. It keeps the selected gun id and shows that gun's name, stat bars and
 * buy, upgrade and bullet controls, along with a hero body holding it. Purchases and the two
 * loadout slots are written to ConfigGame and SaveLoadStateGame. ItemGun entries call changeGun
 * when clicked. changeGun updates the slots, swaps which item is highlighted and calls
 * updateMainViewGun, which refreshes the panel and every item's slot marker. The popups call
 * changeGun with afterBuy true after a purchase so the same gun is redrawn. Gun ids start at 1 and
 * index listItem and the saved per-gun arrays at id - 1.
 */
using System;
using UnityEngine;

public class ControlGunShop : MonoBehaviour
{
    /// <summary>
    /// Upgrade level of the shown gun, from 0 to 3. changeGun resets it to 0, and updateMainViewGun
    /// reloads it from saved state only when the gun is bought.
    /// </summary>
    public int levelGun;

    /// <summary>
    /// Item currently shown. updateMainViewGun sets it, changeGun greys it before activating the
    /// next one, and buyGun and buyBullet read its model prices.
    /// </summary>
    public ItemGun activeItemGun;

    public Transform posContainerGunItem;

    public int maxPos;

    public int minPos;

    public tk2dTextMesh nameGun;

    public tk2dClippedSprite damageS;

    public tk2dClippedSprite fRateS;

    public tk2dClippedSprite weightS;

    public Vector3 tmpPos;

    /// <summary>
    /// Indexed by gun id - 1, so the array order must match the ids. updateMainViewGun also walks
    /// all of it to refresh the slot markers.
    /// </summary>
    public ItemGun[] listItem;

    /// <summary>
    /// Hero body prefabs indexed by ConfigGame.getCurrentHeroId() - 1.
    /// </summary>
    public GameObject[] heroBodyList;

    /// <summary>
    /// The single spawned hero body. ItemGun.setActiveGun calls changeSung on it, so it must exist
    /// before any item is activated.
    /// </summary>
    public HelpSpine currentHeroBody;

    public Transform heroBodyPos;

    public int selectId;

    public GameObject updateBtn;

    public GameObject buybtn;

    public GameObject fullBtn;

    public tk2dTextMesh currentBulletNo;

    public tk2dTextMesh costBulletPackNo;

    public tk2dTextMesh numberBulletInPackNo;

    public tk2dSprite typeIconBuyGun;

    public tk2dSprite typeIconUpgrade;

    public UpgradePopup upgradePopup;

    public tk2dSprite gunBox1;

    public tk2dSprite gunBox2;

    public int gunBoxSelect;

    /// <summary>
    /// Set only in Start, so OnEnable skips its rebuild on the first enable (which runs before
    /// Start) and rebuilds on each later enable.
    /// </summary>
    public bool hasOnStart;

    /// <summary>
    /// Bullet count and pack price panel. It is hidden for gun id 1 and for unbought guns, and
    /// Upgrade also reads its z.
    /// </summary>
    public GameObject fullBulletObject;

    public GameObject unlimitBulletBtn;

    public GameObject unlockEarlyBtn;

    public tk2dTextMesh dayUnlockNormal;

    public ShopScreenControlScript controlScript;

    /// <summary>
    /// Dark overlay spawned on the first shop visit. UpgradePopup.upgrade destroys it once the
    /// tutorial upgrade succeeds.
    /// </summary>
    public GameObject firstEnterMapScreenOpacity;

    public GameObject fullBuyBtn;

    public Transform parentTutor;

    public UnlockEarlyPopup unlockEarlyPopup;

    public ListGunPopup listGunPopup;

    /// <summary>
    /// Clip widths for the upgrade level bar: level 1 shows a third, level 2 two thirds and level 3
    /// the full bar.
    /// </summary>
    public Rect rectUpgrade1 = new Rect(0f, 0f, 0.33f, 1f);

    public Rect rectUpgrade2 = new Rect(0f, 0f, 0.66f, 1f);

    public Rect rectUpgrade3 = new Rect(0f, 0f, 1f, 1f);

    /// <summary>
    /// Last tab passed to changePopup. Starting at -1 makes the first call to changePopup always
    /// take effect.
    /// </summary>
    public int indexPopup = -1;

    private void OnEnable()
    {
        // A hidden screen may come back with a different hero or equipped gun, so the body and the
        // view are rebuilt from ConfigGame here.
        if (hasOnStart)
        {
            upgradePopup.gameObject.SetActive(value: false);
            // Browsing is reset: the view returns to the equipped gun and drops whatever was shown
            // last time.
            selectId = ConfigGame.getCurrentGunIdSelect().id;
            if (currentHeroBody != null && currentHeroBody.gameObject != null)
            {
                // The old body is destroyed first so that only one hero body exists.
                UnityEngine.Object.Destroy(currentHeroBody.gameObject);
            }
            GameObject heroBody = UnityEngine.Object.Instantiate(heroBodyList[ConfigGame.getCurrentHeroId() - 1], heroBodyPos.transform.position, Quaternion.identity);
            // The body is parented to heroBodyPos's parent, not to heroBodyPos itself; only
            // heroBodyPos's position is used.
            heroBody.transform.parent = heroBodyPos.transform.parent;
            currentHeroBody = heroBody.GetComponent<HelpSpine>();
            // setActiveGun runs first so the name text, item highlight and hero weapon match
            // before the panel is drawn.
            listItem[selectId - 1].setActiveGun();
            updateMainViewGun(listItem[selectId - 1], reLoadPresentIndex: true);
            checkGunBox();
        }
    }

    private void checkGunBox()
    {
        // A second-slot id of 0 means that slot is empty, so its box is hidden.
        if (ConfigGame.getCurrentGunIdOptionSecond() == 0)
        {
            gunBox2.gameObject.SetActive(value: false);
        }
        else
        {
            gunBox2.gameObject.SetActive(value: true);
        }
        // The frame of the slot holding the selected gun turns white and the other turns gray.
        // Example: slots 2 and 5 with selectId 5 gives box 2 white; selectId 3 (just browsing)
        // greys both.
        if (selectId == ConfigGame.getCurrentGunIdOptionSecond())
        {
            gunBox2.transform.parent.GetComponent<tk2dSprite>().color = Color.white;
            gunBox1.transform.parent.GetComponent<tk2dSprite>().color = Color.gray;
        }
        else if (selectId == ConfigGame.getCurrentGunIdOptionFirst())
        {
            gunBox1.transform.parent.GetComponent<tk2dSprite>().color = Color.white;
            gunBox2.transform.parent.GetComponent<tk2dSprite>().color = Color.gray;
        }
        else
        {
            gunBox1.transform.parent.GetComponent<tk2dSprite>().color = Color.gray;
            gunBox2.transform.parent.GetComponent<tk2dSprite>().color = Color.gray;
        }
    }

    private void Awake()
    {
    }

    private void Start()
    {
        // buyGun and buyBullet use controlScript to open the cash shop. It comes from
        // RegisControlShopScriptComponent when that component is present; otherwise the inspector
        // value stays.
        RegisControlShopScriptComponent component = GetComponent<RegisControlShopScriptComponent>();
        if (component != null)
        {
            controlScript = component.shopControl;
        }
        hasOnStart = true;
        // Unlike OnEnable, this spawns a body only if none exists and does not redraw the gun
        // panel.
        if (currentHeroBody == null)
        {
            selectId = ConfigGame.getCurrentGunIdSelect().id;
            GameObject heroBody = UnityEngine.Object.Instantiate(heroBodyList[ConfigGame.getCurrentHeroId() - 1], heroBodyPos.transform.position, Quaternion.identity);
            heroBody.transform.parent = heroBodyPos.transform.parent;
            currentHeroBody = heroBody.GetComponent<HelpSpine>();
        }
        upgradePopup.gameObject.SetActive(value: false);
        unlockEarlyPopup.gameObject.SetActive(value: false);
        checkGunBox();
        // On the first visit an overlay is spawned at z -30 and a tutorial pointer at z -32. After
        // parenting, each object's local x and y are zeroed so it centres on its parent while
        // keeping the depth from the spawn point. The pointer is registered with this shop through
        // regisTutor4.
        if (!Prefs.Instance().isFirstEnterShopScreen())
        {
            firstEnterMapScreenOpacity = UnityEngine.Object.Instantiate(Resources.Load("blackOpacity"), new Vector3(640f, 360f, -30f), Quaternion.identity) as GameObject;
            firstEnterMapScreenOpacity.transform.parent = base.transform;
            Vector3 localPosition = firstEnterMapScreenOpacity.transform.localPosition;
            localPosition.x = 0f;
            localPosition.y = 0f;
            firstEnterMapScreenOpacity.transform.localPosition = localPosition;
            GameObject pointer = UnityEngine.Object.Instantiate(Resources.Load("Pearl/pTut"), new Vector3(640f, 320f, -32f), Quaternion.identity) as GameObject;
            pointer.transform.parent = parentTutor.transform;
            Vector3 pointerPosition = pointer.transform.localPosition;
            pointerPosition.x = 0f;
            pointerPosition.y = 0f;
            pointer.transform.localPosition = pointerPosition;
            pointer.GetComponent<pTutorAutoDestroy>().regisTutor4(this);
        }
    }

    private void Update()
    {
    }

    private void LateUpdate()
    {
    }

    public void buyGun()
    {
        SoundManager.Instance.soundBtnClick();
        // An already bought gun does nothing here. A gem-only gun checks gems and any other gun
        // checks coin. If the player is short, the cash shop opens with the diamond flag matching
        // the currency.
        if (!SaveLoadStateGame.Instance().dataStateGame.isGunIsBought(selectId))
        {
            bool bought = false;
            ModelConfigGun dataGun = ControlConfigGun.getDataGun(selectId);
            if (activeItemGun.model.IsOnlyBuyGem)
            {
                if (ConfigGame.getGem() >= activeItemGun.model.getCostGem())
                {
                    ConfigGame.subGem(dataGun.getCostGem());
                    SaveLoadStateGame.Instance().dataStateGame.buyGun(selectId);
                    bought = true;
                }
                else
                {
                    controlScript.changeToCashShopPopup.show(haveToShowDiamondShop: true);
                }
            }
            else if (SaveLoadStateGame.Instance().dataStateGame.coinNo >= activeItemGun.model.getCostCoin())
            {
                ConfigGame.subCoin(dataGun.getCostCoin());
                SaveLoadStateGame.Instance().dataStateGame.buyGun(selectId);
                bought = true;
            }
            else
            {
                controlScript.changeToCashShopPopup.show(haveToShowDiamondShop: false);
            }
            // A new gun starts with one bullet package and level 0, then enters a slot. An empty
            // second slot takes it and it becomes current. If the current gun sits in the first
            // slot, the first slot is replaced without calling setCurrentGunId. Otherwise the
            // second slot is replaced and it becomes current. Example: slots (2,0) and buying 4
            // gives (2,4) with current 4.
            if (bought)
            {
                SA.Analytics.Google.Manager.Client.SendEventHit("Gun", "buy", "gun " + dataGun.getName(), 1, false);
                SaveLoadStateGame.Instance().dataStateGame.bulletContain[selectId - 1] = dataGun.getNumberBulletPerPackage();
                SaveLoadStateGame.Instance().dataStateGame.levelGun[selectId - 1] = 0;
                if (ConfigGame.getCurrentGunIdOptionSecond() == 0)
                {
                    ConfigGame.setCurrentGunIdOptionTwo(selectId);
                    ConfigGame.setCurrentGunId(selectId);
                }
                else if (ConfigGame.getCurrentGunIdSelect().id == ConfigGame.getCurrentGunIdOptionFirst())
                {
                    ConfigGame.setCurrentGunIdOptionFirst(selectId);
                }
                else
                {
                    ConfigGame.setCurrentGunIdOptionTwo(selectId);
                    ConfigGame.setCurrentGunId(selectId);
                }
                ConfigGame.Save();
                // afterBuy true with the same id passes changeGun's guard, so the panel redraws
                // for this gun. reLoadPresentIndex false leaves the stat bars alone.
                changeGun(listItem[selectId - 1], afterBuy: true, reLoadPresentIndex: false);
            }
        }
    }

    public void buyBullet()
    {
        SoundManager.Instance.soundBtnClick();
        ModelConfigGun dataGun = ControlConfigGun.getDataGun(selectId);
        bool bought = false;
        // Bullets are priced in coin only, and each purchase adds one package to the stock.
        // Example: 30 in stock plus a package of 20 gives 50.
        if (SaveLoadStateGame.Instance().dataStateGame.coinNo >= activeItemGun.model.getPricePackBullet())
        {
            ConfigGame.subCoin(dataGun.getPricePackBullet());
            SaveLoadStateGame.Instance().dataStateGame.bulletContain[selectId - 1] += dataGun.getNumberBulletPerPackage();
            bought = true;
        }
        else
        {
            controlScript.changeToCashShopPopup.show(haveToShowDiamondShop: false);
        }
        if (bought)
        {
            changeGun(listItem[selectId - 1], afterBuy: true, reLoadPresentIndex: false);
            ConfigGame.Save();
        }
    }

    public void Upgrade()
    {
        // During the first-visit tutorial, fullBuyBtn is given the z of fullBulletObject before
        // the popup opens.
        if (!Prefs.Instance().isFirstEnterShopScreen())
        {
            Vector3 position = fullBuyBtn.transform.position;
            position.z = fullBulletObject.transform.position.z;
            fullBuyBtn.transform.position = position;
        }
        // The popup is set up for the selected gun before it is shown.
        upgradePopup.setup(listItem[selectId - 1]);
        upgradePopup.gameObject.SetActive(value: true);
        SoundManager.Instance.soundBtnClick();
    }

    /// <summary>
    /// Fills a bar from 0 to dest over about one second of frames. t can pass 1 by one frame's
    /// delta, so the width is capped at dest.
    /// </summary>
    private System.Collections.IEnumerator changeDataBar(tk2dClippedSprite sprite, float dest)
    {
        Rect r = new Rect(0f, 0f, 0f, 1f);
        float t = 0f;
        while (t <= 1f)
        {
            t += Time.deltaTime;
            // Example: dest 0.6 at 30 frames a second grows the width by about 0.02 a frame and
            // ends at 0.6.
            r.width = Mathf.Min(t, 1f) * dest;
            sprite.ClipRect = r;
            yield return null;
        }
    }

    public void changeGun(ItemGun item, bool afterBuy, bool reLoadPresentIndex)
    {
        // A click (afterBuy false) acts only for a different gun, and a post-purchase refresh
        // (afterBuy true) acts only for the current gun. Clicking the gun already shown does
        // nothing.
        if ((item.id != selectId && !afterBuy) || (item.id == selectId && afterBuy))
        {
            if (SaveLoadStateGame.Instance().dataStateGame.isGunIsBought(item.id))
            {
                // For an owned gun, the slot holding the current gun takes the new id unless the
                // new id already sits in the other slot. In that case no slot changes and only the
                // current id moves. Example: slots (2,4), current 2: picking 4 keeps the slots and
                // makes 4 current; picking 6 gives (6,4). Unbought guns are browsed without
                // touching the slots.
                if (ConfigGame.getCurrentGunIdSelect().id == ConfigGame.getCurrentGunIdOptionFirst() && item.id != ConfigGame.getCurrentGunIdOptionSecond())
                {
                    ConfigGame.setCurrentGunIdOptionFirst(item.id);
                }
                else if (ConfigGame.getCurrentGunIdSelect().id == ConfigGame.getCurrentGunIdOptionSecond() && item.id != ConfigGame.getCurrentGunIdOptionFirst())
                {
                    ConfigGame.setCurrentGunIdOptionTwo(item.id);
                }
                ConfigGame.setCurrentGunId(item.id);
                ConfigGame.Save();
            }
            selectId = item.id;
            // updateMainViewGun reloads this value only for bought guns, so unbought guns keep 0.
            levelGun = 0;
            // Bars still running for the previous gun stop before the new ones start.
            if (reLoadPresentIndex)
            {
                StopAllCoroutines();
            }
            // The old item is greyed and its bar refreshed before the new item takes the
            // highlight.
            activeItemGun.setDeActiveGun();
            item.setActiveGun();
            updateMainViewGun(item, reLoadPresentIndex);
            checkGunBox();
        }
    }

    public void updateMainViewGun(ItemGun item, bool reLoadPresentIndex)
    {
        activeItemGun = item;
        // Each bar's target is the stat over its Constants maximum, so a full bar means the
        // maximum.
        DataCurrentGunUtils currentGunWithId = ConfigGame.getCurrentGunWithId(item.id);
        if (reLoadPresentIndex)
        {
            StartCoroutine(changeDataBar(damageS, currentGunWithId.damage / Constants.MAX_DAMAGE_GUN));
            StartCoroutine(changeDataBar(weightS, currentGunWithId.weight / Constants.MAX_WEIGHT_GUN));
            StartCoroutine(changeDataBar(fRateS, currentGunWithId.speed / Constants.MAX_FRATE_GUN));
        }
        // For an owned gun the level picks the button: below 3 shows upgrade, and 3 shows the full
        // marker. Level 0 hides the level bar.
        if (SaveLoadStateGame.Instance().dataStateGame.isGunIsBought(item.id))
        {
            levelGun = SaveLoadStateGame.Instance().dataStateGame.getLevelGun(item.id);
            buybtn.gameObject.transform.parent.gameObject.SetActive(value: true);
            if (levelGun < 3)
            {
                buybtn.gameObject.SetActive(value: false);
                updateBtn.gameObject.SetActive(value: true);
                fullBtn.gameObject.SetActive(value: false);
                item.upgradeGunLevelDisplay.gameObject.SetActive(value: true);
                if (levelGun == 0)
                {
                    item.upgradeGunLevelDisplay.gameObject.SetActive(value: false);
                }
                else if (levelGun == 1)
                {
                    item.upgradeGunLevelDisplay.ClipRect = rectUpgrade1;
                }
                else if (levelGun == 2)
                {
                    item.upgradeGunLevelDisplay.ClipRect = rectUpgrade2;
                }
            }
            else if (levelGun == 3)
            {
                buybtn.gameObject.SetActive(value: false);
                updateBtn.gameObject.SetActive(value: false);
                fullBtn.gameObject.SetActive(value: true);
                item.upgradeGunLevelDisplay.ClipRect = rectUpgrade3;
            }
            // Gun id 1 shows the unlimited-bullet button in place of the bullet count panel.
            if (item.id == 1)
            {
                unlimitBulletBtn.gameObject.SetActive(value: true);
                fullBulletObject.gameObject.SetActive(value: false);
            }
            else
            {
                unlimitBulletBtn.gameObject.SetActive(value: false);
                fullBulletObject.gameObject.SetActive(value: true);
                currentBulletNo.text = string.Empty + SaveLoadStateGame.Instance().dataStateGame.getNumberBulletAvaiavleOfGun(item.id);
                costBulletPackNo.text = currentGunWithId.model.getPricePackBullet() + string.Empty;
                numberBulletInPackNo.text = currentGunWithId.model.getNumberBulletPerPackage() + string.Empty;
            }
            costBulletPackNo.text = currentGunWithId.model.getPricePackBullet() + string.Empty;
            numberBulletInPackNo.text = currentGunWithId.model.getNumberBulletPerPackage() + string.Empty;
            if (currentGunWithId.model.IsOnlyBuyGem)
            {
                typeIconBuyGun.SetSprite("diamond");
            }
            else
            {
                typeIconBuyGun.SetSprite("coin");
            }
            dayUnlockNormal.gameObject.SetActive(value: false);
            unlockEarlyBtn.gameObject.SetActive(value: false);
        }
        else
        {
            // For an unbought gun, the buy button appears if the gun was unlocked early or if
            // today has reached its unlock day. Gem-only guns use the cash day and others the coin
            // day. Otherwise the unlock day text and unlock-early button show and the buy group
            // hides. Example: unlock day 5 on day 3 shows "UNLOCK AT DAY 5 !".
            item.upgradeGunLevelDisplay.gameObject.SetActive(value: false);
            if (SaveLoadStateGame.Instance().dataStateGame.unlockEarly[selectId - 1])
            {
                buybtn.gameObject.transform.parent.gameObject.SetActive(value: true);
                buybtn.gameObject.SetActive(value: true);
                dayUnlockNormal.gameObject.SetActive(value: false);
                unlockEarlyBtn.gameObject.SetActive(value: false);
            }
            else if (item.model.IsOnlyBuyGem)
            {
                if (ConfigGame.getDay() >= item.model.getDateUnlockCash())
                {
                    buybtn.gameObject.transform.parent.gameObject.SetActive(value: true);
                    buybtn.gameObject.SetActive(value: true);
                    dayUnlockNormal.gameObject.SetActive(value: false);
                    unlockEarlyBtn.gameObject.SetActive(value: false);
                }
                else
                {
                    dayUnlockNormal.gameObject.SetActive(value: true);
                    dayUnlockNormal.text = "UNLOCK AT DAY " + item.model.getDateUnlockCash() + " !";
                    unlockEarlyBtn.gameObject.SetActive(value: true);
                    buybtn.gameObject.transform.parent.gameObject.SetActive(value: false);
                }
            }
            else if (ConfigGame.getDay() >= item.model.getDateUnlockCoin())
            {
                buybtn.gameObject.transform.parent.gameObject.SetActive(value: true);
                buybtn.gameObject.SetActive(value: true);
                dayUnlockNormal.gameObject.SetActive(value: false);
                unlockEarlyBtn.gameObject.SetActive(value: false);
            }
            else
            {
                dayUnlockNormal.gameObject.SetActive(value: true);
                dayUnlockNormal.text = "UNLOCK AT DAY " + item.model.getDateUnlockCoin() + " !";
                unlockEarlyBtn.gameObject.SetActive(value: true);
                buybtn.gameObject.transform.parent.gameObject.SetActive(value: false);
            }
            // Upgrade, full and bullet controls apply only to owned guns.
            unlimitBulletBtn.gameObject.SetActive(value: false);
            updateBtn.gameObject.SetActive(value: false);
            fullBtn.gameObject.SetActive(value: false);
            fullBulletObject.SetActive(value: false);
        }
        // Every item's slot marker is refreshed, since changeGun may have moved a slot.
        for (int i = 0; i < listItem.GetLength(0); i++)
        {
            listItem[i].checkIconSelect();
        }
    }

    public void changeBoxActiveToFristBox()
    {
        // Nothing happens while the second slot is empty. The current id is set first so that
        // changeGun's slot step sees the target as current and leaves both slots as they are.
        if (ConfigGame.getCurrentGunIdOptionSecond() > 0)
        {
            ConfigGame.setCurrentGunId(ConfigGame.getCurrentGunIdOptionFirst());
            changeGun(listItem[ConfigGame.getCurrentGunIdOptionFirst() - 1], afterBuy: false, reLoadPresentIndex: true);
        }
    }

    public void changeBoxActiveToSecondBox()
    {
        // Mirrors the first-box switch. The guard in changeGun still ignores it when this gun is
        // already shown.
        if (ConfigGame.getCurrentGunIdOptionSecond() > 0)
        {
            ConfigGame.setCurrentGunId(ConfigGame.getCurrentGunIdOptionSecond());
            changeGun(listItem[ConfigGame.getCurrentGunIdOptionSecond() - 1], afterBuy: false, reLoadPresentIndex: true);
        }
    }

    public void unlockEarly()
    {
        SoundManager.Instance.soundBtnClick();
        // The upgrade popup is closed so only one popup is open at a time.
        upgradePopup.gameObject.SetActive(value: false);
        unlockEarlyPopup.gameObject.SetActive(value: true);
        unlockEarlyPopup.setup(listItem[selectId - 1]);
    }

    public void clickTutor4()
    {
        // Puts fullBuyBtn at z -31, between the overlay's -30 and the pointer's -32.
        Vector3 position = fullBuyBtn.transform.position;
        position.z = -31f;
        fullBuyBtn.transform.position = position;
    }

    public void changePopup(int indexPopup)
    {
        // The gun list is reloaded only when the tab changes. Values other than 1 and 2 are stored
        // but load nothing.
        if (this.indexPopup != indexPopup)
        {
            this.indexPopup = indexPopup;
            switch (indexPopup)
            {
                case 1:
                    listGunPopup.setupGunItem(1);
                    break;
                case 2:
                    listGunPopup.setupGunItem(2);
                    break;
                default:
                    break;
            }
        }
    }
}
