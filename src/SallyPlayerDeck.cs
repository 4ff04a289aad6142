/*
 * One deck page in the sally deck list. initialize looks up the name, number and background
 * children, makes the background drag the scroll view, wires the edit button and adds a
 * SallyPlayerDeckItem to each numbered slot; load fills them from a DeckData. Editing sends every
 * deck to the server with this one as last used; unless WebAPI's pushDialogDispose is then set, it
 * saves the selected stage and loads the chara scene with a return path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class SallyPlayerDeck : MonoBehaviour
{
	private UIButton m_EditDeckButton;
	public UILabel m_DeckName;
	public UILabel m_DeckNo;
	public SallyPlayerDeckItem[] m_DeckItem;

	private UISprite m_DeckBg;

	private int m_DeckId;
	public DeckPageChanger m_PageChanger;

	public void initialize()
	{
		m_DeckName = transform.Find( "SallyPlayerDeckName" ).GetComponent<UILabel>();

		m_DeckNo = transform.Find( "SallyPlayerDeckNo" ).GetComponent<UILabel>();

		m_DeckBg = transform.Find( "MemberSettingBgFrame" ).GetComponent<UISprite>();
		// The collider matches the background size so drags on it reach UIDragScrollView.
		m_DeckBg.gameObject.AddComponent< BoxCollider > ().size = new Vector3( m_DeckBg.width, m_DeckBg.height );
		m_DeckBg.gameObject.AddComponent< UIDragScrollView > ();

		m_EditDeckButton = transform.FindChild("EditDeck").GetComponent<UIButton>();
		EventDelegate.Set( m_EditDeckButton.onClick, () =>
		{
			// moveToChara runs only after the request ends; the tap sound plays at once.
			StartCoroutine( requestEditDeckAPI(moveToChara) );
			CommonSEPlayer.findComponent().playTap();
		});

		// カードコンテンツ
		m_DeckItem = new SallyPlayerDeckItem[GlobalDefine.DECK_CARD_MAX];
		for( int i = 0; i < m_DeckItem.Length; i++ )
		{
			string numStr = (i + 1).ToString( "00" );
			m_DeckItem[i] = transform.Find( "SallyPlayerDeckItem" + numStr ).gameObject.AddComponent<SallyPlayerDeckItem>();
		}

		// Run on the template, this adds one DeckPageChanger to the Paging object beside it.
		m_PageChanger = transform.parent.transform.Find("Paging").gameObject.AddComponent<DeckPageChanger>();
	}

	public void startTutorial()
	{
		var editDeckButton = transform.FindChild("EditDeck").GetComponent<UIButton>();
		editDeckButton.setEnabled( false );

		// startTutorial needs initialize first, since it reads m_DeckItem and the drag component
		// added there.
		transform.Find( "MemberSettingBgFrame" ).GetComponent<UIDragScrollView> ().enabled = false;

		// カードコンテンツ
		for( int i = 0; i < m_DeckItem.Length; i++ )
		{
			m_DeckItem[i].m_ThumbObj.thumbObj.iconButton.button.setColliderEnaibled( false );
			m_DeckItem[i].m_ThumbObj.thumbObj.emptyButton.button.setColliderEnaibled( false );
		}
	}
	

	public void load( DeckData i_DeckData )
	{
		m_DeckId = i_DeckData.deckId;
		// The shown number is the id plus one: deck id 0 shows "No.1"; the "0" format adds no
		// padding.
		int deckIndex = i_DeckData.deckId + 1;
		m_DeckNo.text = "No." + deckIndex.ToString( "0" );
		m_DeckName.text = i_DeckData.deckName;

		int i_CardMax = GlobalDefine.DECK_CARD_MAX;

		CardData i_CardData;
		bool isLeader = false;
		// DECK_CARD_MAX is also the length initialize gave m_DeckItem, so every index has a slot.
		for( int i = 0; i < i_CardMax; i++ )
		{
			if( i_DeckData.isNotSetCard( i ) )
			{
				m_DeckItem[i].showEmpty();
				continue;
			}

			i_CardData = i_DeckData.getCardData( i );
			isLeader = false;
			// Only the slot whose index equals deckLeader gets the leader flag.
			if( i == i_DeckData.deckLeader )
			{
				isLeader = true;
			}
			m_DeckItem[i].setupData( i_CardData, isLeader );
		}
	}

	public void moveToChara()
	{
		BattleMapController mapController = GameObject.Find("BattleMap").GetComponent<BattleMapController>();
		
		SaveManager saveManager = calvonor.SingletonMono<SaveManager>.instance;
		// Saves the selected world, area and stage before the scene changes.
		saveManager.questPlayData.lastPlayWorldId = mapController.confirmSallyScreen.selectedWorldId;
		saveManager.questPlayData.lastPlayAreaId = mapController.confirmSallyScreen.selectedAreaId;
		saveManager.questPlayData.lastPlayStageId = mapController.confirmSallyScreen.selectedStageId;
		saveManager.save();
		
		calvonor.SingletonMono<ScreenManager>.instance.methodNameList.Add( "showPartyEdit" );
		List< string > preArgList = new List< string >();
		// BATTLE is set as the previous scene with these two names, in this order, as its
		// arguments.
		preArgList.Add( "showStageList" );
		preArgList.Add( "showComfirmSally" );
		calvonor.SingletonMono<ScreenManager>.instance.setPreScene( GlobalDefine.Scene.BATTLE, preArgList );
		
		
		calvonor.SingletonMono<ApplicationWrapper>.instance.loadLevelWithFadeOut( GlobalDefine.Scene.CHARA );
	}
	private IEnumerator requestEditDeckAPI( System.Action action )
	{
		DeckEditAPI.Request req = new DeckEditAPI.Request();
		req.decks = calvonor.SingletonMono<ServerData>.instance.userDeckData.getDbDeckData();
		req.last_used_deck_id = deckId;
		yield return StartCoroutine( calvonor.SingletonMono<WebAPI>.instance.requestDeckEdit( req, null ) );
		// A set pushDialogDispose ends the coroutine without running the action.
		if( calvonor.SingletonMono<WebAPI>.instance.pushDialogDispose ){
			yield break;
		}
		if( action == null ){
			yield break;
		}
		action();
	}

	/// <summary>
	/// Passes this deck's id to the page changer all decks share.
	/// </summary>
	public void changePage()
	{
		m_PageChanger.changePage( deckId );
	}

	public int deckId
	{
		get{ return m_DeckId; }
	}
}
