using UnityEngine;

/// <summary>
/// Flags kept in PlayerPrefs. A flag set here is made lasting by the next ConfigGame.Save().
/// </summary>
public class Prefs
{
    private const string KEY_FIRST_ENTER_SHOP_SCREEN = "firstEnterShopScreen";

    private static Prefs instance;

    public static Prefs Instance()
    {
        if (instance == null)
        {
            instance = new Prefs();
        }
        return instance;
    }

    /// <summary>
    /// True once the first-visit tutorial of the shop is done.
    /// </summary>
    public bool isFirstEnterShopScreen()
    {
        return PlayerPrefs.GetInt(KEY_FIRST_ENTER_SHOP_SCREEN) == 1;
    }

    public void setFirstEnterShopScreen()
    {
        PlayerPrefs.SetInt(KEY_FIRST_ENTER_SHOP_SCREEN, 1);
    }
}
