/*
 * Builds and drives the horizontal list of deck pages on the edit screen. initialize adds the
 * scroll repositioner, clones the MemberSetting template once per deck in ServerData, centres on
 * the last used deck and initialises the deck number updater. The left and right buttons scroll by
 * one page, and the release button clears the selected deck; each then refreshes
 * SelectDeckNumberUpdater. Deck pages are found later by child name, which is the deckId formatted
 * as two digits.
 */
using UnityEngine;

public class EditDeckListController : HorizontalListController {

    public EditDeckItem m_CloneDeck;

    public SelectDeckNumberUpdater m_SelectDeckNumberUpdater;
    public EditDeckStatus m_DeckStatusLabelSetter;
    public EditDeckScrollRepositioner m_EditDeckScrollRepositioner;    
    
    public EditDeckItem[] m_DeckItemArray;

    private UIButton m_SelectPlayerDeckLeftButton;
    private UIButton m_SelectPlayerDeckRightButton;
    private UIButton m_AllReleaseButton;

    private CharaEditDeckScreen m_MyScreen;

    public UIButton deckLeftButton { get { return m_SelectPlayerDeckLeftButton; } }
    public UIButton deckRightButton { get { return m_SelectPlayerDeckRightButton; } }
    public UIButton allReleaseButton { get { return m_AllReleaseButton; } }
    public CharaEditDeckScreen myScreen { get { return m_MyScreen; } }

    override protected void Awake()
    {
        base.Awake();

        // The status, paging buttons and release button are looked up two levels above the list.
        Transform root = this.transform.parent.parent;
        m_DeckStatusLabelSetter = (root.FindChild("DeckStatus")).GetComponent<EditDeckStatus>();
        m_SelectDeckNumberUpdater = this.gameObject.AddComponent<SelectDeckNumberUpdater>();
        m_SelectPlayerDeckLeftButton = (root.FindChild("SelectPlayerDeckLeft")).GetComponent <UIButton>();
        m_SelectPlayerDeckRightButton = (root.FindChild("SelectPlayerDeckRight")).GetComponent<UIButton>();
        m_AllReleaseButton = (root.FindChild("AllRelease")).GetComponent<UIButton>();
        m_MyScreen = GameObject.Find("CharaEditDeckSD.psd").GetComponent<CharaEditDeckScreen>();

        // Each button handler performs its action and then plays the shared tap sound.
        CommonSEPlayer se = CommonSEPlayer.findComponent();
        EventDelegate.Set(m_AllReleaseButton.onClick, () => {
            allRelease();
            se.playTap();
        });

        EventDelegate.Set(m_SelectPlayerDeckLeftButton.onClick, () => {
            prevPage();
            se.playTap();
        });

        EventDelegate.Set(m_SelectPlayerDeckRightButton.onClick, () => {
            nextPage();
            se.playTap();
        });

    }

	public void initialize() {
        // The repositioner looks pages up by name, so deckListCreate must build them before
        // recenterByLastUsedDeck runs.
        m_EditDeckScrollRepositioner = this.gameObject.AddComponent<EditDeckScrollRepositioner>();
        
        deckListCreate();

        m_EditDeckScrollRepositioner.recenterByLastUsedDeck();

        m_SelectDeckNumberUpdater.initialize();
    }

    // デッキ内容の更新(キャラ選択の画面から戻ってきたときはコレ）
	public void updateDeck() {
        this.setDeckData();
        m_DeckStatusLabelSetter.setLabel();
	}

    public void loadIcon()
    {
        for (int i = 0; i < m_DeckItemArray.Length; i++)
        {
            m_DeckItemArray[i].loadIcon();
        }
    }

	void deckListCreate()
    {
        // MemberSetting serves as a template: the components are added to it once, it is cloned
        // per deck, and then it is hidden so only the clones show.
        m_CloneDeck = (transform.parent.parent.FindChild("MemberSetting")).gameObject.AddComponent<EditDeckItem>();
        m_CloneDeck.gameObject.AddComponent<EditDeckLeaderChanger>();
        m_CloneDeck.gameObject.AddComponent<EditDeckAllRelease>();

        m_DeckItemArray = new EditDeckItem[GlobalDefine.DECK_SLOT_CAP];
        DeckHolder deckList = calvonor.SingletonMono<ServerData>.instance.userDeckData;
		for( int i=0; i<deckList.deckList.Count; i++ )
        {
			EditDeckItem deckItem = MonoBehaviour.Instantiate(m_CloneDeck) as EditDeckItem;
			deckItem.transform.parent = transform;
			deckItem.transform.localScale = Vector3.one;
			deckItem.transform.localPosition = Vector3.zero;
			// Naming each clone with its deckId, so deck 3 becomes "03", lets setDeckData,
			// allRelease and the repositioner find it with FindChild.
			deckItem.name = deckList.deckList[i].deckId.ToString("00");

            deckItem.initialize(deckList.deckList[i].deckId);
			deckItem.setData( deckList.deckList[i] );
            m_DeckItemArray[i] = deckItem;
		}

		m_CloneDeck.gameObject.SetActive( false );
	}

	public void setDeckData() {
		DeckHolder deckList = calvonor.SingletonMono<ServerData>.instance.userDeckData;

		foreach( DeckData itr in deckList.deckList ) {
			// Decks without a matching child are skipped, and icons are reloaded on every page
			// afterwards.
			Transform deckObj = transform.FindChild(itr.deckId.ToString("00"));
			if( deckObj ) {
				deckObj.gameObject.GetComponent<EditDeckItem>().setData(itr);
			}
		}
        this.loadIcon();
	}

	public void reposition() {
		m_EditDeckScrollRepositioner.recenterByLastUsedDeck();
	}
	public	void allRelease(){
        int i_num = m_MyScreen.selectDeckNumber;

		// Finds the page named after the selected deck number, clears it through its
		// EditDeckAllRelease, and then refreshes the number updater.
		Transform item = transform.FindChild(i_num.ToString("00"));
		EditDeckAllRelease allRelease = item.gameObject.GetComponent<EditDeckAllRelease>();
		allRelease.allRelease();
        m_SelectDeckNumberUpdater.setDeckData();
	}

    public void nextPage()
    {
        // Shifts the view 450 units left, and Recenter then snaps to the nearest page before the
        // deck number is refreshed.
        m_ScrollView.MoveRelative(new Vector3(-450f, 0.0f, 0.0f));
        m_CenterOnChild.Recenter();

        m_SelectDeckNumberUpdater.setDeckData();
    }

    public void prevPage()
    {
        // Works like nextPage, but shifts 450 units right.
        m_ScrollView.MoveRelative(new Vector3(450f, 0.0f, 0.0f));
        m_CenterOnChild.Recenter();

        m_SelectDeckNumberUpdater.setDeckData();
    }
}
