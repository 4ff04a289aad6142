/*
 * Shows the EtcProfile caption with long background and back button.
 */
using UnityEngine;

public class EtcProfileCaption : CaptionBase
{

    protected override void setupCaption()
    {
        setCaptionImage("EtcProfile");
        setCaptionBgLong();
        setBackButton("EtcProfile");
    }
}
