/*
 * Shows the confirmation dialog for the stage picked on the battle map. Awake builds the player
 * deck list under the enemy deck's parent, looks up its labels and buttons, and wires the start
 * and close buttons to the parent BattleMapConfirmSally screen. After initialize has run, each
 * enable reads that screen's selected stage table and id from the fixed data and fills the labels
 * and enemy deck. startTutorial removes the ways to close the dialog.
 */
using UnityEngine;

public class ConfirmSallyWindow : MonoBehaviour
{
	/// <summary>
	/// Parent screen that holds the current stage selection and does the screen moves; found
	/// through transform.parent in Awake.
	/// </summary>
	private BattleMapConfirmSally m_ConfirmSallyScreen = null;

	private SallyDeckListController m_PlayerDeck;
	private SallyEnemyDeck m_EnemyDeck;

	private UILabel m_CaptionSelectStage;	// ステージ名
	private UILabel m_StageStory;			// ステージストーリー
	private UILabel m_StaminaCostNum;		// 出撃コスト

	private UILabel m_SallyRestriction;		// 出撃制限

	private UISprite m_DialogBg;

	private UIButton m_StartBattleButton;	// バトルボタン
	private UIButton m_CloseButton;			// 「閉じる」ボタン

	private UIPanel m_Panel = null;

	/// <summary>
	/// Added to the UnselectableArea child; initialize points its onClick at moveToBack, so a tap
	/// outside the dialog closes it.
	/// </summary>
	private OutOfAreaCollider m_Collider = null;

	/// <summary>
	/// Set only by initialize; until then OnEnable does nothing, so enabling the window early never
	/// reads the stage selection.
	/// </summary>
	private bool m_Initialized = false;

	void Awake()
	{
		// Added at runtime to an existing child; that child's parent also receives the player deck
		// objects built below.
		m_EnemyDeck = transform.Find("SallyEnemyDeck").gameObject.AddComponent<SallyEnemyDeck>();

		// Builds PlayerDeck (with a UIScrollView) holding Root (with the list controller). The
		// controller's Awake reads UIPanel and UIScrollView from its parent and the arrow buttons
		// from its grandparent, so it needs this two-level shape.
		GameObject i_PlayerDeckObj = new GameObject("PlayerDeck");
		i_PlayerDeckObj.transform.parent = m_EnemyDeck.transform.parent;
		i_PlayerDeckObj.transform.localScale = Vector3.one;
		i_PlayerDeckObj.transform.localPosition = Vector3.zero;
		// Copies the window's layer onto the new objects.
		i_PlayerDeckObj.layer = gameObject.layer;
		i_PlayerDeckObj.AddComponent<UIScrollView>();
		GameObject i_Root = new GameObject("Root");
		i_Root.transform.parent = i_PlayerDeckObj.transform;
		i_Root.transform.localScale = Vector3.one;
		i_Root.layer = gameObject.layer;
		m_PlayerDeck = i_Root.AddComponent<SallyDeckListController>();

		m_Panel = GetComponent<UIPanel>();

		m_CaptionSelectStage = transform.FindChild("CaptionSelectStage").GetComponent<UILabel>();
		m_StageStory = transform.FindChild("StageStory").GetComponent<UILabel>();
		m_StaminaCostNum = transform.FindChild("StaminaCostNum").GetComponent<UILabel>();
		m_SallyRestriction = transform.FindChild("SallyRestriction").GetComponent<UILabel>();

		m_ConfirmSallyScreen = transform.parent.GetComponent<BattleMapConfirmSally>();
		m_StartBattleButton = transform.FindChild("ConfirmSallyMenu/StartBattle").GetComponent<UIButton>();
		m_CloseButton = transform.FindChild("Close").GetComponent<UIButton>();

		var i_UnSelectableArea = transform.FindChild("UnselectableArea");
		m_Collider = i_UnSelectableArea.gameObject.AddComponent<OutOfAreaCollider>();

		m_DialogBg = transform.FindChild("DialogBg").GetComponent<UISprite>();
		// Gives the dialog background a collider the size of the sprite; autoResizeBoxCollider
		// keeps it matched if the sprite resizes.
		var i_DialogCollider = m_DialogBg.gameObject.AddComponent<BoxCollider>();
		i_DialogCollider.size = m_DialogBg.localSize;
		m_DialogBg.autoResizeBoxCollider = true;

		// Looked up once and captured by both click handlers.
		var sePlayer = CommonSEPlayer.findComponent();

		// EventDelegate.Set replaces any delegates already on the button.
		EventDelegate.Set(m_StartBattleButton.onClick, () =>
		{
			m_ConfirmSallyScreen.moveToBattle();
			sePlayer.playTap();
		});
		EventDelegate.Set(m_CloseButton.onClick, () =>
		{
			m_ConfirmSallyScreen.moveToBack();
			sePlayer.playCancel();
		});
	}

	void OnEnable()
	{
		if( m_Initialized == false ) return;
		showSallyWindow();
	}

	public void initialize()
	{
		// Depth 3 keeps the window below the deck list panel (4) and its arrow buttons (5), which
		// SallyDeckListController.initialize sets.
		m_Panel.depth = 3;
		// Unlike the close button, an outside tap plays no cancel sound.
		m_Collider.onClick = m_ConfirmSallyScreen.moveToBack;
		m_PlayerDeck.initialize();
		
		m_Initialized = true;
	}

	public void startTutorial()
	{
		// With both close paths off, start battle remains this dialog's only exit; the deck list
		// locks its own controls.
		m_CloseButton.setColliderEnaibled( false );
		m_Collider.collider.enabled = false;
		m_PlayerDeck.startTutorial();
	}

	private void showSallyWindow()
	{
		// The stage is found by table name first, then by id within that table, both taken from
		// the parent screen.
		FixedBattleStageData.Param i_StageData = calvonor.SingletonMono<FixedData>.instance.getAllStageData().findFromStageTableName( m_ConfirmSallyScreen.selectedStageTableName ).findFromStageId( m_ConfirmSallyScreen.selectedStageId );

		m_CaptionSelectStage.text = i_StageData.stageName;
		m_StageStory.text = i_StageData.description;
		m_StaminaCostNum.text = i_StageData.cost.ToString();

		int limitation = i_StageData.limitation;
		// A limitation of 0 means no restriction and blanks the label; any other value is looked
		// up as an id in the stage limitation data.
		if( limitation == 0 )
		{
			m_SallyRestriction.text = string.Empty;
		}
		else
		{
			FixedStageLimitationData.Param param = calvonor.SingletonMono<FixedData>.instance.stageLimitationData.findFromId( limitation );
			m_SallyRestriction.text = param.description;
		}

		// The table name must be set before load, which reads it.
		m_EnemyDeck.enemyTableName = i_StageData.enemyTable;

		m_EnemyDeck.stageTableName = m_ConfirmSallyScreen.selectedStageTableName;
		m_EnemyDeck.stageId = m_ConfirmSallyScreen.selectedStageId;
		m_EnemyDeck.load();
	}

	public UIButton startBattleButton
	{
		get{ return m_StartBattleButton; }
	}

	public UILabel stageName
	{
		get{ return m_CaptionSelectStage; }
		// Setting this swaps the label that showSallyWindow writes into; it does not change any
		// text.
		set{ m_CaptionSelectStage = value; }
	}
	public SallyDeckListController playerDeck
	{
		get{ return m_PlayerDeck; }
	}
}
