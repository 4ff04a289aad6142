/*
 * Shows the EtcHelp caption with long background and back button.
 */
using UnityEngine;

public class EtcHelpCaption : CaptionBase
{

    protected override void setupCaption()
    {
        setCaptionImage("EtcHelp");
        setCaptionBgLong();
        setBackButton("EtcHelp");
    }
}
