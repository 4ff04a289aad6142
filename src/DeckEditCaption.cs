/*
 * Shows the DeckEditDeck caption and back button, with no background picked.
 */
using UnityEngine;

public class DeckEditCaption : CaptionBase
{

    protected override void setupCaption()
    {
        setCaptionImage("DeckEditDeck");
        setBackButton("DeckEditDeck");
    }
}
