/*
 * Shows the EtcSetting caption with long background and back button.
 */
using UnityEngine;

public class EtcSettingCaption : CaptionBase
{

    protected override void setupCaption()
    {
        setCaptionImage("EtcSetting");
        setCaptionBgLong();
        setBackButton("EtcSetting");
    }
}
