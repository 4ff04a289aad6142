/*
 * Fills the status labels for the last used deck: its name, the remaining mana against the cost
 * cap, and a two-digit deck number. An over-cap marker is shown when the deck costs more than the
 * cap.
 */
using UnityEngine;

public class DeckStatusLabelSetter : MonoBehaviour {
    public CharaEditDeckScreen m_CharaEditDeckScreen;
    public UILabel m_TotalMana;
    public UILabel m_DeckName;
    public UILabel m_DeckNumber;
    public GameObject m_DeckCapOver;

	void Awake () {
        m_CharaEditDeckScreen = transform.parent.parent.GetComponent<CharaEditDeckScreen>();
        m_TotalMana = transform.FindChild("ManaNum").GetComponent<UILabel>();
	}

    public void setLabel () {

        ServerData serverData = calvonor.SingletonMono<ServerData>.instance;
        int deckNum = serverData.userData.lastUseDeckID;
        DeckData deckData = serverData.userDeckData.deckList[deckNum];

        int totalCost = deckData.totalCost;
        m_DeckName.text = deckData.deckName;
        // Shows cap minus cost, then the cap: a cap of 50 and a total cost of 42 give "8/50", and
        // an over-cap deck shows a negative first number.
        m_TotalMana.text = (serverData.userData.deckCostCap - totalCost).ToString() + "/" + serverData.userData.deckCostCap;
        // deckNum is zero-based, so deck 0 is labelled デッキ01.
        m_DeckNumber.text = "デッキ" + (deckNum + 1).ToString("00");

        deckCostCapOverCheck(totalCost);
    }

    private void deckCostCapOverCheck(int totalCost)
    {
        // The marker is hidden first and turned on only when cost strictly exceeds the cap, so a
        // cost equal to the cap shows no marker.
        m_DeckCapOver.SetActive(false);
        if (calvonor.SingletonMono<ServerData>.instance.userData.deckCostCap < totalCost)
        {
            m_DeckCapOver.SetActive(true);
        }
    }
}
