/*
 * Shows the EtcInviteCode caption with the long background and back button.
 */
using UnityEngine;

public class EtcInviteCodeCaption : CaptionBase
{

    protected override void setupCaption()
    {
        setCaptionImage("EtcInviteCode");
        setBackButton("EtcInviteCode");
        setCaptionBgLong();
    }
}
