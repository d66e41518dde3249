using UnityEngine;

/// <summary>
/// Filters the shop list: list 1 shows the coin guns, list 2 the gem-only guns.
/// </summary>
public class ListGunPopup : MonoBehaviour
{
    public ControlGunShop controlGunShop;

    public void setupGunItem(int indexPopup)
    {
        foreach (ItemGun item in controlGunShop.listItem)
        {
            item.gameObject.SetActive(value: ControlConfigGun.getDataGun(item.id).IsOnlyBuyGem == (indexPopup == 2));
        }
    }
}
