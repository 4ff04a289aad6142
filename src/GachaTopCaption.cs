/*
 * Shows the GachaTop caption on the long background, no back button.
 */
using UnityEngine;

public class GachaTopCaption : CaptionBase
{

    protected override void setupCaption()
    {
        setCaptionImage("GachaTop");
        setCaptionBgLong();
    }
}
