/*
 * Drives a sort and class-filter dialog. Awake finds the child objects under "SelectSortDialog",
 * collects the class and type toggles, gives the background sprite a collider, and makes an
 * outside touch or the close button hide the dialog with a cancel sound. initialize must run after
 * Awake and after the public sortType field is set: it puts the two toggle sets in separate
 * groups, preselects the "all" class toggle and the type toggle matching sortType, and hides the
 * dialog. Callers then read getActiveFilterType and getActiveSortType, which map the active
 * toggle's object name to an int and store it in filterType or sortType.
 */
using UnityEngine;

/// <summary>
/// ソート選択ダイアログ.
/// </summary>
public class SelectSortDialog : MonoBehaviour 
{
	/// <summary>
	/// クラス選択リスト.
	/// </summary>
	private UIToggle[] m_ClassToggles;
	private UIToggle[] m_TypeToggles;

	private UIPanel m_Panel;

	/// <summary>
	/// ダイアログを閉じるボタン
	/// </summary>
	private UIButton m_CloseButton;

	/// <summary>
	/// 決定ボタン.
	/// </summary>
	private UIButton m_DecideSortButton;
	/// <summary>
	/// Exposes the decide button so another component can attach its handler; this class attaches
	/// none to it itself.
	/// </summary>
	public UIButton decideSortButton
	{
		get
		{
			return m_DecideSortButton;
		}
	}

	/// <summary>
	/// ダイアログの最初の状態を示すクラス.
	/// </summary>
	private UIToggle m_firstClass;
	/// <summary>
	/// ダイアログの最初の状態を示すタイプ.
	/// </summary>
	private UIToggle m_firstType;

	/// <summary>
	/// トグルのグループ番号.
	/// </summary>
	private static readonly int CLASS_TOGGLE_GROUP = 22;
	/// <summary>
	/// Distinct group ids keep the class and type toggles as two independent radio sets, so
	/// checking one class toggle never unchecks a type toggle.
	/// </summary>
	private static readonly int TYPE_TOGGLE_GROUP = 33;

	/// <summary>
	/// ダイアログの背景画像.
	/// </summary>
	private UISprite m_dialogBg;

	/// <summary>
	/// 範囲外をタッチしていないか判定をとるスクリプト
	/// </summary>
	private OutOfAreaCollider m_outofAreaColl;

	private void Awake()
	{
		var t = this.transform.FindChild("SelectSortDialog");
		var classTrans = t.FindChild("SelectClass");
		var typeTrans = t.FindChild("SelectType");
		
		m_ClassToggles = classTrans.GetComponentsInChildren<UIToggle>();
		m_TypeToggles = typeTrans.GetComponentsInChildren<UIToggle>();

		m_Panel = t.GetComponent<UIPanel>();

		m_CloseButton = t.FindChild("Close").GetComponent<UIButton>();
		m_DecideSortButton = t.FindChild("DecideSort").GetComponent<UIButton>();
		
		m_firstClass = classTrans.FindChild("SelectClassAll").GetComponent<UIToggle>();

		// UISpriteに当たり判定つける処理.
		m_dialogBg = t.FindChild("DialogBg").GetComponent<UISprite>();
		// The sprite has no collider of its own, so one is added at the sprite's current size and
		// then kept resized with the sprite.
		BoxCollider collider = m_dialogBg.gameObject.AddComponent<BoxCollider>();
		collider.size = m_dialogBg.localSize;
		m_dialogBg.autoResizeBoxCollider = true;

		// 効果音プレイヤーを見つけておく.
		CommonSEPlayer se = CommonSEPlayer.findComponent();
		
		var plane = t.FindChild( "UnselectableArea" );
		m_outofAreaColl = plane.gameObject.AddComponent<OutOfAreaCollider>();
		// The closure captures the sound player found once above; initialize later replaces this
		// handler.
		m_outofAreaColl.onClick = () => 
		{
				this.hide();
				se.playCancel();
		};
		
		// 閉じるボタンを押したときの処理
		EventDelegate.Set( m_CloseButton.onClick, new EventDelegate.Callback( ()=>
		{
				this.hide();
				se.playCancel();
		} ) );

		// Runs after the toggles are collected, but only needs the transform hierarchy.
		this.setSE();
	}

	public void initialize()
	{
		m_Panel.depth = 15;
		// Replaces the Awake handler, so from now on an outside touch hides the dialog without
		// playing the cancel sound.
		m_outofAreaColl.onClick = hide;

		// Reads the public sortType field; a value that matches no case leaves the result at
		// whatever m_firstType already held.
		m_firstType = findToggleFromSortType( sortType );

		foreach( var v in m_ClassToggles )
		{
			// Groups must be assigned before the values below are set, so that checking one toggle
			// clears its siblings.
			v.group = CLASS_TOGGLE_GROUP;
		}

		foreach( var v in m_TypeToggles )
		{
			v.group = TYPE_TOGGLE_GROUP;
		}

		m_firstClass.value = true;
		m_firstType.value = true;
		// The dialog stays hidden until show is called.
		this.hide();
	}

