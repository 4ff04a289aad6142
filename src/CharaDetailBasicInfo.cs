/*
 * Fills the left-hand labels of the character detail screen from a CardData. Awake finds six child
 * labels by fixed names. setData then writes attack, card cost and HP, followed by the skill's
 * description, mana cost and name.
 */
using UnityEngine;

/// <summary>
/// シーン上のキャラ詳細の左側のメーター制御スクリプト.
/// </summary>
public class CharaDetailBasicInfo : MonoBehaviour
{
	/// <summary>
	/// 攻撃.
	/// </summary>
	private UILabel m_CharaAttackNum;

	/// <summary>
	/// カード使用マナ数.
	/// </summary>
    private UILabel m_CharaCardCostNum;

	/// <summary>
	/// キャラHP.
	/// </summary>
	private UILabel m_CharaHpNum;

	/// <summary>
	/// スキル説明.
	/// </summary>
    private UILabel m_CharaSkillExplain;

	/// <summary>
	/// スキルマナコスト.
	/// </summary>
    private UILabel m_CharaSkillManaCostNum;

	/// <summary>
	/// スキル名.
	/// </summary>
    private UILabel m_CharaSkillName;

	/// <summary>
	/// Awake.
	/// </summary>
    private void Awake()
    {
        // Each child must exist under these exact names. Otherwise FindChild gives null and this
        // line throws before any later label is found.
        m_CharaAttackNum = transform.FindChild( "CharaAttackNum" ).GetComponent<UILabel>();
		m_CharaCardCostNum = transform.FindChild( "CharaCardCostNum" ).GetComponent<UILabel>();
		m_CharaHpNum = transform.FindChild( "CharaHpNum" ).GetComponent<UILabel>();
		m_CharaSkillExplain = transform.FindChild( "CharaSkillExplain" ).GetComponent<UILabel>();
        m_CharaSkillManaCostNum = transform.FindChild( "CharaSkillManaCostNum" ).GetComponent<UILabel>();
		m_CharaSkillName = transform.FindChild( "CharaSkillName" ).GetComponent<UILabel>();
    }

	/// <summary>
	/// 入力されたデータから必要な値を取り出しSetしていく.
	/// </summary>
	/// <param name="i_CardData">カードのデータ.</param>
	public void setData( CardData i_CardData )
	{
		// The three numeric labels are written before the try, so they keep their values even when
		// the skill part fails.
		CardData cardData	= i_CardData;
        m_CharaAttackNum.text	    = cardData.attack.ToString();
		m_CharaCardCostNum.text		= cardData.param.cost.ToString();
		m_CharaHpNum.text			= cardData.hp.ToString();



        //スキルがない時は例外が生じるがそれはスルーして構わない.
		try {
			FixedSkillData.Param skill = cardData.param.skillEntity;
			m_CharaSkillExplain.text = skill.description;
			m_CharaSkillManaCostNum.text = skill.cost.ToString();
			m_CharaSkillName.text = skill.skillName;	
		} catch (UnityException unityException) {
            m_CharaSkillExplain.text = "--";
	        m_CharaSkillManaCostNum.text = "--";
	        m_CharaSkillName.text = "--";
			Debug.LogError( unityException );
		} 
    }	
}
