/*
 * Checks the gun shop screen against a fresh saved game in each test. open clears the stored prefs
 * and the game singleton, lets a setup delegate change the new game's data, and builds a
 * ShopScene. Each test then calls the shop's handlers and asserts on what is shown, on the game
 * data and on the JSON written to PlayerPrefs.json. The helpers read visibility through
 * ShopScene.shown, bar widths from clip rects, the held gun from the hero's skeleton and slot
 * highlight from a parent sprite's colour. Tests run one at a time because they share that file
 * and the singleton.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The shop's features, one test each, then the rules they rest on. Each test lays out the
/// shop as the start does and taps the handlers that the start routes to.
/// </summary>
public class ShopTests
{
    /// <summary>
    /// Read through the singleton on every use, so once open replaces the instance this refers to
    /// the new game rather than to one captured earlier.
    /// </summary>
    private static DataStateGame data => SaveLoadStateGame.Instance().dataStateGame;

    /// <summary>A new game (tutorial done unless asked), changed by setup, then the shop opened.</summary>
    private static ShopScene open(Action<DataStateGame> setup = null, bool tutorialDone = true)
    {
        // Deleting the file, clearing all prefs and dropping the singleton, in that order, keeps
        // any earlier test's game from reaching the next Instance() call.
        File.Delete("PlayerPrefs.json");
        PlayerPrefs.DeleteAll();
        SaveLoadStateGame.instance = null;
        // Marking the first shop visit done before the scene is built keeps the tutorial off;
        // tests that pass false see it run.
        if (tutorialDone)
        {
            Prefs.Instance().setFirstEnterShopScreen();
        }
        // setup runs after the reset and before the scene is built, so the shop lays itself out
        // from the changed data.
        setup?.Invoke(data);
        return new ShopScene();
    }

    private static bool shown(Component part) => ShopScene.shown(part);

    private static bool shown(GameObject part) => ShopScene.shown(part.transform);

    /// <summary>
    /// Parses the saved prefs file as a map of key to string; the whole game is one JSON string
    /// under dataStateGame.
    /// </summary>
    private static Dictionary<string, string> savedFile() => JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText("PlayerPrefs.json"));

    /// <summary>
    /// Clip widths come from float arithmetic, so they are compared to five decimal places.
    /// </summary>
    private static void bar(float expected, tk2dClippedSprite sprite) => Assert.Equal(expected, sprite.ClipRect.width, 0.00001);

    /// <summary>
    /// The gun shown is read as the "gun" attachment on the current hero body's skeleton.
    /// </summary>
    private static string heldGun(ShopScene scene) => scene.shop.currentHeroBody.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.GetAttachment("gun");

    /// <summary>
    /// A slot box counts as highlighted when the sprite on its parent is white.
    /// </summary>
    private static bool highlighted(tk2dSprite box) => box.transform.parent.GetComponent<tk2dSprite>().color.Equals(Color.white);

    [Fact]
    public void OpeningPreviewsTheCurrentGun()
    {
        // Gun 2 is owned and sits in slot one as the current gun. The scene should hold one hero
        // body holding gun2, show no popup, show Uzi's stats, and highlight only slot one.
        ShopScene scene = open(d => { d.gunBought[1] = true; d.currentGunId = 2; d.gunIdOptionFirst = 2; });
        ControlGunShop shop = scene.shop;
        Assert.Equal(1, scene.heroBodyCount());
        Assert.Equal("gun2", heldGun(scene));
        Assert.False(shown(shop.upgradePopup) || shown(shop.unlockEarlyPopup));
        Assert.Equal("Uzi", shop.nameGun.text);
        bar(0.15f, shop.damageS);
        bar(0.60f, shop.fRateS);
        bar(0.15f, shop.weightS);
        Assert.True(shown(shop.updateBtn) && shown(shop.fullBulletObject) && !shown(shop.buybtn));
        Assert.False(shown(shop.gunBox2));
        Assert.True(highlighted(shop.gunBox1));
    }

    [Fact]
    public void TheListShowsPricesLocksLevelsAndMarks()
    {
        // Level bars fill by thirds: gun 1 at level 1 gives 0.33, gun 3 at level 3 gives 1, and
        // gun 2 at level 0 hides its bar.
        ItemGun[] items = open(d => { d.levelGun[0] = 1; d.gunBought[1] = true; d.gunIdOptionSecond = 2; d.gunBought[2] = true; d.levelGun[2] = 3; }).shop.listItem;
        Assert.Equal(0.33f, items[0].upgradeGunLevelDisplay.ClipRect.width);
        Assert.False(shown(items[1].upgradeGunLevelDisplay));
        Assert.Equal(1f, items[2].upgradeGunLevelDisplay.ClipRect.width);
        Assert.False(shown(items[2].priceBuy) || shown(items[2].iconBuy) || shown(items[2].gunLock));
        Assert.Equal(("2500", "coin"), (items[3].priceBuy.text, items[3].iconBuy.spriteName));
        Assert.Equal(("40", "diamond"), (items[4].priceBuy.text, items[4].iconBuy.spriteName));
        Assert.True(shown(items[4].gunLock) && shown(items[4].priceBuy));
        // Marks show only on items 0 and 1, the guns in slots one and two; bought gun 3 has none.
        Assert.Equal(new[] { true, true, false, false, false, false }, Array.ConvertAll(items, item => shown(item.chamthan)));
    }

    [Fact]
    public void PickingAnOwnedGunMakesItCurrentAndSavesIt()
    {
        ShopScene scene = open(d => { d.gunBought[1] = true; d.bulletContain[1] = 45; });
        ControlGunShop shop = scene.shop;
        shop.listItem[1].click();
        Assert.Equal("Uzi", shop.nameGun.text);
        Assert.True(shown(shop.updateBtn) && !shown(shop.unlimitBulletBtn));
        // 45 bullets held; a pack costs 50 and holds 30.
        Assert.Equal(("45", "50", "30"), (shop.currentBulletNo.text, shop.costBulletPackNo.text, shop.numberBulletInPackNo.text));
        Assert.Equal((2, 2, 0), (data.currentGunId, data.gunIdOptionFirst, data.gunIdOptionSecond));
        Assert.Equal("gun2", heldGun(scene));
        Assert.Contains("\"currentGunId\":2", savedFile()["dataStateGame"]);
        // Clicking the gun that is already current changes nothing, which the hand-set name text
        // proves.
        shop.nameGun.text = "unchanged";
        shop.listItem[1].click();
        Assert.Equal("unchanged", shop.nameGun.text);
    }

    [Fact]
    public void BuyingAGunPaysAndFillsTheFreeSlotOnce()
    {
        ControlGunShop shop = open().shop;
        shop.listItem[1].click();
        shop.buyGun();
        Assert.True(data.isGunIsBought(2));
        // Buying gun 2 leaves 500 coins and gives it 30 bullets at level 0. The gun takes the
        // empty slot two and becomes current.
        Assert.Equal((500, 30, 0), (data.coinNo, data.bulletContain[1], data.levelGun[1]));
        Assert.Equal((1, 2, 2), (data.gunIdOptionFirst, data.gunIdOptionSecond, data.currentGunId));
        Assert.True(shown(shop.updateBtn) && shown(shop.gunBox2) && !shown(shop.listItem[1].gunLock));
        Assert.Contains("\"coinNo\":500", savedFile()["dataStateGame"]);
        // A second buy of the same gun is refused, so the coins stay at 500.
        shop.buyGun();
        Assert.Equal(500, data.coinNo);
    }

    [Fact]
    public void BuyingAmmoAddsOnePack()
    {
        ControlGunShop shop = open(d => { d.gunBought[1] = true; d.bulletContain[1] = 10; }).shop;
        shop.listItem[1].click();
        shop.buyBullet();
        // 10 bullets held plus one pack of 30 gives 40, and the coins drop by the pack's 50 to
        // 950.
        Assert.Equal((40, 950), (data.bulletContain[1], data.coinNo));
        Assert.Equal("40", shop.currentBulletNo.text);
    }

    [Fact]
    public void UpgradingRaisesTheLevelAndRefreshesTheView()
    {
        ControlGunShop shop = open().shop;
        shop.Upgrade();
        UpgradePopup popup = shop.upgradePopup;
        Assert.True(shown(popup));
        Assert.Equal(("Pistol", "100", "coin"), (popup.nameSung.text, popup.cost.text, popup.iconCost.spriteName));
        // One pistol level moves the damage bar from 0.20 to 0.25, and the same 0.25 then shows on
        // the main view.
        Assert.Equal((0.20f, 0.25f), (popup.damageOld.ClipRect.width, popup.damageNew.ClipRect.width));
        popup.upgrade();
        Assert.False(shown(popup));
        Assert.Equal((1, 900), (data.levelGun[0], data.coinNo));
        Assert.Equal(0.33f, shop.listItem[0].upgradeGunLevelDisplay.ClipRect.width);
        bar(0.25f, shop.damageS);
        // A gun upgraded from level 0 while another is previewed shows its level bar again.
        shop = open().shop;
        shop.Upgrade();
        shop.listItem[1].click();
        shop.upgradePopup.upgrade();
        Assert.True(shown(shop.listItem[0].upgradeGunLevelDisplay));
    }

    [Fact]
    public void UnlockingEarlyShowsBuyBeforeTheDay()
    {
        ControlGunShop shop = open().shop;
        shop.listItem[5].click();
        shop.Upgrade();
        // Asking for early unlock replaces the upgrade popup with the unlock popup for Rocket,
        // item 5.
        shop.unlockEarly();
        UnlockEarlyPopup popup = shop.unlockEarlyPopup;
        Assert.False(shown(shop.upgradePopup));
        Assert.Equal(("Rocket", "9", "diamond"), (popup.nameSung.text, popup.cost.text, popup.iconCost.spriteName));
        bar(0.88f, popup.damageOld);
        popup.upgrade();
        Assert.False(shown(popup));
        // The 9-gem price is taken, leaving 41.
        Assert.Equal(41, data.gemNo);
        Assert.True(shown(shop.buybtn) && !shown(shop.unlockEarlyBtn) && !shown(shop.dayUnlockNormal));
    }

    [Fact]
    public void SwitchingSlotsMakesThatGunCurrent()
    {
        ControlGunShop shop = open(d => { d.gunBought[1] = true; d.gunIdOptionSecond = 2; }).shop;
        // Slot two holds gun 2, so switching to it makes gun 2 current and moves the highlight.
        shop.changeBoxActiveToSecondBox();
        Assert.Equal((2, "Uzi"), (data.currentGunId, shop.nameGun.text));
        Assert.True(highlighted(shop.gunBox2) && !highlighted(shop.gunBox1));
        shop.changeBoxActiveToFristBox();
        Assert.Equal((1, "Pistol"), (data.currentGunId, shop.nameGun.text));
    }

    [Fact]
    public void TheFirstVisitTutorialRunsToItsEndOnce()
    {
        ShopScene scene = open(tutorialDone: false);
        ControlGunShop shop = scene.shop;
        Assert.True(shop.firstEnterMapScreenOpacity != null);
        // Each tutorial step moves the button it points at to the z the test expects. The pointer
        // found after Upgrade is wired to the open upgrade popup.
        scene.pointer().click();
        Assert.Equal(-31f, shop.fullBuyBtn.transform.position.z);
        shop.Upgrade();
        Assert.Equal(-3f, shop.fullBuyBtn.transform.position.z);
        pTutorAutoDestroy pointer = scene.pointer();
        Assert.Same(shop.upgradePopup, pointer.upgradePopup);
        pointer.click();
        Assert.Equal(-35f, shop.upgradePopup.upgradeBtn.position.z);
        shop.upgradePopup.upgrade();
        // When the upgrade ends the tutorial, the overlay and pointer are gone, the popup button
        // is back at local z -3, and the end is saved. A new scene therefore skips the tutorial.
        Assert.True(shop.firstEnterMapScreenOpacity == null && scene.pointer() == null);
        Assert.Equal(-3f, shop.upgradePopup.upgradeBtn.localPosition.z);
        Assert.True(savedFile().ContainsKey("firstEnterShopScreen"));
        Assert.True(new ShopScene().shop.firstEnterMapScreenOpacity == null);
    }

    [Fact]
    public void TheListPopupsFilterByCurrency()
    {
        ControlGunShop shop = open().shop;
        // Tab 2 lists only the diamond-priced guns 5 and 6; tab 1 lists the four coin-priced ones.
        shop.changePopup(2);
        Assert.Equal(new[] { false, false, false, false, true, true }, Array.ConvertAll(shop.listItem, item => shown(item)));
        shop.changePopup(1);
        Assert.Equal(new[] { true, true, true, true, false, false }, Array.ConvertAll(shop.listItem, item => shown(item)));
        // An item hidden by hand stays hidden when the coin tab is shown again.
        shop.listItem[0].gameObject.SetActive(value: false);
        shop.changePopup(1);
        Assert.False(shown(shop.listItem[0]));
    }

    [Fact]
    public void ComingBackClosesTheUpgradeAndRebuildsOneHeroBody()
    {
        ShopScene scene = open();
        ControlGunShop shop = scene.shop;
        shop.Upgrade();
        // The bar is cleared by hand so that the expected 0.20 proves re-enabling redraws it.
        shop.damageS.ClipRect = new Rect(0f, 0f, 0f, 1f);
        shop.gameObject.SetActive(value: false);
        shop.gameObject.SetActive(value: true);
        Assert.False(shown(shop.upgradePopup));
        Assert.Equal(1, scene.heroBodyCount());
        Assert.Equal("gun1", heldGun(scene));
        bar(0.20f, shop.damageS);
    }

    [Fact]
    public void TheSavedGameIsReadBack()
    {
        ControlGunShop shop = open(d => { d.day = 6; d.coinNo = 5000; }).shop;
        shop.listItem[2].click();
        shop.buyGun();
        shop.Upgrade();
        shop.upgradePopup.upgrade();
        shop.listItem[5].click();
        shop.unlockEarly();
        shop.unlockEarlyPopup.upgrade();
        // The game in memory, the string in the file and a game loaded anew must serialise alike.
        string game = JsonUtility.ToJson(data);
        Assert.Equal(game, savedFile()["dataStateGame"]);
        Assert.Equal(game, JsonUtility.ToJson(new SaveLoadStateGame().dataStateGame));
        // Gun 3, bought on day 6, fills slot two, becomes current and is raised to level 1.
        Assert.Equal((3, 1, 3), (data.currentGunId, data.levelGun[2], data.gunIdOptionSecond));
    }

    [Fact]
    public void TooLittleMoneyOpensTheCashShopOnTheRightTabAndBuysNothing()
    {
        ShopScene scene = open(d => { d.coinNo = 10; d.gemNo = 5; d.gunBought[4] = true; });
        ControlGunShop shop = scene.shop;
        // Hiding the cash shop before each tap means the tap itself must open it. Gem prices open
        // the diamond tab and coin prices the coin tab.
        void expect(bool diamondTab, Action tap)
        {
            scene.cashShop.gameObject.SetActive(value: false);
            tap();
            Assert.True(shown(scene.cashShop) && scene.cashShop.diamondShop.activeSelf == diamondTab && scene.cashShop.coinShop.activeSelf != diamondTab);
        }
        shop.Upgrade();
        expect(false, shop.upgradePopup.upgrade);
        shop.listItem[1].click();
        expect(false, shop.buyGun);
        shop.listItem[5].click();
        expect(true, shop.buyGun);
        shop.unlockEarly();
        expect(true, shop.unlockEarlyPopup.upgrade);
        // An unlock that fails for lack of gems also closes its popup.
        Assert.False(shown(shop.unlockEarlyPopup));
        shop.listItem[4].click();
        expect(false, shop.buyBullet);
        shop.Upgrade();
        expect(true, shop.upgradePopup.upgrade);
        // None of the failed taps charged money, bought a gun or raised a level.
        Assert.Equal((10, 5), (data.coinNo, data.gemNo));
        Assert.Equal(new[] { true, false, false, false, true, false }, data.gunBought);
        Assert.Equal((0, 0), (data.levelGun[0], data.levelGun[4]));
    }

    [Fact]
    public void GunsNotOwnedShowBuyFromTheirUnlockDay()
    {
        ControlGunShop shop = open(d => d.day = 3).shop;
        // On day 3, gun 4 waits for day 6 and gun 6 for day 4, while guns 3 and 5 can be bought
        // already.
        Assert.Equal((false, "UNLOCK AT DAY 6 !"), pick(shop, 4));
        Assert.Equal((true, ""), pick(shop, 3));
        Assert.Equal((false, "UNLOCK AT DAY 4 !"), pick(shop, 6));
        Assert.Equal((true, ""), pick(shop, 5));
        // Raising the day in the data is enough for gun 6 to show Buy on the next click.
        data.day = 4;
        Assert.Equal((true, ""), pick(shop, 6));
    }

    /// <summary>
    /// Clicks one gun and checks that exactly one of Buy and early unlock is shown. It returns
    /// whether Buy shows and the unlock-day text, or "" when that text is hidden.
    /// </summary>
    private static (bool, string) pick(ControlGunShop shop, int id)
    {
        shop.listItem[id - 1].click();
        Assert.Equal(!shown(shop.buybtn), shown(shop.unlockEarlyBtn));
        return (shown(shop.buybtn), shown(shop.dayUnlockNormal) ? shop.dayUnlockNormal.text : "");
    }

    [Fact]
    public void EachUpgradeLevelHasItsPriceInTheGunsCurrency()
    {
        ControlGunShop shop = open(d => { d.gemNo = 100; d.gunBought[4] = true; d.gunIdOptionSecond = 5; }).shop;
        // Prices double each level: 100, 200, 400 coins for the pistol and 10, 20, 40 gems for gun
        // 5. After three levels, Full replaces Upgrade.
        foreach ((int id, string icon, int[] prices) in new[] { (1, "coin", new[] { 100, 200, 400 }), (5, "diamond", new[] { 10, 20, 40 }) })
        {
            shop.listItem[id - 1].click();
            foreach (int price in prices)
            {
                shop.Upgrade();
                Assert.Equal((price.ToString(), icon), (shop.upgradePopup.cost.text, shop.upgradePopup.iconCost.spriteName));
                shop.upgradePopup.upgrade();
            }
            Assert.True(shown(shop.fullBtn) && !shown(shop.updateBtn));
        }
        // 1000 - 700 leaves 300 coins, and 100 - 70 leaves 30 gems.
        Assert.Equal((300, 30), (data.coinNo, data.gemNo));
        shop.Upgrade();
        // With gun 5 at its top level the popup still opens, showing a damage step from 0.68 to
        // 0.74.
        Assert.Equal((0.68f, 0.74f), (shop.upgradePopup.damageOld.ClipRect.width, shop.upgradePopup.damageNew.ClipRect.width));
    }

    [Fact]
    public void OwnedGunsTakeTheSelectedSlotUnlessInTheOther()
    {
        ControlGunShop shop = open(d => { d.day = 6; d.coinNo = 5000; d.gunBought[1] = true; d.gunBought[2] = true; d.gunIdOptionSecond = 2; }).shop;
        shop.listItem[2].click();
        // An owned gun goes into the selected slot one unless it already sits in slot two, in
        // which case that slot becomes the active one.
        Assert.Equal((3, 3, 2), (data.currentGunId, data.gunIdOptionFirst, data.gunIdOptionSecond));
        shop.listItem[1].click();
        Assert.Equal((2, 3, 2), (data.currentGunId, data.gunIdOptionFirst, data.gunIdOptionSecond));
        Assert.True(highlighted(shop.gunBox2));
        shop.listItem[0].click();
        Assert.Equal((1, 3, 1), (data.currentGunId, data.gunIdOptionFirst, data.gunIdOptionSecond));
        shop.listItem[3].click();
        // Gun 4 is not owned, so it is only previewed: the data is unchanged and neither slot is
        // highlighted.
        Assert.Equal((1, 3, 1), (data.currentGunId, data.gunIdOptionFirst, data.gunIdOptionSecond));
        Assert.False(highlighted(shop.gunBox1) || highlighted(shop.gunBox2));
        shop.changeBoxActiveToFristBox();
        shop.listItem[3].click();
        shop.buyGun();
        // After slot one is selected again, buying gun 4 puts it there in place of gun 3.
        Assert.Equal((4, 4, 1), (data.currentGunId, data.gunIdOptionFirst, data.gunIdOptionSecond));
    }

    [Fact]
    public void SwitchingSlotsWithSlotTwoEmptyDoesNothing()
    {
        ControlGunShop shop = open().shop;
        shop.nameGun.text = "unchanged";
        // With slot two empty, neither switch changes the view or the current gun.
        shop.changeBoxActiveToSecondBox();
        shop.changeBoxActiveToFristBox();
        Assert.Equal(("unchanged", 1), (shop.nameGun.text, data.currentGunId));
    }

    [Fact]
    public void TheTutorialsEndIsSavedWhenGemsPayTheFirstUpgrade()
    {
        // During the tutorial, paying for the first upgrade with 10 gems leaves 40, and the
        // tutorial end is saved just as it is with coins.
        ControlGunShop shop = open(d => { d.gunBought[4] = true; d.currentGunId = 5; d.gunIdOptionFirst = 5; }, tutorialDone: false).shop;
        shop.Upgrade();
        shop.upgradePopup.upgrade();
        Assert.Equal(40, data.gemNo);
        Assert.True(savedFile().ContainsKey("firstEnterShopScreen"));
    }
}
