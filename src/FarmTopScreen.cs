/*
 * Main farm screen holding the farm area, recovery house, status window and house glow effect,
 * with the other farm screens and dialogs reached through FarmManager. Awake adds the area, house
 * and status behaviours to child objects at runtime and sets the draw depth of one background
 * sprite. initialize sets this screen as the previous screen of seed select and harvest, so their
 * back actions return here. It then sets up the farm area, starts the effect, closes the seed
 * status dialog and binds the recovery house tap. startTutorial stops the effect animation and
 * puts the area and house into tutorial mode.
 */
using UnityEngine;

public class FarmTopScreen : ScreenBase
{
	private	FarmManager			m_FarmRoot;					//農場のルート
	private RecoveryHouseObject	m_RecoveryHouse;			// 復興させるホーム
	private FarmAreaController	m_FarmArea;					// 農場のエリア
	private	HouseEffectPlayer	m_HouseEffectPlayer;		// 発光エフェクトアニメーション
	private StatusWindow		m_StatusWindow;				// ステータスウィンドウ
	private UISprite			m_FarmBg4;
	private FooterMenu			m_Footer;
	
	private readonly int		FARM_BG_DEPTH = 300;

	/// <summary>
	/// ステータスウィンドウのアクセサ
	/// </summary>
	public StatusWindow statusWindow
	{
		get
		{
			return m_StatusWindow;
		}
	}

	/// <summary>
	/// 農場エリアのアクセサ
	/// </summary>
	public FarmAreaController farmAreaController
	{
		get
		{
			return m_FarmArea;
		}
	}

	/// <summary>
	/// 種選択画面のアクセサ
	/// </summary>
	public FarmSeedSelectScreen seedSelectScreen
	{
		get
		{
			return m_FarmRoot.seedSelect;
		}
	}

	/// <summary>
	/// 収穫画面のアクセサ
	/// </summary>
	public FarmPlayHarvestScreen harvestScreen
	{
		get
		{
			return m_FarmRoot.playHarvest;
		}
	}

	/// <summary>
	/// 種ステータス画面のアクセサ
	/// </summary>
	public SeedStatusDialog	seedStatusDialog
	{
		get
		{
			return m_FarmRoot.seedStatusDialog;
		}
	}

	/// <summary>
	/// 農場ポップアップのアクセサ
	/// </summary>
	public FarmConfirmDialog farmConfirmDialog
	{
		get
		{
			return m_FarmRoot.farmConfirmDialog;
		}
	}

	/// <summary>
	/// 発光エフェクトアニメーションのアクセサ
	/// </summary>
	public HouseEffectPlayer houseEffect
	{
		get
		{
			return m_HouseEffectPlayer;
		}
	}
	
	/// <summary>
	/// 共通ポップアップのアクセサ
	/// </summary>
	public ConfirmDialog commonDialog
	{
		get
		{
			return m_FarmRoot.commonDialog;
		}
	}
	
	/// <summary>
	/// 種を植えらない時のダイアログ(汎用)
	/// </summary>
	public SmallConfirmDialog smallDialog
	{
		get
		{
			return m_FarmRoot.smallDialog;
		}
	}


	/// <summary>
	/// フッター
	/// </summary>
	public FooterMenu	footer
	{
		get
		{
			return m_Footer;
		}
	}

	/// <summary>
	/// 画面コンポーネントを取得
	/// </summary>
	protected override void Awake ()
	{
		base.Awake ();

		m_FarmRoot = transform.parent.GetComponent<FarmManager> ();
		m_StatusWindow = transform.FindChild ("StatusWindow").gameObject.AddComponent<StatusWindow> ();
		m_RecoveryHouse = transform.FindChild ( "Fram/RecoveryHouse" ).gameObject.AddComponent<RecoveryHouseObject> ();
		m_FarmArea = transform.FindChild ( "Fram/FarmArea" ).gameObject.AddComponent<FarmAreaController> ();
		m_FarmBg4 = transform.FindChild ( "Fram/FarmBg_4" ).GetComponent<UISprite> ();
		
		// FARM_BG_DEPTH, 300, becomes the depth of the FarmBg_4 sprite.
		m_FarmBg4.depth = FARM_BG_DEPTH;


		m_HouseEffectPlayer = GameObject.Find ( "RecoveryHouseEffect" ).GetComponent<HouseEffectPlayer>();
		m_Footer = GameObject.Find("CommonFooterMenuSD.psd").GetComponent<FooterMenu>();
	}

	/// <summary>
	/// チュートリアルスタート時の表示を編集。
	/// </summary>
	public void startTutorial()
	{
		m_HouseEffectPlayer.m_HouseEffect.enabled = false;			// エフェクト発光アニメーション停止
		
		m_FarmArea.setTutorial ( true );
		m_RecoveryHouse.setTutorial ( true );
	}

	/// <summary>
	/// 初期化処理
	/// </summary>	
	public void initialize ()
	{
		seedSelectScreen.preScreen = this;
		harvestScreen.preScreen = this;
		
		// 農場エリア
		m_FarmArea.initialize ();
		
		m_HouseEffectPlayer.playEffect ();
		seedStatusDialog.close ();

		// 回復ハウス
		EventDelegate.Set ( m_RecoveryHouse.GetComponent<UIButton> ().onClick, moveToRecoveryTop );
	}

	/// <summary>
	/// 回復ハウスに移動
	/// </summary>
	public void moveToRecoveryTop ()
	{
		// moveToNext hides this screen, shows the recovery screen and stops the effect.
		m_NextScreen = m_FarmRoot.recoveryTop;
		this.moveToNext ();
		m_SEPlayer.playTap ();
	}

	/// <summary>
	/// 画面を表示。
	/// </summary>
	public override void showScreen()
	{
		base.showScreen ();
		
		m_HouseEffectPlayer.playEffect ();
		m_Footer.footerMessage.loadMessage ( "MSG_FOOTER_FARM_TOP" );
		m_StatusWindow.show ();
	}

	/// <summary>
	/// 画面を消す。
	/// </summary>
	public override void moveToNext()
	{
		base.moveToNext ();
		// The effect is stopped after the base has already switched screens.
		m_HouseEffectPlayer.stopEffect ();
	}
	
	/// <summary>
	/// キャプションを表示
	/// </summary>
	public override void showCaption ()
	{
		// The farm top has no caption of its own, so showing it clears all captions.
		hideCaption ();
	}

	void OnDisable()
	{
		// Whenever this screen is deactivated, the farm confirm dialog is closed with it.
		farmConfirmDialog.HideDialog ();
	}

	/// <summary>
	/// 再描画
	/// </summary>
	public override void reset ()
	{
		// Instead of the base's active toggle, redrawing here only shows the status window again.
		m_StatusWindow.show ();
	}
}
