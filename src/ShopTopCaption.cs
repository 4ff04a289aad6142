/*
 * Shows the ShopTop caption on the long background, no back button.
 */
using UnityEngine;

public class ShopTopCaption : CaptionBase
{

    protected override void setupCaption()
    {
        setCaptionImage("ShopTop");
        setCaptionBgLong();
    }
}
