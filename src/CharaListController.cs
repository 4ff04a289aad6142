/*
 * Drives a scrolling card list built on a CharaRecycleList. Awake attaches the helper components,
 * and initialize sizes the recycle list and builds its scroll block. Then setupList (the player's
 * cards, filtered and sorted) or setupCollectionList (one entry per released card from the fixed
 * data) hands a card list, plus the disabled and selected UID lists, to the scroll area. Callers
 * change those UID lists, the filter or the sort through the public members, then call refreshList
 * or setupList to redraw. m_OldCardNum holds a card count so checkChangedCardNum can tell when the
 * server's list has grown or shrunk.
 */
using System; 
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// キャラクター一覧のリスト
/// </summary>
public class CharaListController : MonoBehaviour
{
	// 無し選択UIボタン
	public UIButton m_Deselect;
	// 武器のリストオブジェクト
	protected CharaSelectListObject m_ListObj;
	// 武器のリスト
	List<CardData> m_CardList;
	// 無効の武器UIDのリスト
	List<string> m_DisableCardId;
	// 選択中の武器UIDのリスト
	List<string> m_SelectCardId;
	// 武器のリスト
	CharaRecycleList m_CharaList;
	// 武器の初期数
	int m_OldCardNum;
	// フィルターの種類
	int m_FilterType;
	// ソートの方式
	GlobalDefine.SortType m_SortType;
	// 無しボタンを使う場合のフラグ
	bool m_UseDeselectButton;
	// からの場合を表示する場合のフラグ
	bool m_UseShowEmpty;
	/// <summary>
	/// Deck thumbnail choice, applied only while the sort is DATE; the other handled sorts fix the
	/// thumbnail style in changeThumbImageFromSortType.
	/// </summary>
	bool m_UseDeckThumb;
	// 図鑑フラグ
	bool m_IsCollection;

	UIPanel m_Panel;

	ScrollBarController m_ScrollBarController;


	/// <summary>
	/// スキルの無効フラグ
	/// nullの場合は全スキルを有効にする
	/// </summary>
	public List<string> disableCardUid
	{
		get {
			return m_DisableCardId;
		}

		set {
			m_DisableCardId = value;
		}
	}

	/// <summary>
	/// 選択されているカードのUID
	/// </summary>
	public List<string> selectCardUid
	{
		get {
			return m_SelectCardId;
		}

		set {
			m_SelectCardId = value;
		}
	}

	public ScrollBarController barController
	{
		get {
			return m_ScrollBarController;
		}
	}

	// 初期処理
	void Awake()
	{
		m_SortType = GlobalDefine.SortType.DATE;
		this.gameObject.AddComponent<ScrollViewAnchorSetter>();

		m_CharaList = this.gameObject.AddComponent<CharaRecycleList>();
		m_Panel = this.gameObject.GetComponent<UIPanel>();
		m_ListObj = transform.FindChild( "CharaListItem" ).gameObject.AddComponent<CharaSelectListObject>();
		m_Deselect = transform.FindChild( "DeselectItem" ).GetComponent<UIButton>();

		m_ScrollBarController = this.gameObject.AddComponent<ScrollBarController>();
		m_ScrollBarController.atach();
	}

	public void initialize()
	{
		m_CharaList.Initialize();
		// Set after Initialize and before createList; the item size of 120 matches the 120.0f
		// given to the scroll block in createList.
		m_CharaList.m_ItemNum = 10;
		m_CharaList.m_ItemSize = 120;
		m_CharaList.m_Offset = 2;

		m_ScrollBarController.setAnchor();
		createList();
		// The disable list is created only here. setDisable throws if it is
		// called before initialize.
		m_DisableCardId = new List<string>();
	}

	/// <summary>
	/// キャラクター一覧のリストを生成する
	/// </summary>
	public void createList()
	{
		m_Deselect.name = "Deselect";

		// Each call adds another block under this transform, built from the list item template
		// found in Awake.
		var block = new GameObject( "block" );
		block.transform.parent = transform;
		block.transform.localPosition = Vector3.zero;
		block.transform.localScale = Vector3.one;
		var scroll = block.AddComponent<CharaScrollBlock>();
		scroll.initialize( 5, 120.0f, m_ListObj );

		// リストオブジェクトを生成してリストに挿入する
		m_CharaList.SetupItemList( scroll, m_Deselect );

		// The template item is hidden once the scroll block has been set up from it.
		m_ListObj.gameObject.SetActive( false );
	}

