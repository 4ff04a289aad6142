/*
 * Lets the player choose a seed to plant on a farm block. displayList stores the block. With no
 * seed types held it shows a warning; otherwise it shows and builds the list, sorting it only when
 * the number of held types has changed. selectSeed stores the seed id, and showDialog checks
 * manure and water costs. It either shows one of three shortage messages or a confirm dialog whose
 * Yes plants on the stored block. displayList must run before selectSeed, because plant uses the
 * block it stored.
 */
using UnityEngine;

/// <summary>
/// 植える種類選択画面
/// </summary>
public class FarmSeedSelectScreen : ScreenBase
{
	private FarmManager			m_FarmRoot;					//農場のルート
	private	CommonConfirmDialog	m_CommonDialog;				// 種を植えるダイアログ(汎用)                                     
	public SeedListController	seedList;					//持っている植える物リストのコントローラ
	private BlockObject			m_SelectBlock;				//どのブロックで種植えが押されたのかを判断するブロックのインスタンスを記憶しておくための変数
	private int					m_SelectSeedId;				//選択した種のID
	private	FooterMenu			m_Footer;
	private	UIButton			m_Back;						//キャプションの戻るボタン


	/// <summary>
	/// 農場の汎用確認ウィンドウ
	/// </summary>
	public FarmConfirmDialog farmDialog
	{
		get
		{
			return m_FarmRoot.farmConfirmDialog;
		}
	}

	/// <summary>
	/// 種を植えるダイアログ(汎用)
	/// </summary>
	public ConfirmDialog commonDialog
	{
		get
		{
			return m_CommonDialog.confirmDialog;
		}
	}

	/// <summary>
	/// 種を植えらない時のダイアログ(汎用)
	/// </summary>
	public SmallConfirmDialog smallDialog
	{
		get
		{
			return m_CommonDialog.smallConfirmDialog;
		}
	}

	protected override void Awake()
	{
		base.Awake();

		m_FarmRoot = transform.parent.GetComponent<FarmManager>();
		m_CommonDialog = GameObject.Find ("CommonConfirmDialogSD.psd").GetComponent<CommonConfirmDialog>();
		// The list behaviour is added at runtime to the scroll view rather than found on it.
		seedList = transform.FindChild ("SelectSeed/SeedList/ScrollView").gameObject.AddComponent<SeedListController> ();
		m_Footer = GameObject.Find("CommonFooterMenuSD.psd").GetComponent<FooterMenu>();
		m_Back = captionRoot.transform.FindChild ("Back").GetComponent<UIButton>();
	}

