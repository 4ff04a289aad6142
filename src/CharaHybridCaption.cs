/*
 * Shows the CharaCharaHybrid caption with the long background and back button.
 */
using UnityEngine;

public class CharaHybridCaption : CaptionBase
{
    protected override void setupCaption()
    {
        setCaptionImage("CharaCharaHybrid");
        setCaptionBgLong();
        setBackButton("CharaCharaHybrid");
    }
}
