/*
 * Shows the CharaTop caption on the long background, without back button.
 */
using UnityEngine;

public class CharaTopCaption : CaptionBase
{

    protected override void setupCaption()
    {
        setCaptionImage("CharaTop");
        setCaptionBgLong();
    }
}
