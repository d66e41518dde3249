/*
 * The gun shop's object tree is built in memory. Each ControlGunShop, item and popup field is
 * wired to a child object of its own. Every object made through add is kept in order, so Start can
 * be sent once the tree is complete. The last steps of the constructor must keep their order:
 * prefabs are registered, then Start is sent, and finally the root is toggled so that OnEnable
 * runs with every field set. The public helpers then read the tree back by walking parents and
 * children.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Does the engine's part: lays out the gun shop as its Unity scene would, with the stand-ins in
/// stubs/, registers the prefabs that the code loads, delivers Start to every object as the first
/// frame does, then shows the shop as the screen controller does (hidden and shown again), so that
/// OnEnable previews the current gun. The start and the tests build the shop with this class.
/// </summary>
public class ShopScene
{
    /// <summary>
    /// This is the number of hero body prefabs; hero h is stored at heroBodyList[h - 1].
    /// </summary>
    public const int HERO_COUNT = 2;

    public readonly ControlGunShop shop;

    public readonly ChangeToCashShopPopup cashShop;

    /// <summary>
    /// Objects are listed in creation order. Each parent is added before its children and the root
    /// comes first, so Start reaches them in that order.
    /// </summary>
    private readonly List<GameObject> objects = new List<GameObject>();

    public ShopScene()
    {
        // The root is created active, so the AddComponent below already sends ControlGunShop its
        // Awake and OnEnable while every field is still unset. The toggle at the end of the
        // constructor is what delivers an OnEnable with the scene complete.
        GameObject root = add("GunShop", null);
        shop = root.AddComponent<ControlGunShop>();
        Transform list = add("list", root.transform).transform;
        // There are six items, one for each gun in ControlConfigGun. Ids run from 1 to 6, so gun i
        // sits at listItem[i - 1], which the gun tap in Program relies on.
        shop.listItem = new ItemGun[6];
        for (int id = 1; id <= shop.listItem.Length; id++)
        {
            ItemGun item = add<ItemGun>("gun" + id, list);
            item.id = id;
            item.controlGunShop = shop;
            item.bgItemGun = add<tk2dSprite>("bg", item.transform);
            item.imageGun = add<tk2dSprite>("image", item.transform);
            item.imageGun.SetSprite(id);
            item.upgradeGunLevelDisplay = add<tk2dClippedSprite>("levelBar", item.transform);
            item.priceBuy = add<tk2dTextMesh>("price", item.transform);
            item.iconBuy = add<tk2dSprite>("priceIcon", item.transform);
            item.gunLock = add<tk2dSprite>("lock", item.transform);
            item.chamthan = add("mark", item.transform);
            shop.listItem[id - 1] = item;
        }
        // Gun 1 starts as the active item because it is the gun a new game owns.
        shop.activeItemGun = shop.listItem[0];
        shop.nameGun = add<tk2dTextMesh>("name", root.transform);
        shop.damageS = add<tk2dClippedSprite>("damageBar", root.transform);
        shop.fRateS = add<tk2dClippedSprite>("fireRateBar", root.transform);
        shop.weightS = add<tk2dClippedSprite>("weightBar", root.transform);
        shop.heroBodyPos = add("heroBodyPos", add("hero", root.transform).transform).transform;
        shop.heroBodyList = new GameObject[HERO_COUNT];
        // Hero bodies are made with new GameObject rather than add. They therefore have no parent,
        // are not in objects and get no Start, and heroBodyCount never counts these originals.
        for (int hero = 1; hero <= HERO_COUNT; hero++)
        {
            GameObject body = new GameObject("heroBody" + hero);
            body.AddComponent<SkeletonAnimation>();
            body.AddComponent<HelpSpine>();
            shop.heroBodyList[hero - 1] = body;
        }
        shop.fullBuyBtn = add("buyUpgradeGroup", root.transform);
        // Only the group itself sits at world z -3. The buttons added after it keep their world z
        // of 0, because setting a parent keeps the world position; their localPosition becomes +3.
        shop.fullBuyBtn.transform.position = new Vector3(0f, 0f, -3f);
        shop.buybtn = add("buy", shop.fullBuyBtn.transform);
        shop.updateBtn = add("upgrade", shop.fullBuyBtn.transform);
        shop.typeIconBuyGun = add<tk2dSprite>("upgradeIcon", shop.updateBtn.transform);
        shop.fullBtn = add("full", shop.fullBuyBtn.transform);
        shop.fullBulletObject = add("ammo", root.transform);
        // The same applies here: the ammo texts below stay at world z 0, and only the ammo object
        // sits at -3.
        shop.fullBulletObject.transform.position = new Vector3(0f, 0f, -3f);
        shop.currentBulletNo = add<tk2dTextMesh>("held", shop.fullBulletObject.transform);
        shop.costBulletPackNo = add<tk2dTextMesh>("packPrice", shop.fullBulletObject.transform);
        shop.numberBulletInPackNo = add<tk2dTextMesh>("packSize", shop.fullBulletObject.transform);
        shop.unlimitBulletBtn = add("unlimitedAmmo", root.transform);
        shop.unlockEarlyBtn = add("unlockEarly", root.transform);
        shop.dayUnlockNormal = add<tk2dTextMesh>("unlockDay", root.transform);
        shop.gunBox1 = add<tk2dSprite>("box1", add<tk2dSprite>("frame1", root.transform).transform);
        shop.gunBox2 = add<tk2dSprite>("box2", add<tk2dSprite>("frame2", root.transform).transform);

        UpgradePopup upgradePopup = add<UpgradePopup>("upgradePopup", root.transform);
        upgradePopup.controlGunShop = shop;
        upgradePopup.imageSung = add<tk2dSprite>("image", upgradePopup.transform);
        upgradePopup.cost = add<tk2dTextMesh>("cost", upgradePopup.transform);
        upgradePopup.nameSung = add<tk2dTextMesh>("name", upgradePopup.transform);
        upgradePopup.iconCost = add<tk2dSprite>("costIcon", upgradePopup.transform);
        upgradePopup.damageOld = add<tk2dClippedSprite>("damageOld", upgradePopup.transform);
        upgradePopup.damageNew = add<tk2dClippedSprite>("damageNew", upgradePopup.transform);
        upgradePopup.fRateOld = add<tk2dClippedSprite>("fireRateOld", upgradePopup.transform);
        upgradePopup.fRateNew = add<tk2dClippedSprite>("fireRateNew", upgradePopup.transform);
        upgradePopup.weightOld = add<tk2dClippedSprite>("weightOld", upgradePopup.transform);
        upgradePopup.weightNew = add<tk2dClippedSprite>("weightNew", upgradePopup.transform);
        upgradePopup.upgradeBtn = add("upgradeButton", upgradePopup.transform).transform;
        // localPosition is used instead of position, so the button sits at -3 relative to the
        // popup. The popup's own world z is 0, so upgradeBtn.position.z reads -3.
        upgradePopup.upgradeBtn.localPosition = new Vector3(0f, 0f, -3f);
        shop.upgradePopup = upgradePopup;

        UnlockEarlyPopup unlockEarlyPopup = add<UnlockEarlyPopup>("unlockEarlyPopup", root.transform);
        unlockEarlyPopup.controlGunShop = shop;
        unlockEarlyPopup.imageSung = add<tk2dSprite>("image", unlockEarlyPopup.transform);
        unlockEarlyPopup.cost = add<tk2dTextMesh>("cost", unlockEarlyPopup.transform);
        unlockEarlyPopup.nameSung = add<tk2dTextMesh>("name", unlockEarlyPopup.transform);
        unlockEarlyPopup.iconCost = add<tk2dSprite>("costIcon", unlockEarlyPopup.transform);
        unlockEarlyPopup.damageOld = add<tk2dClippedSprite>("damage", unlockEarlyPopup.transform);
        unlockEarlyPopup.fRateOld = add<tk2dClippedSprite>("fireRate", unlockEarlyPopup.transform);
        unlockEarlyPopup.weightOld = add<tk2dClippedSprite>("weight", unlockEarlyPopup.transform);
        shop.unlockEarlyPopup = unlockEarlyPopup;

        shop.listGunPopup = add<ListGunPopup>("listGunPopup", root.transform);
        shop.listGunPopup.controlGunShop = shop;
        shop.parentTutor = add("tutor", root.transform).transform;

        // The cash shop, screen controller and sound object have no parent, so leaving the shop
        // does not hide them. The cash shop starts hidden, yet it still receives Start, because
        // SendMessage does not look at activeSelf.
        cashShop = add<ChangeToCashShopPopup>("cashShopPopup", null);
        cashShop.coinShop = add("coinTab", cashShop.transform);
        cashShop.diamondShop = add("diamondTab", cashShop.transform);
        cashShop.gameObject.SetActive(value: false);
        ShopScreenControlScript screen = add<ShopScreenControlScript>("shopScreen", null);
        screen.changeToCashShopPopup = cashShop;
        // shopControl is set here so it already holds the screen when Start and the final OnEnable
        // reach the root.
        root.AddComponent<RegisControlShopScriptComponent>().shopControl = screen;
        // AddComponent sends SoundManager's Awake at once, which sets SoundManager.Instance. The
        // source and clip are set right after, so soundBtnClick has both.
        SoundManager sound = add<SoundManager>("sound", null);
        sound.audioSource = sound.gameObject.AddComponent<AudioSource>();
        sound.btnClick = new AudioClip();

        // The prefabs are registered before Start and the toggle, so any Resources.Load made from
        // them finds these. A path that is not registered throws in the stub's dictionary lookup.
        Resources.Register("blackOpacity", new GameObject("blackOpacity"));
        GameObject pointer = new GameObject("pTut");
        pointer.AddComponent<pTutorAutoDestroy>();
        // Instantiate copies each component, so a copy's regisTutor4 or regisTutor5 sets fields on
        // the copy and never on this prefab.
        Resources.Register("Pearl/pTut", pointer);

        // Only objects made through add receive Start. The hero bodies and the two prefabs are not
        // in the list.
        foreach (GameObject gameObject in objects)
        {
            gameObject.SendMessage("Start");
        }
        // The root is already active, so SetActive(true) alone would send nothing. Going through
        // false first makes OnEnable reach the root's components now that every field is set.
        root.SetActive(value: false);
        root.SetActive(value: true);
    }

    /// <summary>
    /// The tutorial pointer that is shown, over the upgrade popup before the shop's own; null if none.
    /// </summary>
    public pTutorAutoDestroy pointer()
    {
        // The upgrade popup is searched first, so when both parents hold a shown pointer, the one
        // on the popup is returned.
        foreach (Transform parent in new Transform[] { shop.upgradePopup.transform, shop.parentTutor })
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                pTutorAutoDestroy found = parent.GetChild(i).GetComponent<pTutorAutoDestroy>();
                // Destroy detaches a pointer from its parent, so a tapped pointer is no longer
                // among these children.
                if (found != null && shown(found))
                {
                    return found;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The hero bodies standing beside heroBodyPos.
    /// </summary>
    public int heroBodyCount()
    {
        int count = 0;
        // Children are counted under the "hero" object. heroBodyPos sits there too but carries no
        // HelpSpine, so it is never counted.
        for (int i = 0; i < shop.heroBodyPos.parent.childCount; i++)
        {
            if (shop.heroBodyPos.parent.GetChild(i).GetComponent<HelpSpine>() != null)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Whether a part is on screen: it and every parent above it are active.
    /// </summary>
    public static bool shown(Component part)
    {
        // The walk goes up to the root, and any inactive ancestor hides the part. For example, an
        // item whose list root is inactive reads hidden even when its own flag is true.
        for (Transform t = part.transform; t != null; t = t.parent)
        {
            if (!t.gameObject.activeSelf)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Every scene object passes through here, so it is both parented, which makes it reachable by
    /// GetChild, and kept for the Start pass.
    /// </summary>
    private GameObject add(string name, Transform parent)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.parent = parent;
        objects.Add(gameObject);
        return gameObject;
    }

    private T add<T>(string name, Transform parent) where T : Component, new()
    {
        return add(name, parent).AddComponent<T>();
    }
}
