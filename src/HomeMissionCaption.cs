/*
 * Shows the HomeMissionList caption with the long background and back button.
 */
using UnityEngine;

public class HomeMissionCaption : CaptionBase
{

    protected override void setupCaption()
    {
        setCaptionImage("HomeMissionList");
        setCaptionBgLong();
        setBackButton("HomeMissionList");
    }
}
