// The start: builds the shop scene, then reads taps from standard input, one a line, routes each
// to the handler that its button calls and prints what the screen then shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// The scene is built once and kept for the whole run, so every tap acts on the same ControlGunShop
// and on the single saved game that SaveLoadStateGame holds. Each line is checked against the
// usage. It is then mapped to a pair: the part that must be on screen, and the action to run.
// ShopScene.shown gates that pair before the action runs. After each tap that runs, print reads
// the saved game and the shop's active parts back, so the output shows what the scripts actually
// changed.
ShopScene scene = new ShopScene();
ControlGunShop shop = scene.shop;
const string USAGE = "taps: gun N | buy | ammo | upgrade | upgrade-ok | upgrade-close | unlock | unlock-ok | unlock-close | box1 | box2 | list N | pointer | leave | enter";
Console.WriteLine(USAGE);
print();
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }
    int n = 0;
    // Only gun and list take a number, and it must lie between 1 and the list length, which is 6
    // in the scene built here. For example "gun 0", "gun x" and "buy 2" print the usage and run
    // nothing, while n stays 0 for every one-word tap.
    if (words.Length != (words[0] == "gun" || words[0] == "list" ? 2 : 1) || (words.Length == 2 && (!int.TryParse(words[1], out n) || n < 1 || n > shop.listItem.Length)))
    {
        Console.WriteLine(USAGE);
        continue;
    }
    // As in the engine, a tap reaches only a button that is on screen; null stands for always.
    (Component button, Action tap) = words[0] switch
    {
        "gun" => (shop.listItem[n - 1], shop.listItem[n - 1].click),
        "buy" => (shop.buybtn.transform, shop.buyGun),
        "ammo" => (shop.fullBulletObject.transform, shop.buyBullet),
        "upgrade" => (shop.updateBtn.transform, shop.Upgrade),
        "upgrade-ok" => (shop.upgradePopup.upgradeBtn, shop.upgradePopup.upgrade),
        "upgrade-close" => (shop.upgradePopup, shop.upgradePopup.close),
        "unlock" => (shop.unlockEarlyBtn.transform, shop.unlockEarly),
        "unlock-ok" => (shop.unlockEarlyPopup, shop.unlockEarlyPopup.upgrade),
        "unlock-close" => (shop.unlockEarlyPopup, shop.unlockEarlyPopup.close),
        "box1" => (shop.gunBox1.transform.parent, shop.changeBoxActiveToFristBox),
        "box2" => (shop.gunBox2.transform.parent, shop.changeBoxActiveToSecondBox),
        "list" => (shop, () => shop.changePopup(n)),
        "pointer" => (null, () => scene.pointer()?.click()),
        "leave" => (null, () => shop.gameObject.SetActive(value: false)),
        "enter" => (null, () => shop.gameObject.SetActive(value: true)),
        _ => ((Component)null, (Action)null)
    };
    // An unknown single word passes the length check above and gets a null action from the switch,
    // so it is echoed here and then answered with the usage.
    Console.WriteLine("> " + line.Trim());
    if (tap == null)
    {
        Console.WriteLine(USAGE);
        continue;
    }
    // Only a non-null button is checked. For example, after leave the GunShop root is inactive, so
    // "buy" prints "not on screen", while enter, leave and pointer still run.
    if (button != null && !ShopScene.shown(button))
    {
        Console.WriteLine("not on screen");
        continue;
    }
    // The cash shop is a billing screen that is not rebuilt: the next tap dismisses it.
    scene.cashShop.gameObject.SetActive(value: false);
    // The hide comes first, so a tap that opens the cash shop keeps it open for the print that
    // follows.
    tap();
    print();
}

