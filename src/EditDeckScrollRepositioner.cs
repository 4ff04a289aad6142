/*
 * Centres the deck list on the deck the player last used, then syncs the page indicator to the
 * screen's selected deck number.
 */
using UnityEngine;

/// <summary>
/// スクロールリスト制御用.
/// </summary>
public class EditDeckScrollRepositioner : MonoBehaviour {

    public EditDeckListController m_EditDeckListController;
    public DeckPageChanger m_DeckPageChanger;

    void Awake()
    {
        m_EditDeckListController = this.GetComponent<EditDeckListController>();
        m_DeckPageChanger = (transform.parent.parent.FindChild("Paging")).GetComponent<DeckPageChanger>();
    }

	void OnEnable() {
	}

	void LateUpdate() {
	}

	public void recenterByLastUsedDeck() {
		UserData userServerData = calvonor.SingletonMono<ServerData>.instance.userData;
		// デッキメニューから来る前に使用していたデッキ
		int i_num = userServerData.lastUseDeckID;
		// Example: lastUseDeckID 3 looks up the child "03", the name EditDeckListController gives
		// deck 3's page.
		string focus = i_num.ToString("00");

		Transform usedDeck = transform.FindChild(focus);
		if(usedDeck!= null){
			m_EditDeckListController.UIWrapContent.SortAlphabetically();
			// Sorting first puts the pages in name order. Moving by the negative local position
			// brings the page to the view's origin, and Recenter snaps to it. The page indicator
			// is updated even when no page matched.
			m_EditDeckListController.UIScrollView.MoveRelative(-usedDeck.localPosition);
			m_EditDeckListController.UICenterOnChild.Recenter();
		}

		m_DeckPageChanger.changePage(m_EditDeckListController.myScreen.selectDeckNumber);
	}
}
