/*
 * Shows the HomeGiftList caption with long background and back button.
 */
using UnityEngine;

public class HomeGiftCaption : CaptionBase
{

    protected override void setupCaption()
    {
        setCaptionImage("HomeGiftList");
        setCaptionBgLong();
        setBackButton("HomeGiftList");
    }
}
