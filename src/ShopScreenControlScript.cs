using UnityEngine;

/// <summary>
/// The shop screen's controller; the gun shop opens the cash shop popup through it.
/// </summary>
public class ShopScreenControlScript : MonoBehaviour
{
    public ChangeToCashShopPopup changeToCashShopPopup;
}
