/*
 * Shows the label for the current sort type on a sort button. Awake finds the button and eight
 * labels by path and starts with DATE. changeLabel hides every label, then enables the one that
 * matches m_SortType. Any type without its own case gets the acquisition label.
 */
using UnityEngine;

/// <summary>
/// ------つのボタン制御処理クラス.
/// </summary>
public class SortButtonObject : MonoBehaviour
{
	/// <summary>
	/// ボタン.
	/// </summary>
	public UIButton m_Button;

	/// <summary>
	/// 獲得日順 テキスト.
	/// </summary>
	public UILabel m_SortLabelAcquisition;

	/// <summary>
	/// 攻撃順 テキスト.
	/// </summary>
	public UILabel m_SortLabelAttack;

	/// <summary>
	/// カードコスト順 テキスト.
	/// </summary>
	public UILabel m_SortLabelCardCost;

	/// <summary>
	/// 種類順 テキスト.
	/// </summary>
	public UILabel m_SortLabelClass;

	/// <summary>
	/// 体力順 テキスト.
	/// </summary>
	public UILabel m_SortLabelHp;

	/// <summary>
	/// カードレベル順 テキスト.
	/// </summary>
	public UILabel m_SortLabelLv;

	/// <summary>
	/// レア順 テキスト.
	/// </summary>
	public UILabel m_SortLabelRarity;

	/// <summary>
	/// スキルマナコスト順 テキスト.
	/// </summary>
	public UILabel m_SortLabelSkillCost;

	/// <summary>
	/// ソートタイプ.
	/// </summary>
	private GlobalDefine.SortType m_SortType;

	/// <summary>
	/// ボタンのプロパティ.
	/// </summary>
	public UIButton button {
		get { return m_Button; }
	}

	/// <summary>
	/// ボタンの SortType プロパティ.
	/// </summary>
	public GlobalDefine.SortType sortType {
		get { return m_SortType; }
		// The setter only stores the value; labels change only when changeLabel is called.
		set { m_SortType = value;}
	}

	/// <summary>
	/// Awake.
	/// </summary>
	private void Awake()
	{
		//初期状態はDATEにしておく.
		m_Button = transform.Find("SortBg").GetComponent<UIButton>();
		// Each label must exist at these exact paths under SortLabel, or the lookup throws in
		// Awake.
		m_SortLabelAcquisition = transform.Find("SortLabel/SortLabelAcquisition").GetComponent<UILabel>();
		m_SortLabelAttack = transform.Find("SortLabel/SortLabelAttack").GetComponent<UILabel>();
		m_SortLabelCardCost = transform.Find("SortLabel/SortLabelCardCost").GetComponent<UILabel>();
		m_SortLabelClass = transform.Find("SortLabel/SortLabelClass").GetComponent<UILabel>();
		m_SortLabelHp = transform.Find("SortLabel/SortLabelHp").GetComponent<UILabel>();
		m_SortLabelLv = transform.Find("SortLabel/SortLabelLv").GetComponent<UILabel>();
		m_SortLabelRarity = transform.Find("SortLabel/SortLabelRarity").GetComponent<UILabel>();
		m_SortLabelSkillCost = transform.Find("SortLabel/SortLabelSkillCost").GetComponent<UILabel>();

		// DATE is stored here, but no label is shown until changeLabel runs.
		m_SortType = GlobalDefine.SortType.DATE;
	}

	/// <summary>
	/// ボタンのラベル設定.
	/// </summary>
	public void changeLabel()
	{
		// Hiding all labels first leaves exactly one label visible after the switch.
		allDeactive();

		switch( m_SortType )
		{
		case GlobalDefine.SortType.ATTACK:
			m_SortLabelAttack.gameObject.SetActive(true);
			break;
		case GlobalDefine.SortType.COST:
			m_SortLabelCardCost.gameObject.SetActive(true);
			break;
		case GlobalDefine.SortType.DATE:
			m_SortLabelAcquisition.gameObject.SetActive(true);
			break;
		case GlobalDefine.SortType.TYPE:
			m_SortLabelClass.gameObject.SetActive(true);
			break;
		case GlobalDefine.SortType.HP:
			m_SortLabelHp.gameObject.SetActive(true);
			break;
		case GlobalDefine.SortType.LV:
			m_SortLabelLv.gameObject.SetActive(true);
			break;
		case GlobalDefine.SortType.RARITY:
			m_SortLabelRarity.gameObject.SetActive(true);
			break;
		case GlobalDefine.SortType.SKILL_COST:
			m_SortLabelSkillCost.gameObject.SetActive(true);
			break;
		// Any SortType value without a case here, for example one added to GlobalDefine later,
		// shows the acquisition label.
		default:
			m_SortLabelAcquisition.gameObject.SetActive(true);
			break;
		}
	}

	/// <summary>
	/// ボタンのラベル設定.
	/// </summary>
	/// <param name="i_SortType">ソートタイプ</param>
	public void changeLabel( GlobalDefine.SortType i_SortType )
	{
		// The type is stored before the refresh, so the sortType getter reports it afterwards.
		m_SortType = i_SortType;
		changeLabel();
	}


	/// <summary>
	/// 表示しているラベルをすべて非表示にする.
	/// </summary>
	private void allDeactive() {

		// All eight labels are hidden, including the one about to be shown again.
		m_SortLabelAcquisition.gameObject.SetActive(false);
		m_SortLabelAttack.gameObject.SetActive(false);
		m_SortLabelCardCost.gameObject.SetActive(false);
		m_SortLabelClass.gameObject.SetActive(false);
		m_SortLabelHp.gameObject.SetActive(false);
		m_SortLabelLv.gameObject.SetActive(false);
		m_SortLabelRarity.gameObject.SetActive(false);
		m_SortLabelSkillCost.gameObject.SetActive(false);	
	}
}