	/// <summary>
	/// リストの設定を行う
	/// </summary>
	public void setupList()
	{
		//////// キャラクターのリストを取ってくる
		m_CardList = ServerData.instance.userCardData.cardList;
		// The count is taken before filtering, so it matches the unfiltered server list that
		// checkChangedCardNum compares against.
		m_OldCardNum = m_CardList.Count;

		//// フィルターをかけて同時にリフレッシュ処理を行う
		filter();
		//// ソート処理をを行う
		sort();

		// キャラ一覧のサムネイル画像を、ソートの方式に沿っているのか、を判別して変更する
		changeThumbImageFromSortType();

		// リストを設定する
		m_CharaList.m_IsUseDeselect = useDeselectButton;
		m_CharaList.m_IsUseEmpty = m_UseShowEmpty;

		m_CharaList.m_IsCollection = false;

		m_CharaList.SetupScrollArea(
			m_CardList,
			m_DisableCardId,
			selectCardUid
			);
	}

	/// <summary>
	/// リストの設定を行う(全装備候補を表示)
	/// </summary>
	public void setupCollectionList()
	{
		//////// キャラクターのリストを取ってくる

		var userParam = FixedData.instance.cardData.param;
		List<CardData> param_copy = new List<CardData>();

		CardBookHolder i_CardBookHolder = ServerData.instance.userCardBookData;

		// One card per fixed card entry, built with level argument 1; when the card book has the
		// card, its maxExp is copied in before calculateStatus derives the shown stats.
		for ( int param_iter = 0; param_iter < userParam.Count; param_iter++ ) {
			CardData card = new CardData( userParam[ param_iter ].cardId, 1 );

			CardBookData cardBook = i_CardBookHolder.find( userParam[ param_iter ].cardId );
			if ( cardBook != null ) {
				card.exp = cardBook.maxExp;
			}

			// Pest cards and cards not yet released are left out of the
			// collection.
			if ( card.cardCategoryType == (int)GlobalDefine.CardCategoryType.PEST )
				continue;
			if ( !userParam[ param_iter ].isReleased )
				continue;
			// ステータスを最大までにする
			card.calculateStatus();
			param_copy.Add( card );
		}
		// m_CardList now holds these built cards until setupList or checkChangedCardNum replaces
		// it.
		m_CardList = param_copy;

		m_OldCardNum = m_CardList.Count;

		// リストを設定する
		// 無しボタンは使わない、ソートは使わない、図鑑フラグを設定する
		m_CharaList.m_IsUseDeselect = false;
		m_CharaList.m_IsUseEmpty = false;
		m_CharaList.m_IsCollection = true;
		m_CharaList.SetupScrollArea(
			m_CardList,
			m_DisableCardId,
			selectCardUid
			);
	}

	/// <summary>
	/// 特定のカードのオブジェクトを無効化する
	/// </summary>
	/// <param name="i_Card">I_ card.</param>
	/// <param name="i_Value">If set to <c>true</c> I_ value.</param>
	public void setDisable( CardData i_Card, bool i_Value )
	{
		// The item is updated at once and the UID list kept in step so refreshList reapplies it;
		// disabling one card twice adds its UID twice, and Remove drops only one copy.
		m_CharaList.setDisable( i_Card, i_Value );
		if ( i_Value ) {
			m_DisableCardId.Add( i_Card.uniqueId );
		}
		else {
			m_DisableCardId.Remove( i_Card.uniqueId );
		}
	}

	/// <summary>
	/// 特定のカードのオブジェクトを無効化する
	/// </summary>
	/// <param name="i_Card">I_ card.</param>
	/// <param name="i_Value">If set to <c>true</c> I_ value.</param>
	public void setSelectIcon( CardData i_Card, bool i_Value )
	{
		// This writes to the select list; the item is not redrawn until the next refresh.
		if ( i_Value ) {
			// m_SelectCardId comes only from the selectCardUid setter, so it must be assigned
			// before this is called.
			m_SelectCardId.Add( i_Card.uniqueId );
		}
		else {
			m_SelectCardId.Remove( i_Card.uniqueId );
		}
	}

