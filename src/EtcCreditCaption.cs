/*
 * Shows the EtcCredit caption with long background and back button.
 */
using UnityEngine;

public class EtcCreditCaption : CaptionBase
{

    protected override void setupCaption()
    {
        setCaptionImage("EtcCredit");
        setCaptionBgLong();
        setBackButton("EtcCredit");
    }
}
