/*
 * Shows the EtcInputSerialCode caption with the long background and back button.
 */
using UnityEngine;

public class EtcInputSerialCodeCaption : CaptionBase
{

    protected override void setupCaption()
    {
        setCaptionImage("EtcInputSerialCode");
        setBackButton("EtcInputSerialCode");
        setCaptionBgLong();
    }
}
