/*
 * Shows the HomeRanking caption with long background and back button.
 */
using UnityEngine;

public class HomeRankingCaption : CaptionBase
{
    protected override void setupCaption()
    {
        setCaptionImage("HomeRanking");
        setCaptionBgLong();
        setBackButton("HomeRanking");
    }
}
