/*
 * Controls the character detail screen. Awake builds the view at runtime: it adds an image loader,
 * info panels and scroll helpers to children found by fixed paths, then wires the enlarge button
 * and the lock toggle. showDetail and the setData variants copy a CardData into the labels and
 * keep it as m_SelectCardData. The large view and the lock requests read that stored card. show
 * and hide also move the shared background from the parent CharaDetailScreen, and the toggle's
 * onChange sends a lock or unlock request for the shown card.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// キャラ詳細画面のController.
/// </summary>
public class CharaListDetail : MonoBehaviour
{
	/// <summary>
	/// 親のオブジェクト.
	/// </summary>
	private CharaDetailScreen m_Root;

	/// <summary>
	/// 左側.
	/// </summary>
	public CharaDetailBasicInfo m_BasicInfo;

	/// <summary>
	/// カードの画像.
	/// </summary>
    public CardImageLoader m_CharaCard;

	/// <summary>
	/// 大きく表示するボタン.
	/// </summary>
	public UIButton m_LargeViewButton;

	/// <summary>
	/// ロックの画像.
	/// </summary>
	public UIToggle m_LockIcon;

	/// <summary>
	/// キャラコメント.
	/// </summary>
	public UILabel m_CharaCommentText;

	/// <summary>
	/// キャラの野菜.
	/// </summary>
	public UILabel m_CharaVegeText;

	/// <summary>
	/// キャラの説明.
	/// </summary>
	public UILabel m_CharaFlavorText;

	/// <summary>
	/// レベル.
	/// </summary>
	public UILabel m_CharaLvNum;

	/// <summary>
	/// 名前.
	/// </summary>
	public UILabel m_CharaName;

	/// <summary>
	/// レア.
	/// </summary>
	public UILabel m_CharaRarity;

	/// <summary>
	/// キャラの右側の項目.
	/// </summary>
	public CharaDetailStatusInfo m_CharaStatusInfo;

	/// <summary>
	/// ScrollViewのポジションを固定するスクリプト.
	/// </summary>
	public ScrollViewRepositioner m_Repositioner;

	/// <summary>
	/// セットする現在選択しているカード情報.
	/// </summary>
	private CardData m_SelectCardData;

	/// <summary>
	/// パネルのconponent.
	/// </summary>
	private UIPanel m_Panel;

	/// <summary>
	/// スクロールバーのController.
	/// </summary>
	private ScrollBarController m_ScrollBarController;

	/// <summary>
	/// カードズームビューワ.
	/// </summary>
	public CharaLargeViewDialog largeViewer {
		// The parent's CharaDetailScreen found in Awake supplies this viewer, so the property
		// needs Awake to have run.
		get { return m_Root.charaLargeView; }
	}

	/// <summary>
	/// 現在選択しているcardDataプロパティ.
	/// </summary>
	public CardData selectCardData {
		get { return m_SelectCardData; }
	}

	/// <summary>
	/// Awake.
	/// </summary>
	private void Awake()
	{
		// The direct parent must carry CharaDetailScreen; show, hide and largeViewer all go
		// through m_Root.
		m_Root = transform.parent.GetComponent<CharaDetailScreen>();
		string base1 = "CharaDetailView/ScrollView/";
		// The scroll view gets a repositioner, an anchor setter and a scroll-bar controller added
		// at runtime, and atach is called right after the controller exists.
		m_Repositioner = transform.FindChild( "CharaDetailView/ScrollView" ).gameObject.AddComponent<ScrollViewRepositioner>();
		m_Repositioner.gameObject.AddComponent<ScrollViewAnchorSetter>();
		m_ScrollBarController = m_Repositioner.gameObject.AddComponent<ScrollBarController>();
		m_ScrollBarController.atach();

		Transform item = transform.FindChild( base1 + "Items/Item" );
		// On an active object, AddComponent runs the new component's Awake at once, so the info
		// panel finds its labels before setData can reach it.
		m_BasicInfo = item.FindChild( "DivCharaBasicInfo" ).gameObject.AddComponent<CharaDetailBasicInfo>();
        m_CharaCard = item.FindChild( "DivCharaCard/CharaCard/Background" ).gameObject.AddComponent<CardImageLoader>();
		m_LargeViewButton = item.FindChild( "DivCharaCard/CharaCard" ).GetComponent<UIButton>();
		// UIDragScrollView lets a drag that starts on the card button still scroll the detail
		// view.
		m_LargeViewButton.gameObject.AddComponent<UIDragScrollView>();
		m_LockIcon = item.FindChild( "DivCharaCard/LockIcon" ).GetComponent<UIToggle>();
		m_CharaCommentText = item.FindChild( "DivCharaContext/CharaCommentText" ).GetComponent<UILabel>();
		m_CharaVegeText = item.FindChild( "DivCharaContext/CharaVegeText" ).GetComponent<UILabel>();
		m_CharaFlavorText = item.FindChild( "DivCharaFlavorText/CharaFlavorText" ).GetComponent<UILabel>();
		m_CharaLvNum = item.FindChild( "DivCharaName/CharaLvNum" ).GetComponent<UILabel>();
		m_CharaName = item.FindChild( "DivCharaName/CharaName" ).GetComponent<UILabel>();
		m_CharaRarity = item.FindChild( "DivCharaName/CharaRarity" ).GetComponent<UILabel>();
		m_CharaStatusInfo = item.FindChild( "DivCharaStatus" ).gameObject.AddComponent<CharaDetailStatusInfo>();
		m_Panel = GetComponent<UIPanel>();
		
		// EventDelegate.Set replaces the delegates already on the list, so a repeated Awake does
		// not stack handlers.
		EventDelegate.Set( m_LargeViewButton.onClick, delegate() {
			showLargeViewDialog();
			CommonSEPlayer.findComponent().playTap();
		} );
		// Each change of the toggle value, whether from a tap or from code, goes through
		// lockChara.
		EventDelegate.Set( m_LockIcon.onChange, delegate() {
			lockChara();
		} );

	}

	/// <summary>
	/// 初期化処理.
	/// </summary>
	public void initialize() {
		// The detail panel and its scroll panel share depth 6, and the scroll bar at 7 draws above
		// them.
		m_Panel.depth = 6;
		m_Repositioner.scrollView.panel.depth = 6;
		m_ScrollBarController.setDepth( 7 );
		m_ScrollBarController.setAnchor();
	}

	/// <summary>
	/// Enable.
	/// </summary>
	private void OnEnable()
	{
		m_Repositioner.enabled = true;
	}
	
	/// <summary>
	/// 拡大表示.
	/// </summary>
	public void showLargeViewDialog()
	{
		// If nothing has been shown yet, this throws instead of opening an empty viewer.
		if( m_SelectCardData == null ) {
			throw new UnityException( "Set CardData is Null" );
		}
		largeViewer.showLargeView( m_SelectCardData );
	}

	/// <summary>
	/// 入力されたデータセットして表示する.
	/// </summary>
	/// <param name="i_CardData">セットするデータ.</param>
	public void showDetail( CardData i_CardData ) {
		// The data is set before show, so while the object is still inactive the toggle update in
		// setData sends no request.
		setData( i_CardData );
		show();
	}

	/// <summary>
	/// 画面表示.
	/// </summary>
	public void show() {
		// The background always takes this panel's depth, but its show call runs only when the
		// loaded scene index is 4; hide mirrors this with depth -1.
		m_Root.commonBg.panel.depth = m_Panel.depth;
		if( Application.loadedLevel == 4 ) {
			m_Root.commonBg.show( m_Panel.depth );
		}
		gameObject.SetActive( true );
	}

	/// <summary>
	/// 画面非表示.
	/// </summary>
	public void hide() {
		m_Root.commonBg.panel.depth = -1;
		if( Application.loadedLevel == 4 ) {
			m_Root.commonBg.hide();
		}
		gameObject.SetActive( false );
	}

	/// <summary>
	/// キャラDetailのSetData.
	/// </summary>
	/// <param name="i_CardData">セットするカードデータ.</param>
	public void setData( CardData i_CardData ) {
		setDataImpl( i_CardData );
		// setDataImpl has just set this label to the current level, so level 12 with maxLv 40
		// reads "12/40".
		m_CharaLvNum.text = m_CharaLvNum.text + "/" + m_SelectCardData.maxLv.ToString();
		m_LockIcon.gameObject.SetActive( true );
		changeLockImageAndButton();
		m_BasicInfo.setData( m_SelectCardData );
		m_CharaStatusInfo.setData( m_SelectCardData );
	}
	
	/// <summary>
	/// キャラDetailのSetData.
	/// </summary>
	/// <param name="i_CardData">セットするカードデータ.</param>
	public void setDataForCollection( CardData i_CardData ) {
		setDataImpl( i_CardData );
		// The collection view hides the lock toggle but still syncs its value.
		m_LockIcon.gameObject.SetActive( false );
		changeLockImageAndButton();
		m_BasicInfo.setData( m_SelectCardData );
		m_CharaStatusInfo.setDataForCollection( m_SelectCardData );
	}

	/// <summary>
	/// キャラDetailのSetData.
	/// </summary>
	/// <param name="i_CardData">セットするカードデータ.</param>
	private void setDataImpl( CardData i_CardData ) {
		// The image request is issued before the card is stored, and the loader skips it when the
		// id equals the one it already shows.
		m_CharaCard.loadCardImage( i_CardData.cardId );
		m_SelectCardData = i_CardData;
		FixedCardData.Param cardParam		= m_SelectCardData.param;
		m_CharaFlavorText.text		= cardParam.description;	
		m_CharaCommentText.text		= cardParam.speech;
		m_CharaVegeText.text		= cardParam.vegeDescription;
		m_CharaName.text			= cardParam.cardName;
		m_CharaLvNum.text			= m_SelectCardData.lv.ToString();
		// The rarity id from the card's fixed parameters is turned into a display name through
		// FixedData.
		string rareName				= FixedData.instance.rareData.findFromRareId( cardParam.rare ).rareName;
		m_CharaRarity.text			= rareName;		
	}

	/// <summary>
	/// カードを破棄する.
	/// </summary>
	public void unload() {
		// This releases the card's image bundle as well as resetting the sprite.
		m_CharaCard.unloadWithAssetBundle();
	}

	/// <summary>
	/// ロックイメージとボタンの変更を行う.
	/// </summary>
	private void changeLockImageAndButton() {
		if( m_SelectCardData == null ) {
			return;
		}

		// instantTween makes the toggle jump to the stored lock state without animating. Setting
		// value can raise onChange and reach lockChara.
		m_LockIcon.instantTween = true;
		m_LockIcon.value = m_SelectCardData.isLocked;
	}

	/// <summary>
	/// キャラクターロック処理.
	/// </summary>
	private void lockChara() {
		if( m_SelectCardData == null ) {
			return;
		}

		// The activeSelf check stops requests while the screen is hidden, which covers the value
		// syncs made during setData.
		if( !gameObject.activeSelf ) {
			return;
		}

		// The toggle's new value decides the request: true locks and false unlocks.
		if( m_LockIcon.value ) {
			StartCoroutine( requestCardLock() );
		} else {
			StartCoroutine( requestCardUnLock() );
		}
	}

	/// <summary>
	/// ロックリクエスト.
	/// </summary>
	/// <returns>IEnumerator.</returns>
	private IEnumerator requestCardLock() {
		CardLockAPI.Request req = new CardLockAPI.Request();
		// The request takes an array of card unique ids; here it holds only the shown card.
		req.cards = new string[]{ m_SelectCardData.uniqueId };
		// This waits for the WebAPI coroutine to finish, and the second argument is passed as
		// null.
		yield return StartCoroutine( WebAPI.instance.requestCardLock( req, null ) );
		
		// When WebAPI reports pushDialogDispose, instantTween stays true and the method stops
		// here.
		if( WebAPI.instance.pushDialogDispose ) {
			yield break;
		}
		
		m_LockIcon.instantTween = false;
	}

	/// <summary>
	/// アンロックリクエスト.
	/// </summary>
	/// <returns>IEnumerator.</returns>
	private IEnumerator requestCardUnLock() {
		CardUnlockAPI.Request req = new CardUnlockAPI.Request();
		req.cards = new string[]{ m_SelectCardData.uniqueId };
		yield return StartCoroutine( WebAPI.instance.requestCardUnlock( req, null ) );
		
		if( WebAPI.instance.pushDialogDispose ) {
			yield break;
		}
		
		// Once the unlock request finishes normally, instantTween goes back to false, matching the
		// lock path.
		m_LockIcon.instantTween = false;
	}
}