	/// <summary>
	/// リストのリフレッシュ処理
	/// </summary>
	public void refreshList()
	{
		m_CharaList.m_IsUseDeselect = useDeselectButton;
		m_CharaList.m_IsUseEmpty = useShowEmpty;

		// キャラ一覧のサムネイル画像を、ソートの方式に沿っているのか、を判別して変更する
		changeThumbImageFromSortType();
		// The stored UID lists are pushed again before UpdateItemList so the redraw shows every
		// change made since the last setup.
		m_CharaList.setDisableList( m_DisableCardId );
		m_CharaList.setSelectList( m_SelectCardId );
		// リストのアップデートを行う
		m_CharaList.UpdateItemList( false );
		m_CharaList.Refresh();
		// Records the count of m_CardList as it stands, which after a filter is the filtered
		// count.
		m_OldCardNum = m_CardList.Count;
	}

	/// <summary>
	/// カードリストの増減のチェック
	/// </summary>
	/// <returns><c>true</c> if the card count has changed; otherwise, <c>false</c>.</returns>
	public bool checkChangedCardNum()
	{
		// As a side effect m_CardList becomes the server's unfiltered list; only the count decides
		// the result, for example 30 recorded against 31 now returns true.
		m_CardList = ServerData.instance.userCardData.cardList;
		if ( m_OldCardNum != m_CardList.Count ) {
			return true;
		}
		else {
			return false;
		}
	}

	/// <summary>
	/// ソートボタンを押したときに行われるソート
	/// </summary>
	public void pushSortButton()
	{
		setupList();
	}

	/// <summary>
	/// フィルターの塊。要素タイプ別
	/// </summary>
	public void filter()
	{
		// switch文を使用して要素タイプ別でフィルターをかける
		switch ( m_FilterType ) {
		//初期値
		case 0:
			break;
		//火
		case 1:
			// Each element case keeps cards whose fixed type equals the filter value; 0 and any
			// value outside 1 to 6 leave the list as it is.
			m_CardList = m_CardList.Where( card => card.param.type == 1 ).ToList();
			break;
		//水
		case 2:
			m_CardList = m_CardList.Where( card => card.param.type == 2 ).ToList();
			break;
		//風
		case 3:
			m_CardList = m_CardList.Where( card => card.param.type == 3 ).ToList();
			break;
		//土
		case 4:
			m_CardList = m_CardList.Where( card => card.param.type == 4 ).ToList();
			break;
		//雷
		case 5:
			m_CardList = m_CardList.Where( card => card.param.type == 5 ).ToList();
			break;
		//闇
		case 6:
			m_CardList = m_CardList.Where( card => card.param.type == 6 ).ToList();
			break;

		}
	}

	/// <summary>
	/// キャラクターのソートメソッド
	/// </summary>
	public void sort()
	{
		// cardListから要素タイプ別にソートをかける処理
		m_CardList = m_CardList.OrderBy( card => card.createdDate )
			.OrderBy( card => card.param.cardId )
			.OrderBy( card => card.param.type )
			.ToList();

		// OrderBy is stable and each call re-sorts the whole list, so the last key is primary: the
		// base order is type, then cardId, then createdDate. The switch then re-sorts by one key
		// and keeps that base order among ties; under LV, two level 10 cards of types 1 and 3 keep
		// type 1 first.
		switch ( m_SortType ) {
		//レベル
		case GlobalDefine.SortType.LV:
			m_CardList = m_CardList.OrderByDescending( card => card.lv ).ToList();
			break;

		//ＨＰ
		case GlobalDefine.SortType.HP:
			m_CardList = m_CardList.OrderByDescending( card => card.hp ).ToList();
			break;

		//攻撃力
		case GlobalDefine.SortType.ATTACK:
			m_CardList = m_CardList.OrderByDescending( card => card.attack ).ToList();
			break;

		//コスト
		case GlobalDefine.SortType.COST:
			m_CardList = m_CardList.OrderByDescending( card => card.param.cost ).ToList();
			break;

		//レアリティ
		case GlobalDefine.SortType.RARITY:
			m_CardList = m_CardList.OrderByDescending( card => card.param.rare ).ToList();
			break;

		//取得順
		case GlobalDefine.SortType.DATE:
			m_CardList = m_CardList.OrderBy( card => card.createdDate ).ToList();
			break;

		//種類
		case GlobalDefine.SortType.TYPE:
			// Read from the last key back: rare descending, then cardId, then level descending;
			// the next statement makes type the primary key with this order kept inside each type.
			m_CardList = m_CardList.OrderByDescending( card => card.lv )
				.OrderBy( card => card.cardId )
				.OrderByDescending( card => card.param.rare )
				.ToList();
			m_CardList = m_CardList.OrderBy( card => card.param.type ).ToList();
			break;

		// SKILL_COST ranks by the skill's cost, highest first; a sort value with no case here
		// keeps the base order.
		case GlobalDefine.SortType.SKILL_COST:
			m_CardList = m_CardList.OrderByDescending( card => card.param.skillEntity.cost ).ToList();
			break;
		}
	}

