/*
 * Shows the DeckSelectDeckList caption with the long background and back button.
 */
using UnityEngine;

public class DeckSelectDeckListCaption : CaptionBase
{
    protected override void setupCaption()
    {
        setCaptionImage("DeckSelectDeckList");
        setCaptionBgLong();
        setBackButton("DeckSelectDeckList");
    }
}