// Every part is reported only if ShopScene.shown finds it and all its parents active, so a button
// inside an inactive group is left out. After the money line, nothing else is printed while the
// shop root is inactive.
void print()
{
    DataStateGame data = SaveLoadStateGame.Instance().dataStateGame;
    Console.WriteLine("coins " + data.coinNo + ", gems " + data.gemNo + ", day " + data.day);
    if (!shop.gameObject.activeSelf)
    {
        Console.WriteLine("shop: left");
        return;
    }
    Console.WriteLine("preview: " + shop.nameGun.text + ", damage " + width(shop.damageS) + ", fire rate " + width(shop.fRateS) + ", weight " + width(shop.weightS));
    List<string> buttons = new List<string>();
    if (ShopScene.shown(shop.buybtn.transform)) buttons.Add("buy");
    if (ShopScene.shown(shop.updateBtn.transform)) buttons.Add("upgrade (" + shop.typeIconBuyGun.spriteName + ")");
    if (ShopScene.shown(shop.fullBtn.transform)) buttons.Add("full");
    if (ShopScene.shown(shop.unlimitBulletBtn.transform)) buttons.Add("unlimited ammo");
    if (ShopScene.shown(shop.fullBulletObject.transform)) buttons.Add("ammo " + shop.currentBulletNo.text + " held (pack of " + shop.numberBulletInPackNo.text + " for " + shop.costBulletPackNo.text + " coins)");
    if (ShopScene.shown(shop.dayUnlockNormal)) buttons.Add(shop.dayUnlockNormal.text);
    if (ShopScene.shown(shop.unlockEarlyBtn.transform)) buttons.Add("unlock early");
    Console.WriteLine("buttons: " + string.Join(", ", buttons));
    foreach (ItemGun item in shop.listItem)
    {
        string entry = "gun " + item.id + ": ";
        if (!ShopScene.shown(item))
        {
            Console.WriteLine(entry + "hidden");
            continue;
        }
        // A gun whose price text is hidden is reported as owned. The lock, level bar and slot mark
        // are appended only when each is shown.
        entry += ShopScene.shown(item.priceBuy) ? "price " + item.priceBuy.text + " " + item.iconBuy.spriteName : "owned";
        entry += ShopScene.shown(item.gunLock) ? ", locked" : string.Empty;
        entry += ShopScene.shown(item.upgradeGunLevelDisplay) ? ", level bar " + width(item.upgradeGunLevelDisplay) : string.Empty;
        entry += ShopScene.shown(item.chamthan.transform) ? ", in a slot" : string.Empty;
        Console.WriteLine(entry);
    }
    // A box counts as highlighted when the sprite on its parent frame is exactly white. Box 1 is
    // tested first, so if both frames are white only box 1 is named.
    string highlighted = shop.gunBox1.transform.parent.GetComponent<tk2dSprite>().color.Equals(Color.white) ? "box 1" : shop.gunBox2.transform.parent.GetComponent<tk2dSprite>().color.Equals(Color.white) ? "box 2" : "no box";
    Console.WriteLine("loadout: " + highlighted + " highlighted, box 2 " + (ShopScene.shown(shop.gunBox2) ? "shown" : "hidden"));
    UpgradePopup upgrade = shop.upgradePopup;
    if (ShopScene.shown(upgrade))
    {
        Console.WriteLine("upgrade popup: " + upgrade.nameSung.text + ", price " + upgrade.cost.text + " " + upgrade.iconCost.spriteName + ", damage " + width(upgrade.damageOld) + " -> " + width(upgrade.damageNew) + ", fire rate " + width(upgrade.fRateOld) + " -> " + width(upgrade.fRateNew) + ", weight " + width(upgrade.weightOld) + " -> " + width(upgrade.weightNew));
    }
    UnlockEarlyPopup unlock = shop.unlockEarlyPopup;
    if (ShopScene.shown(unlock))
    {
        Console.WriteLine("unlock popup: " + unlock.nameSung.text + ", price " + unlock.cost.text + " " + unlock.iconCost.spriteName + ", damage " + width(unlock.damageOld) + ", fire rate " + width(unlock.fRateOld) + ", weight " + width(unlock.weightOld));
    }
    if (ShopScene.shown(scene.cashShop))
    {
        Console.WriteLine("cash shop: open on the " + (scene.cashShop.diamondShop.activeSelf ? "diamond" : "coin") + " tab");
    }
    pTutorAutoDestroy pointer = scene.pointer();
    // A shown pointer counts as over the upgrade popup when its upgradePopup field is set, which
    // regisTutor5 does. Any other shown pointer is reported as over the shop.
    Console.WriteLine("tutorial: " + (shop.firstEnterMapScreenOpacity != null ? "overlay" : "no overlay") + ", " + (pointer == null ? "no pointer" : pointer.upgradePopup != null ? "pointer over the upgrade popup" : "pointer over the shop") + ", buy/upgrade group z " + shop.fullBuyBtn.transform.position.z + ", popup upgrade button z " + upgrade.upgradeBtn.position.z);
    // Bodies are counted as HelpSpine children of heroBodyPos's parent. The gun slot of
    // currentHeroBody's skeleton prints empty while no attachment has been set.
    Console.WriteLine("hero: " + scene.heroBodyCount() + " body, holds " + shop.currentHeroBody.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.GetAttachment("gun"));
}

// The width is formatted with two decimals in the invariant culture, so the output does not depend
// on the machine's locale; for example 0.5 prints as 0.50.
static string width(tk2dClippedSprite bar)
{
    return bar.ClipRect.width.ToString("0.00", CultureInfo.InvariantCulture);
}