	public void show()
	{
		gameObject.SetActive( true );
	}

	public void hide()
	{
		gameObject.SetActive( false );
	}
	
	public UIToggle findToggleFromSortType( int sortType )
	{
		// The path is looked up on every call rather than cached.
		var typeTrans = this.transform.FindChild("SelectSortDialog/SelectType");

		var result = this.m_firstType;
		switch( (GlobalDefine.SortType)sortType )
		{
			case GlobalDefine.SortType.ATTACK:
				result = typeTrans.FindChild("SelectTypeAttack").GetComponent<UIToggle>();
				break;
			case GlobalDefine.SortType.COST:
				result = typeTrans.FindChild("SelectTypeCardCost").GetComponent<UIToggle>();
				break;
			case GlobalDefine.SortType.DATE:
				result = typeTrans.FindChild("SelectTypeAcquisition").GetComponent<UIToggle>();
				break;
			case GlobalDefine.SortType.HP:
				result = typeTrans.FindChild("SelectTypeHp").GetComponent<UIToggle>();
				break;
			case GlobalDefine.SortType.LV:
				result = typeTrans.FindChild("SelectTypeLv").GetComponent<UIToggle>();
				break;
			case GlobalDefine.SortType.RARITY:
				result = typeTrans.FindChild("SelectTypeRarity").GetComponent<UIToggle>();
				break;
			case GlobalDefine.SortType.TYPE:
				result = typeTrans.FindChild("SelectTypeClass").GetComponent<UIToggle>();
				break;
			case GlobalDefine.SortType.SKILL_COST:
				result = typeTrans.FindChild("SelectTypeSkillCost").GetComponent<UIToggle>();
				break;
		}
		
		return result;
	}

	public int getActiveFilterType()
	{
		// Example: an active toggle named "SelectClass04" gives filterType 2.
		var toggle = UIToggle.GetActiveToggle( CLASS_TOGGLE_GROUP );
		switch( toggle.name )
		{
			case "SelectClass00":
				this.filterType = 1;
				break;
			case "SelectClass01":
				this.filterType = 3;
				break;
			case "SelectClass02":
				this.filterType = 4;
				break;
			case "SelectClass03":
				this.filterType = 6;
				break;
			case "SelectClass04":
				this.filterType = 2;
				break;
			case "SelectClass05":
				this.filterType = 5;
				break;
			// Any other name, including the "SelectClassAll" toggle chosen by initialize, yields
			// 0.
			default:	// All.
				this.filterType = 0;
				break;
		}

		return this.filterType;
	}

	
	/// <summary>
	/// 選択しているソートトグルから、ソートタイプを返す。
	/// </summary>
	/// <returns></returns>
	public int getActiveSortType()
	{
		// If the active toggle's name matches no case, sortType keeps its previous value and that
		// value is returned.
		UIToggle toggle = UIToggle.GetActiveToggle( TYPE_TOGGLE_GROUP );
		switch( toggle.name )
		{
			case "SelectTypeAcquisition":
				this.sortType = (int)GlobalDefine.SortType.DATE;
				break;
			case "SelectTypeAttack":
				this.sortType = (int)GlobalDefine.SortType.ATTACK;
				break;
			case "SelectTypeCardCost":
				this.sortType = (int)GlobalDefine.SortType.COST;
				break;
			case "SelectTypeHp":
				this.sortType = (int)GlobalDefine.SortType.HP;
				break;
			case "SelectTypeLv":
				this.sortType = (int)GlobalDefine.SortType.LV;
				break;
			case "SelectTypeRarity":
				this.sortType = (int)GlobalDefine.SortType.RARITY;
				break;
			case "SelectTypeClass":
				this.sortType = (int)GlobalDefine.SortType.TYPE;
				break;
			case "SelectTypeSkillCost":
				this.sortType = (int)GlobalDefine.SortType.SKILL_COST;
				break;
		}
		
		return this.sortType;
	}

	/// <summary>
	/// ソート種別とフィルタ種別.
	/// </summary>
	public int sortType;
	public int filterType;
	
	private void setSE()
	{
		var se = CommonSEPlayer.findComponent();

		var sortTrans = this.transform.FindChild("SelectSortDialog/SelectType");
		for( int i = 0; i < sortTrans.childCount;i++ )
		{
			var button = sortTrans.GetChild(i).GetComponent<UIButton>();
			if( button == null ) continue;
			// EventDelegate.Set replaces any delegates already on onClick, so each direct child
			// button with a UIButton ends up with only the tap sound; children without one, or
			// nested deeper, are skipped.
			EventDelegate.Set( button.onClick, new EventDelegate.Callback( se.playTap ) );
		}

		var filterTrans = this.transform.FindChild("SelectSortDialog/SelectClass");
		for( int i = 0; i < filterTrans.childCount;i++ )
		{
			var button = filterTrans.GetChild(i).GetComponent<UIButton>();
			if( button == null ) continue;
			EventDelegate.Set( button.onClick, new EventDelegate.Callback( se.playTap ) );
		}
	}
}
