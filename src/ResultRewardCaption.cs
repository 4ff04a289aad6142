/*
 * Shows the BattleResultReward caption on the long background, with no back button, then fills its
 * ResultPlayerDeckName label with the last used deck's name.
 */
using UnityEngine;

public class ResultRewardCaption : CaptionBase
{
    protected override void setupCaption()
    {
        setCaptionImage("BattleResultReward");
        setCaptionBgLong();
        // Must follow setCaptionImage, which sets the m_Caption this reads.
        setDeckName();
    }

    void setDeckName()
    {
        UILabel deckName = m_Caption.transform.FindChild("ResultPlayerDeckName").GetComponent<UILabel>();

        string displayName = calvonor.SingletonMono<ServerData>.instance.userDeckData.getLastUseDeck().deckName;
        deckName.text = displayName;
    }
}
