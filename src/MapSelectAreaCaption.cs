/*
 * Shows the BattleMapSelectArea caption on the long background, no back button.
 */
using UnityEngine;

public class MapSelectAreaCaption : CaptionBase
{

    protected override void setupCaption()
    {
        setCaptionImage("BattleMapSelectArea");
        setCaptionBgLong();
    }
}