	/// <summary>
	/// チュートリアルスタート時の表示を編集。
	/// </summary>
	public void startTutorial()
	{
		// During the tutorial the caption's back button stops taking input.
		m_Back.setColliderEnaibled ( false );
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	public void initialize()
	{
		seedList.initialize ();	
	}

	/// <summary>
	/// キャプションの表示
	/// </summary>
	public override void showCaption()
	{
		captionRoot.seedSelectCaption.show (this, null);
	}
	
	/// <summary>
	/// 種選択画面の表示
	/// </summary>
	public void showList()
	{
		// All three dialogs are closed first so none stays over the list.
		farmDialog.HideDialog ();
		commonDialog.HideDialog ();
		smallDialog.HideDialog ();
		seedList.showList ();
		m_Footer.footerMessage.loadMessage ( "MSG_FOOTER_FARM_SEED_SELECT" );
		showScreen();
	}


	/// <summary>
	/// 今ステージで植えられるアイコンを表示する。
	/// </summary>
	public void displayList ( BlockObject i_Block )
	{
		var seedData = calvonor.SingletonMono<ServerData>.instance.userSeedData;
		
		// リストアップ
		m_SelectBlock = i_Block;
		int havingTypeNum = seedData.havingTypeNum;
		// With no seed types the list is not opened and the status window stays visible.
		if ( 0 == havingTypeNum )
		{
			showNoSeedWarinigDialog ();
			m_FarmRoot.farmTop.statusWindow.show ();
		}
		else
		{
			showList ();
			seedList.createList ();
	
			// havingSeedNum starts at 0 and this branch needs at least one type, so the first
			// visit always sorts; after that, a change such as 3 types to 4 sorts again, while an
			// unchanged count skips sorting.
			if ( havingSeedNum != havingTypeNum )
			{
				seedList.sort ();
				havingSeedNum = havingTypeNum;
			}
			m_FarmRoot.farmTop.statusWindow.hide ();
		}
	}

	/// <summary>
	/// Number of held seed types at the last sort.
	/// </summary>
	private int havingSeedNum;

	/// <summary>
	/// 選択した種類IDが何かを記憶する。
	/// </summary>
	public void selectSeed ( int seedId )
	{
		m_SelectSeedId = seedId;
		showDialog ();
	}

	public void showNoSeedWarinigDialog ()
	{
		smallDialog.SetTextFromDefine( "MSG_FARM_NO_SEED_WARNING" );
		smallDialog.ShowDialogOk();
		// Set clears earlier OK handlers, then Add appends the effect and the sound, which run in
		// that order after the hide.
		EventDelegate.Set( smallDialog.buttonOk.onClick, smallDialog.HideDialog);
		EventDelegate.Add( smallDialog.buttonOk.onClick, m_FarmRoot.farmTop.houseEffect.playEffect);
		EventDelegate.Add( smallDialog.buttonOk.onClick, CommonSEPlayer.findComponent ().playYes);
	}

	public void showMaterialWarningDialog(string messageDefine)
	{
		smallDialog.SetTextFromDefine( messageDefine );
		smallDialog.ShowDialogOk();
		
		EventDelegate.Set( smallDialog.buttonOk.onClick, ()=>{
			smallDialog.HideDialog();
			CommonSEPlayer.findComponent().playYes ();
		} );
	}

	/// <summary>
	/// ポップアップを表示する
	/// </summary>
	public void showDialog()
	{
		UserData userData = calvonor.SingletonMono<ServerData>.instance.userData;
		FixedSeedData.Param param = calvonor.SingletonMono<FixedData>.instance.seedData.findFromSeedId( m_SelectSeedId );
		// The combined shortage is tested first, so it wins over the single messages. A negative
		// remainder means a shortage and zero is allowed: manure 5 with cost 8 and water 10 with
		// cost 3 shows only the manure message.
		if ( 0 > userData.manure - param.costManure && 0 > userData.water - param.costWater )
		{
			showMaterialWarningDialog ( "MSG_FARM_WORNING_MANUREANDWATER" );
			return;
		}
		else
		if (0 > userData.manure - param.costManure)
		{
			showMaterialWarningDialog ( "MSG_FARM_WORNING_MANURE" );
			return;
		}
		else
		if (0 > userData.water - param.costWater)
		{
			showMaterialWarningDialog ( "MSG_FARM_WORNING_WATER" );
			return;
		}

		// The buttons are rebound on every call, so Yes always plants the seed selected last.
		farmDialog.ShowPlantSeedConfirm();

		EventDelegate.Set( farmDialog.buttonYes.onClick, ()=>{
			plant ();
			CommonSEPlayer.findComponent().playYes ();
		} );
		EventDelegate.Set( farmDialog.buttonNo.onClick, ()=>{
			farmDialog.HideDialog();
			CommonSEPlayer.findComponent().playCancel ();
		} );

		farmDialog.SetLabelText( "PlantSeedName", param.seedName );
		farmDialog.SetLabelText( "SeedExplain", param.description );
		farmDialog.SetLabelText( "ManureNumBefore", userData.manure.ToString() );
		// The after values are the current amounts minus the costs, and the checks above keep them
		// at zero or more.
		farmDialog.SetLabelText( "ManureNumAfter", ( userData.manure - param.costManure ).ToString() );
		farmDialog.SetLabelText( "WaterNumBefore", userData.water.ToString() );
		farmDialog.SetLabelText( "WaterNumAfter", ( userData.water - param.costWater ).ToString() );
	}

	/// <summary>
	/// 種を植える
	/// </summary>
	public void plant ()
	{
		// moveToBack is passed as the completion callback, so the screen returns to the previous
		// one once the block has been planted.
		m_SelectBlock.plant ( m_SelectSeedId, moveToBack );
	}

	/// <summary>
	/// １つ前のスクリーンに戻る
	/// </summary>
	public override void moveToBack ()
	{
		// Unlike the base version, this plays no cancel sound.
		hideScreen ();
		m_PreScreen.showScreen ();
	}

	/// <summary>
	/// 画面を隠す
	/// </summary>
	public override void hideScreen ()
	{
		// The house effect is replayed and every dialog is closed before the base hides the
		// screen.
		m_FarmRoot.farmTop.houseEffect.playEffect ();
		farmDialog.HideDialog ();
		commonDialog.HideDialog ();
		smallDialog.HideDialog ();

		base.hideScreen ();
	}
}
