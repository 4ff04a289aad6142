/*
 * Shows the ShopCoinShopList caption with the long background and back button.
 */
using UnityEngine;

public class CoinShopCaption : CaptionBase
{

    protected override void setupCaption()
    {
        setCaptionImage("ShopCoinShopList");
        setCaptionBgLong();
        setBackButton("ShopCoinShopList");
    }
}
