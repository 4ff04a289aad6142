/*
 * Shows the EtcTop caption with long background and back button.
 */
using UnityEngine;

public class EtcTopCaption : CaptionBase
{

    protected override void setupCaption()
    {
        setCaptionImage("EtcTop");
        setCaptionBgLong();
        setBackButton("EtcTop");
    }
}
