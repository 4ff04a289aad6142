/*
 * Shows the FarmRecoveryTop caption with the long background and back button.
 */
using UnityEngine;

public class RecoveryTopCaption : CaptionBase
{

    protected override void setupCaption()
    {
        setCaptionImage("FarmRecoveryTop");
        setCaptionBgLong();
        setBackButton("FarmRecoveryTop");
    }
}
