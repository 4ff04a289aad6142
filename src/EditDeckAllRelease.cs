/*
 * Detaches cards from the slots of the deck held by the sibling EditDeckItem, then refreshes card
 * data, icons, the leader mark and the status labels. On the deck whose id equals
 * GlobalDefine.HOME_SHOW_DECK_INDEX, the leader's slot keeps its card.
 */
using UnityEngine;

public class EditDeckAllRelease : MonoBehaviour {
    public EditDeckLeaderChanger m_EditDeckLeaderChanger;
    public EditDeckItem m_EditDeckItem;
    public EditDeckStatus m_DeckStatus;

	void Awake () {
        // References set in the inspector are kept; only missing ones are looked up, and the
        // status comes from a DeckStatus child of the parent.
        if(m_EditDeckLeaderChanger == null) { m_EditDeckLeaderChanger = this.GetComponent<EditDeckLeaderChanger>(); }
        if(m_EditDeckItem == null) { m_EditDeckItem = this.GetComponent<EditDeckItem>(); }
        if(m_DeckStatus == null) { m_DeckStatus = transform.parent.FindChild("DeckStatus").GetComponent<EditDeckStatus>(); }
	}

    public void allRelease() {
        DeckData deckData = m_EditDeckItem.DeckData;
        for (int i = 0; i < deckData.uniqueId.Length; i++) {
            if (deckData.deckId == GlobalDefine.HOME_SHOW_DECK_INDEX) {
                // With five slots and leader 2 on that deck, slots 0, 1, 3 and 4 are detached and
                // slot 2 keeps its card.
                if (i != deckData.deckLeader) {
                    deckData.detachCard(i);
                }
            } else {
                deckData.detachCard(i);
            }
            
        }
        // Slot data is reloaded from the changed DeckData before icons and the leader mark are
        // redrawn and the labels recalculated.
        m_EditDeckItem.setCardData();
        m_EditDeckItem.loadIcon();
        m_EditDeckLeaderChanger.leaderSet();
        m_DeckStatus.setLabel();
    }



}
