using UnityEngine;

/// <summary>
/// The cash shop popup, where coins and gems are bought for money. That buying is a billing
/// service that is not rebuilt here: show only opens the popup on the asked tab.
/// </summary>
public class ChangeToCashShopPopup : MonoBehaviour
{
    public GameObject coinShop;

    public GameObject diamondShop;

    public void show(bool haveToShowDiamondShop)
    {
        base.gameObject.SetActive(value: true);
        diamondShop.SetActive(haveToShowDiamondShop);
        coinShop.SetActive(!haveToShowDiamondShop);
    }
}
