/*
 * Shows the ShopItemShopList caption with the long background and back button.
 */
using UnityEngine;

public class ItemShopCaption : CaptionBase
{

    protected override void setupCaption()
    {
        setCaptionImage("ShopItemShopList");
        setCaptionBgLong();
        setBackButton("ShopItemShopList");
    }
}
