/*
 * Shows the DeckSelectLeader caption with the long background and back button.
 */
using UnityEngine;

public class DeckSelectLeaderCaption : CaptionBase
{

    protected override void setupCaption()
    {

        setCaptionImage("DeckSelectLeader");
        setCaptionBgLong();
        setBackButton("DeckSelectLeader");
    }
}
