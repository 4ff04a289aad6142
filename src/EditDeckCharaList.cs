/*
 * Lets the deck-editing screen hand off to the shared character list in one of two modes and
 * writes the player's choice back into the selected deck. showListSingle and showListMulti first
 * install callbacks and flags on the shared CommonCharaSelectScreen, then hide the edit screen and
 * show the list. In single mode a pick goes to selectCard for the one slot chosen on the edit
 * screen. In multi mode the list's panel is seeded with the deck's current cards, and
 * changeCardMulti rewrites every slot at once. Both modes read the deck and slot indexes live from
 * CharaEditDeckScreen and the deck data from the ServerData singleton, and they return by hiding
 * the list and showing preScreen.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// デッキの編集画面のキャラ選択ボタン操作制御.
/// </summary>
public class EditDeckCharaList : MonoBehaviour {

	[SerializeField] CommonGUIController commonRoot;
	
	/// <summary>
	/// Resolved through commonRoot on every access, so Awake must have found the Common object
	/// before any list method runs.
	/// </summary>
	CommonCharaSelectScreen m_CharaListScreen {

		get {
			return commonRoot.charaSelectScreen;
		}
	}

	private CharaEditDeckScreen m_MyScreen;
	/// <summary>
	/// The デッキの編集画面をリフレッシュ制御をアタッチ.
	/// </summary>
	public SelectDeckNumberUpdater m_DeckStatusUpdater;

	/// <summary>
	/// 指定したデッキの指定したマス目.
	/// 各メソッド内から参照するとスクリーンを閉じるときに引数がnullとなってしまうため.
	/// </summary>
	int selectCharaNum {
		// Read from the edit screen on each access, so the slot index always matches the screen's
		// current selection rather than a value captured earlier.
		get {
			return m_MyScreen.selectCharaNum;
		}
	}

	int selectDeckNum {
		get {
			return m_MyScreen.selectDeckNumber;
		}
	}

	void Awake()
	{
		// Collaborators are found by scene object name and child path, so renaming those objects
		// in the scene breaks this component.
		commonRoot = GameObject.Find ("Common").GetComponent<CommonGUIController>();
		m_MyScreen = gameObject.GetComponent<CharaEditDeckScreen> ();
		m_DeckStatusUpdater = transform.Find("EditDeck/PlayerDeckList/Root").GetComponent<SelectDeckNumberUpdater>();
	}

	/// <summary>
	/// キャラ選択一覧表示.
	/// </summary>
	private void showScreen()
	{
		m_CharaListScreen.footerMessageDefine = "MSG_FOOTER_CHARA_DECK_EDIT_CHARA_SELECT";

		//この画面をフェードアウト
		m_MyScreen.hideScreen();

		//キャラ一覧をフェードイン
		m_CharaListScreen.showScreen();
	}

    public void startTutorial()
    {
        // Limits input on the list: the confirm dialog's close, select, detail and lock buttons
        // stop taking hits, and tapping outside the dialog does nothing. The first two thumbnails
        // under Block_02 lose both their button collider and their hold handler.
        GameObject deckCharaOne = m_CharaListScreen.charaList.transform.Find("Block_02/00/CharaThumbImage/Thumb/CharaThumbImage/CharaThumb").gameObject;
        GameObject deckCharaTwo = m_CharaListScreen.charaList.transform.Find("Block_02/01/CharaThumbImage/Thumb/CharaThumbImage/CharaThumb").gameObject;
        m_CharaListScreen.charaConfirmDialog.m_CloseButton.setColliderEnaibled(false);
        m_CharaListScreen.charaConfirmDialog.m_SelectCharaButton.setColliderEnaibled(false);
        m_CharaListScreen.charaConfirmDialog.buttonViewDetail.setColliderEnaibled(false);
        m_CharaListScreen.charaConfirmDialog.outOfAreaColl.onClick = null;
        m_CharaListScreen.charaConfirmDialog.m_LockIcon.GetComponent<UIButton>().setColliderEnaibled(false);
        deckCharaOne.GetComponent<UIButton>().setColliderEnaibled(false);
        deckCharaTwo.GetComponent<UIButton>().setColliderEnaibled(false);
        deckCharaOne.GetComponent<HoldButton>().enabled = false;
        deckCharaTwo.GetComponent<HoldButton>().enabled = false;
    }

    /// <summary>
    /// ボタンオブジェクトのsendMessageプロパティに設定.
    /// 二回目に入るときの前提.
    /// </summary>
	public void showListSingle()
    {
		setupCardListSingle ();
		showScreen();
	}

	public void showListMulti()
    {
		setupCardListMultiple ();
		showScreen();
	}

	void setupCardListSingle()
    {
        // In single mode a long press opens the confirm dialog, a pick goes to selectCard, and the
        // deselect button goes to selectDeselect. activateButtonSingle supplies the uniqueIds to
        // disable.
        m_CharaListScreen.showConfirmDialogSetting = showCharaConfirmDialog;
        m_CharaListScreen.selectCardSetting        = selectCard;
        m_CharaListScreen.deselectButtonSetting    = selectDeselect;
		m_CharaListScreen.disableCardUidSetting    = activateButtonSingle;

        m_CharaListScreen.charaList.useDeckThumb            = true;
		m_CharaListScreen.isMainList                        = false;
		m_CharaListScreen.isCollectionList                  = false;
        // The deselect button is shown only when checkShowDeselectButton allows it for the current
        // slot.
        m_CharaListScreen.charaList.useDeselectButton       = checkShowDeselectButton();
		
		// preScreen is where moveToBack returns to, so it must point at this edit screen before
		// the list is shown.
		m_CharaListScreen.preScreen = m_MyScreen;
	}

	/// <summary>
	/// デッキキャラ一覧、複数設定時.
	/// </summary>
	void setupCardListMultiple()
    {
        // In multi mode taps go to the together panel's selectIcon instead of selectCard, and the
        // deselect button is always hidden.
        m_CharaListScreen.disableCardUidSetting     = activateButtonMulti;
        m_CharaListScreen.selectCardUidSetting      = m_CharaListScreen.togetherPanel.selectIcon;
        m_CharaListScreen.charaList.useDeselectButton       = false;		//解除ボタン表示しない.

        m_CharaListScreen.charaList.useDeckThumb = true;
        m_CharaListScreen.isMainList        = false;
        m_CharaListScreen.isCollectionList  = false;

        //セットを選択している状態をデフォルトでセットしてから
        setupPanel();

        m_CharaListScreen.preScreen = m_MyScreen;
	}

	/// <summary>
	/// 複数選択パネルのセット.
	/// </summary>
	void setupPanel()
    {
		// Index i of the array is slot i of the deck, and blank slots stay null so the panel keeps
		// the gaps in place.
		CardData[] cardArray = new CardData[GlobalDefine.DECK_CARD_MAX];	//カードのセットを作って
		DeckData deckData 	= calvonor.SingletonMono<ServerData>.instance.userDeckData.deckList[selectDeckNum];	//デッキデータ

		for(int i=0;i<cardArray.Length;i++)
		{
			if( deckData.isNotSetCard(i)) continue;	//ブランクの時は

			cardArray[i] = deckData.getCardData(i);	//デッキデータからUIDで拾ってくる。
		}

        // changeCardMulti is passed as the callback that commits the panel's cards back to the
        // deck.
        m_CharaListScreen.setupPanel(cardArray, changeCardMulti, false);
    }
    /// <summary>
    /// Builds the uniqueIds to grey out for single-slot selection: every card already in the deck,
    /// plus every owned card whose cost would push the deck over deckCostCap once the tapped slot's
    /// card is removed. A card that meets both rules is added twice.
    /// </summary>
    private List<string> activateButtonSingle()
    {
        ServerData serverData = calvonor.SingletonMono<ServerData>.instance;
        DeckData i_deck = serverData.userDeckData.deckList[selectDeckNum];
        CardHolder card = serverData.userCardData;
        UserData user = serverData.userData;

        // タップしたデッキキャラと重複する場合はコストを引く.
        int duplicateDeckCost = 0;
        // Example: total cost 40, cap 50, and the tapped slot holds a cost 8 card. A cost 15
        // candidate gives 40 + 15 - 8 = 47 and stays selectable, while a cost 20 one gives 52 and
        // is disabled.
        if (!i_deck.isNotSetCard(selectCharaNum))
        {
            duplicateDeckCost = i_deck.getCardData(selectCharaNum).param.cost;
        }

        List<string> array = new List<string>();

        // すでにセットされているカードはおけないよ.
        for (int i = 0; i < i_deck.uniqueId.Length; ++i)
        {
            if (i_deck.isNotSetCard(i)) continue;

            array.Add(i_deck.uniqueId[i]);
        }

        int totalDeckCost = i_deck.totalCost;
        foreach (CardData cardData in card.cardList)
        {
            // コスト規定を超えていたら置けないよ.
            if (totalDeckCost + cardData.param.cost - duplicateDeckCost > user.deckCostCap)
            {
                array.Add(cardData.uniqueId);
            }
        }

        return array;
    }

    /// <summary>
    /// Works like activateButtonSingle for the multi panel, but costs are measured against the
    /// panel's running total instead of the stored deck, and nothing is subtracted.
    /// </summary>
    private List<string> activateButtonMulti()
    {
        ServerData serverData = calvonor.SingletonMono<ServerData>.instance;
        UserData user = serverData.userData;
        CardHolder card = serverData.userCardData;
        SelectTogetherPanel panel = m_CharaListScreen.togetherPanel;

        List<string> array = new List<string>();

        // カード5枚選ばれていた場合は他のカードにタップしても反応しない.
        if (panel.checkCap())
        {
            // When checkCap reports the panel full, every owned card except those already on the
            // panel is disabled.
            foreach (CardData cardData in card.cardList)
            {
                array.Add(cardData.uniqueId);
            }

            for (int i = 0; i < m_CharaListScreen.panelCard.Length; i++)
            {
                array.Remove(m_CharaListScreen.panelCard[i].uniqueId);
            }

            return array;

        }

        int totalDeckCost = panel.totalCost;
        foreach (CardData cardData in card.cardList)
        {
            // コスト規定を超えていたら置けないよ.
            if (totalDeckCost + cardData.param.cost > user.deckCostCap)
            {
               array.Add(cardData.uniqueId);
            }
        }

        // Cards already on the panel are taken back off the disabled list, so they stay tappable
        // even if adding their cost again would pass the cap. Null entries are empty panel slots.
        for (int i = 0; i < panel.cardListArray.Length; i++)
        {
            if (panel.cardListArray[i] == null) continue;

            // すでにセットされているカードはおけないよ.
            array.Remove(panel.cardListArray[i].uniqueId);
        }


        return array;
    }
	/// <summary>
	/// 解除ボタン押してから一個戻る
	/// </summary>
	void selectDeselect()
    {
		//解除するカードの位置
		ServerData serverData = calvonor.SingletonMono<ServerData>.instance;
		// Detaches the card in the current slot, then goes back through the list screen's own
		// moveToBack rather than this class's, and finally refreshes the deck status display.
		int i_deckNum = m_MyScreen.selectDeckNumber;

		//解除行為
		serverData.userDeckData.deckList[i_deckNum].detachCard(selectCharaNum);
		
		//一個戻る
		m_CharaListScreen.moveToBack();
		//カードを解除したので右上ステータスの更新
        m_DeckStatusUpdater.setDeckData();
	}

    /// <summary>
    /// キャラ一覧上で一定時間タッチ(長押し)されたら表示する.
    /// </summary>
    void showCharaConfirmDialog()
    {
        m_CharaListScreen.charaConfirmDialog.showSelectDeckCharaDialog();
    }

    /// <summary>
    /// 解除ボタンの表示条件.
    /// </summary>
    bool checkShowDeselectButton()
    {
        // Returns false for an empty slot. Otherwise deck 0 is treated as the main deck, and if it
        // holds two or more cards the button shows. If it holds fewer, the button is hidden only
        // when the chosen card is deck 0's leader. Example: deck 0 holds just its leader, and that
        // same card is chosen, so the result is false.
        ServerData serverData = calvonor.SingletonMono<ServerData>.instance;
        int i_deckNum = m_MyScreen.selectDeckNumber;
        DeckData i_deck = serverData.userDeckData.deckList[i_deckNum];
        if (string.IsNullOrEmpty(i_deck.uniqueId[selectCharaNum]))		//空欄の時以外で表示
        {
            return false;
        }
        DeckData deckM = serverData.userDeckData.deckList[0];
        int deckNum = 0;
        for (int i = 0; i < deckM.uniqueId.Length; ++i)
        {//メインデッキにセットされてる枚数が2枚以上かどうか
            if (!string.IsNullOrEmpty(deckM.uniqueId[i]))
            {
                ++deckNum;
            }
        }

        if (deckNum >= 2 && !string.IsNullOrEmpty(i_deck.uniqueId[selectCharaNum]))
        {//メインデッキが2枚以上で選んだキャラが空欄でない
            return true;
        }

        int deckLeader = deckM.deckLeader;
        if (deckM.uniqueId[deckLeader] == i_deck.uniqueId[selectCharaNum])
        {//メインデッキのリーダーなら解除できない
            return false;
        }

        return true;
    }

	/// <summary>
	/// 一枚選択の時
	/// </summary>
	void selectCard( CardData i_CardData ){
		//キャラ取得
		ServerData serverData = calvonor.SingletonMono<ServerData>.instance;
		// If the slot already holds a card it is detached first, so atachCard always writes into
		// an empty slot. The status is refreshed before returning to the edit screen.
		string uniqueId = serverData.userDeckData.deckList[selectDeckNum].uniqueId[selectCharaNum] ;
		//違う場合
		if(!string.IsNullOrEmpty(uniqueId) ) {
			//既にセットされている場合
			serverData.userDeckData.deckList[selectDeckNum].detachCard(selectCharaNum);
		}
		//セットする場合
		serverData.userDeckData.deckList[selectDeckNum].atachCard(i_CardData.uniqueId, selectCharaNum) ;
		//カードを装着したので右上ステータスの更新
        m_DeckStatusUpdater.setDeckData();
		//一個戻る
		moveToBack();
	}
	
	/// <summary>
	/// カード複数変更
	/// </summary>
    public void changeCardMulti()
    {
		// Every slot is detached and then refilled from the panel at the same index, so slots the
		// panel left null end up empty.
		CardData[] selectCardSet = m_CharaListScreen.panelCard;
		ServerData serverData = calvonor.SingletonMono<ServerData>.instance;
		DeckData deckData = serverData.userDeckData.deckList[selectDeckNum];
		for (int i = 0; i < selectCardSet.Length; i++) {
			deckData.detachCard(i);
			if( selectCardSet[i] == null ){
				continue;
			}
			deckData.atachCard(selectCardSet[i].uniqueId, i);
		}
		//中身なしならリーダー入れ替え
		if(string.IsNullOrEmpty( deckData.uniqueId[deckData.deckLeader])){
            // If the leader slot ended up empty, the leader moves to
            // GlobalDefine.HOME_SHOW_DECK_CHARA_INDEX.
            deckData.deckLeader = GlobalDefine.HOME_SHOW_DECK_CHARA_INDEX;
		}
		
		//一個戻る
		moveToBack();
	}
	
	/// <summary>
	/// 一個戻る関数
	/// </summary>
	void moveToBack()
    {
		// Returns to whichever screen the setup methods stored in preScreen.
		m_CharaListScreen.hideScreen();
		m_CharaListScreen.preScreen.showScreen();
	}
}
