using UnityEngine;

/// <summary>
/// Sits on the shop's object and hands ControlGunShop the shop screen's controller.
/// </summary>
public class RegisControlShopScriptComponent : MonoBehaviour
{
    public ShopScreenControlScript shopControl;
}