	/// <summary>
	/// サムネイル画像の変更を処理する
	/// </summary>
	public void changeThumbImageFromSortType()
	{
		// HP, ATTACK and COST select deck thumbnails, LV, RARITY and TYPE select common ones, and
		// only DATE uses useDeckThumb; SKILL_COST and any other value leave the flag as it was.
		switch ( m_SortType ) {
		//レベル
		case GlobalDefine.SortType.LV:
			m_CharaList.m_IsUseDeckThumb = false;
			break;

		//ＨＰ
		case GlobalDefine.SortType.HP:
			m_CharaList.m_IsUseDeckThumb = true;
			break;

		//攻撃力
		case GlobalDefine.SortType.ATTACK:
			m_CharaList.m_IsUseDeckThumb = true;
			break;

		//コスト
		case GlobalDefine.SortType.COST:
			m_CharaList.m_IsUseDeckThumb = true;
			break;

		//レアリティ
		case GlobalDefine.SortType.RARITY:
			m_CharaList.m_IsUseDeckThumb = false;
			break;

		//取得順
		case GlobalDefine.SortType.DATE:
			m_CharaList.m_IsUseDeckThumb = useDeckThumb;
			break;

		//種類
		case GlobalDefine.SortType.TYPE:
			m_CharaList.m_IsUseDeckThumb = false;
			break;
		}
	}

	/// <summary>
	/// リストを表示する
	/// </summary>
	public void showList()
	{
		// Toggles the parent object, so everything under it, not just this list, is shown or
		// hidden.
		transform.parent.gameObject.SetActive( true );
	}

	/// <summary>
	/// リストを非表示にする
	/// </summary>
	public void hideList()
	{
		transform.parent.gameObject.SetActive( false );
	}

	public void setPanelAnchorBottomSize( int i_Absolute ) {
		// ResetAnchors and UpdateAnchors follow so the new bottom offset is applied within this
		// call.
		m_Panel.bottomAnchor.absolute = i_Absolute;
		m_Panel.ResetAnchors();
		m_Panel.UpdateAnchors();
	}


	/// <summary>
	/// 無しボタンを使った場合のフラグ
	/// </summary>
	public bool useDeselectButton
	{
		get {
			return m_UseDeselectButton;
		}

		set {
			m_UseDeselectButton = value;
		}
	}

	public bool useShowEmpty
	{
		get {
			return m_UseShowEmpty;
		}

		set {
			m_UseShowEmpty = value;
		}
	}

	/// <summary>
	/// デッキのサムネイルを使うフラグ
	/// </summary>
	public bool useDeckThumb
	{
		get {
			return m_UseDeckThumb;
		}

		set {
			m_UseDeckThumb = value;
		}
	}

	/// <summary>
	/// ソートのプロパティ
	/// </summary>
	public GlobalDefine.SortType sortType
	{
		get {
			return m_SortType;
		}

		set {
			m_SortType = value;
		}
	}

	/// <summary>
	/// フィルターのプロパティ
	/// </summary>
	public int filterType
	{
		get {
			return m_FilterType;
		}

		set {
			m_FilterType = value;
		}
	}
}
