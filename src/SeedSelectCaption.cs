/*
 * Shows the FarmGrowthSeedList caption with the long background and back button.
 */
using UnityEngine;

public class SeedSelectCaption : CaptionBase
{
    protected override void setupCaption()
    {
        setCaptionImage("FarmGrowthSeedList");
        setCaptionBgLong();
        setBackButton("FarmGrowthSeedList");
    }
}
