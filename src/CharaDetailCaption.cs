/*
 * Shows the CommonCharaDetail caption with the long background and back button.
 */
using UnityEngine;

public class CharaDetailCaption : CaptionBase
{
    protected override void setupCaption()
    {
        setCaptionImage("CommonCharaDetail");
        setCaptionBgLong();
        setBackButton("CommonCharaDetail");
    }
}
