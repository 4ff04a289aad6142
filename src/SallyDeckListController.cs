/*
 * Horizontal wrapping list of the player's decks in the sally window. Awake adds the list
 * components and hooks the arrow buttons found two levels up. initialize clones a template
 * SallyPlayerDeck for each server deck, names each clone by its two-digit deck id, hides the
 * template and centers the last used deck. Arrow paging and finished drags recenter the list, tell
 * the centered deck to update the page indicator and record its id.
 */
using UnityEngine;

public class SallyDeckListController : HorizontalListController
{
	public SallyPlayerDeck m_PlayerDeck;

	private UIPanel m_Panel;
	private UIButton m_SelectPlayerDeckRightButton;
	private UIButton m_SelectPlayerDeckLeftButton;

	private int m_CenterDeckId;

	protected override void Awake()
	{
		// The template is found by name in the whole scene; it is only a clone source and is
		// deactivated in initialize.
		m_PlayerDeck = GameObject.Find("SallyPlayerDeck").gameObject.AddComponent<SallyPlayerDeck>();

		m_WrapContent = gameObject.AddComponent<UIWrapContent>();
		m_CenterOnChild = gameObject.AddComponent<UICenterOnChild>();
		m_CenterOnTarget = gameObject.AddComponent<CenterOnTarget>();

		m_Panel = transform.parent.GetComponent<UIPanel>();
		m_ScrollView = transform.parent.GetComponent<UIScrollView>();
		m_SelectPlayerDeckLeftButton = transform.parent.parent.FindChild( "SelectPlayerDeckLeft" ).GetComponent<UIButton>();
		m_SelectPlayerDeckRightButton = transform.parent.parent.FindChild( "SelectPlayerDeckRight" ).GetComponent<UIButton>();

		EventDelegate.Set( m_SelectPlayerDeckLeftButton.onClick, () =>
		{
			prevPage();
			CommonSEPlayer.findComponent().playTap();
		});
		EventDelegate.Set( m_SelectPlayerDeckRightButton.onClick, () =>
		{
			nextPage();
			CommonSEPlayer.findComponent().playTap();
		});
	}

	public void startTutorial()
	{
		m_SelectPlayerDeckRightButton.setColliderEnaibled( false );
		m_SelectPlayerDeckLeftButton.setColliderEnaibled( false );

		transform.Find( "00" ).GetComponent<SallyPlayerDeck>().startTutorial();
	}

	public void initialize()
	{
		// The root takes the template's position, and SetRect below clips around that same point.
		transform.localPosition = m_PlayerDeck.transform.localPosition;

		var leftButtonPanel = m_SelectPlayerDeckLeftButton.gameObject.AddComponent<UIPanel>();
		var rightButtonPanel = m_SelectPlayerDeckRightButton.gameObject.AddComponent<UIPanel>();
		// Buttons at 5 draw above the list panel at 4, which is above the window at 3.
		leftButtonPanel.depth = 5;
		rightButtonPanel.depth = 5;

		m_Panel.depth = 4;
		m_Panel.clipping = UIDrawCall.Clipping.SoftClip;
		// A 515 by 325 soft-clipped area centered on the list position.
		m_Panel.SetRect( transform.localPosition.x, transform.localPosition.y, 515, 325 );
		m_ScrollView.disableDragIfFits = true;

		// With items 600 apart, an arrow press moves 450: the neighbour ends 150 from center and
		// the old deck 450, so Recenter snaps to the neighbour.
		m_WrapContent.itemSize = 600;
		m_WrapContent.cullContent = false;
		m_CenterOnChild.nextPageThreshold = 200;
		m_CenterOnTarget.m_ScrollView = m_ScrollView.gameObject;

		// Initialized first so each clone copies the components this adds, such as the slot items
		// and the drag collider.
		m_PlayerDeck.initialize();
		DeckHolder playerDecks = calvonor.SingletonMono<ServerData>.instance.userDeckData;
		foreach( DeckData i_DeckData in playerDecks.deckList )
		{
			// Each clone keeps the template's m_PageChanger, because references to objects outside
			// the cloned hierarchy are copied as they are, so all decks drive one indicator.
			var newPlayerDeck = Instantiate( m_PlayerDeck ) as SallyPlayerDeck;
			newPlayerDeck.transform.parent = transform;
			newPlayerDeck.transform.localScale = Vector3.one;
			newPlayerDeck.transform.localPosition = Vector3.zero;
			// Deck id 3 gives "03"; recenterByLastUsedDeck and startTutorial find decks by this
			// name.
			newPlayerDeck.name = i_DeckData.deckId.ToString("00");
			newPlayerDeck.load( i_DeckData );
		}
		m_PlayerDeck.gameObject.SetActive( false );

		InitList();
		m_ScrollView.onDragFinished += changePage;

		recenterByLastUsedDeck();
	}

	public void recenterByLastUsedDeck()
	{
		UserData userData = calvonor.SingletonMono<ServerData>.instance.userData;
		int deckId = userData.lastUseDeckID;
		string objname = deckId.ToString("00");
		// If no deck has that name the list is not moved, but m_CenterDeckId is still set to the
		// last used id.
		Transform transform = base.transform.Find ( objname );
		if( transform )
		{
			// ソート
			m_WrapContent.SortAlphabetically();
			// 先頭に持って行く
			m_ScrollView.MoveRelative( -transform.localPosition );
			// 該当デッキを中央に
			m_CenterOnChild.CenterOn( transform );
			m_CenterOnChild.Recenter();
		}
		m_CenterDeckId = deckId;

		centerDeck.m_PageChanger.changePage( deckId );
	}

	public void changePage()
	{
		var targetDeck = centerDeck;
		targetDeck.changePage();
		m_CenterDeckId = targetDeck.deckId;
	}

	public void nextPage()
	{
		// Negative x moves the content left, so the deck to the right comes to the center.
		m_ScrollView.MoveRelative( new Vector3( -450, 0, 0 ) );
		m_CenterOnChild.Recenter();
		changePage();
	}
	public void prevPage()
	{
		m_ScrollView.MoveRelative( new Vector3( 450, 0, 0 ) );
		m_CenterOnChild.Recenter();
		changePage();
	}

	public int centerDeckId
	{
		get{ return m_CenterDeckId; }
	}
	public SallyPlayerDeck centerDeck
	{
		// Read from UICenterOnChild's centered object at the moment of the call.
		get{ return m_CenterOnChild.centeredObject.GetComponent<SallyPlayerDeck>(); }
	}
}
