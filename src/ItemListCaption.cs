/*
 * Shows the ShopHavingItemList caption with the long background and back button.
 */
using UnityEngine;

public class ItemListCaption : CaptionBase
{

    protected override void setupCaption()
    {
        setCaptionImage("ShopHavingItemList");
        setCaptionBgLong();
        setBackButton("ShopHavingItemList");
    }
}
