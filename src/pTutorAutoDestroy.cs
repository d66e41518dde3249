using UnityEngine;

/// <summary>
/// The tutorial pointer, prefab "Pearl/pTut". It is registered to the screen whose step it shows;
/// tapping it runs that step and destroys the pointer.
/// </summary>
public class pTutorAutoDestroy : MonoBehaviour
{
    public ControlGunShop controlGunShop;

    public UpgradePopup upgradePopup;

    public void regisTutor4(ControlGunShop control)
    {
        controlGunShop = control;
    }

    public void regisTutor5(UpgradePopup popup)
    {
        upgradePopup = popup;
    }

    public void click()
    {
        if (controlGunShop != null)
        {
            controlGunShop.clickTutor4();
        }
        if (upgradePopup != null)
        {
            upgradePopup.clickTutor5();
        }
        UnityEngine.Object.Destroy(base.gameObject);
    }
}
