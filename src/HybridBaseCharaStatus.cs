/*
 * Previews the base card's stats as they will be after fusion. setLabel takes the card from
 * getClone, applies the limit-break level bonus and the materials' total exp from HybridData,
 * recalculates, and writes each field. Values that differ from the original card are tinted aqua
 * with NGUI color tags. showStatus and hideStatus toggle every child, and hideStatus leaves the
 * background, captions, opaque layer and icon visible.
 */
using UnityEngine;

public class HybridBaseCharaStatus : MonoBehaviour 
{
	public UILabel m_CharaName;
	public UILabel m_CharaLv;
	public UILabel m_CharaRarity;
	public UILabel m_CharaExp;
	public UILabel m_CharaHPNum;
	public UILabel m_CharaAttackNum;
	public UILabel m_CharaCardCostNum;
	
	private UILabel m_Exp;
	
	private HybridExpGauge m_ExpGauge;
	
	public ThumbImageLoader m_CharaIcon;
	
	private HybridData m_HybridData;
	
	private EffectBase m_LimitBreakEffect;
	public EffectBase limitBreakNoticeEffect{ get{ return m_LimitBreakEffect; } }
	
	private CardData m_AfterCard;
	public CardData afterCard{ get{ return m_AfterCard; } }

	public GameObject m_Bg;
	public GameObject m_MessageSelectCaption;
	public GameObject m_MessageBaseCharaCaption;
	public GameObject m_CharaHybridBgOpeque;
	
	void Awake()
	{
		// Children are looked up by exact name, and the shared HybridData and limit-break effect
		// by global name, so renaming any of them breaks Awake.
		m_CharaName = transform.FindChild("CharaName").GetComponent<UILabel>();
		m_CharaLv = transform.FindChild("CharaLvNum").GetComponent<UILabel>();
		m_CharaRarity = transform.FindChild("CharaRarity").GetComponent<UILabel>();
		m_CharaExp = transform.FindChild("CharaExpNum").GetComponent<UILabel>();
		m_CharaHPNum = transform.FindChild("CharaHpNum").GetComponent<UILabel>();
		m_CharaAttackNum = transform.FindChild("CharaAttackNum").GetComponent<UILabel>();
		m_CharaCardCostNum = transform.FindChild("CharaCardCostNum").GetComponent<UILabel>();
		
		m_CharaIcon = transform.FindChild("CharaIcon").gameObject.AddComponent<ThumbImageLoader>();
		
		m_HybridData = GameObject.Find("CharaCharaHybridSD.psd").GetComponent<HybridData>();
		
		m_Bg = transform.FindChild("CharaHybridBg").gameObject;
		m_MessageSelectCaption = transform.FindChild("MessageSelectBaseChara").gameObject;
		m_MessageBaseCharaCaption = transform.FindChild("CaptionBaseChara").gameObject;
		m_CharaHybridBgOpeque = transform.FindChild("CharaHybridBgOpeque").gameObject;
		
		m_ExpGauge = transform.FindChild("LevelUpGauge").gameObject.AddComponent<HybridExpGauge>();
		
		m_LimitBreakEffect = GameObject.Find ("LimitBreakEffect").GetComponent<EffectBase>();
		
		m_Exp = transform.FindChild("GetExpNum").GetComponent<UILabel>();
		m_Exp.color = Color.white;
	}
	
	public void setLabel( CardData i_CardData )
	{
		if( i_CardData == null ) {
			return;
		}
		
		
		// The original i_CardData is left for the "before" side of every comparison below, while
		// the preview changes go to the getClone result.
		m_AfterCard = i_CardData.getClone();
		
		// A limit break raises the preview's max level by the fixed bonus and plays the notice
		// effect. Otherwise the effect is stopped so a previous preview's effect does not linger.
		if( m_HybridData.isLimitBreak ) {
			m_AfterCard.maxLv += GlobalDefine.HYBRID_LIMIT_BREAK_LEVEL;
		
			m_LimitBreakEffect.playEffect("start");
		}
		else {
			m_LimitBreakEffect.stopEffect();
		}
		
		
		// Both exp and maxLv are adjusted before calculateStatus, so the recalculated values are
		// based on them.
		m_AfterCard.exp += m_HybridData.totalExp;
		
		m_AfterCard.calculateStatus();
		
		
		m_CharaName.text = afterCard.param.cardName;
		
		var rareData = calvonor.SingletonMono<FixedData>.instance.rareData.findFromRareId( afterCard.param.rare );
		
		var rare = rareData.rareName;
		
		m_CharaRarity.text = rare;
		
		m_CharaCardCostNum.text = afterCard.param.cost.ToString();
		
		// Shown as "lv/maxLv", with each half coloured on its own, so only the max level turns
		// aqua when just the limit break changes it.
		m_CharaLv.text = convertTextColor( i_CardData.lv, afterCard.lv);
		m_CharaLv.text += "/" + convertTextColor ( i_CardData.maxLv, afterCard.maxLv);
		
		m_CharaExp.text = convertTextColor ( i_CardData.exp, afterCard.exp );
		
		m_CharaHPNum.text = convertTextColor ( i_CardData.hp, afterCard.hp);
		
		m_CharaAttackNum.text = convertTextColor( i_CardData.attack, afterCard.attack);
		
		
		m_ExpGauge.setValue( afterCard.getExpBarRate() );
		
		m_Exp.text = expText( i_CardData.exp, afterCard.exp );
	}
	
	/// <summary>
	/// NGUI color markup: text between this tag and "[-]" is drawn aqua.
	/// </summary>
	private readonly string COLOR_AQUA = "[00FFFF]";
	
	private string convertTextColor( int i_OldParam, int i_Param )
	{
		var text = i_Param.ToString();
		
		if( checkParamChange(i_OldParam, i_Param) ) {
			return text = COLOR_AQUA + text + "[-]";
		}
		
		return text;
	}
	
	private string expText( int i_OldExp, int i_Exp )
	{
		var text = i_Exp - i_OldExp;

		// A gain of zero or less is shown plain, e.g. 120 to 120 gives "+0EXP". A real gain is
		// aqua, e.g. 100 to 350 gives "+250EXP".
		if( text <= 0 ) {
			return "+" + text.ToString() + "EXP";
		}
		
		return COLOR_AQUA + "+" + text.ToString() + "EXP[-]";
	}

	private bool checkParamChange( int i_OldParam, int i_Param )
	{
		return i_OldParam == i_Param ? false : true;
	}
	
	public void showStatus()
	{
		foreach( Transform childObj in transform ) {
			childObj.gameObject.SetActive(true);
		}
	}
	
	public void hideStatus()
	{	
		// Hides every child first, then re-enables only the frame, captions and icon, so an empty
		// slot still shows its placeholder.
		foreach( Transform childObj in transform ) {
			childObj.gameObject.SetActive(false);
		}
		
		m_Bg.SetActive(true);
		m_MessageSelectCaption.SetActive(true);
		m_MessageBaseCharaCaption.SetActive(true);
		m_CharaHybridBgOpeque.SetActive(true);
		
		m_CharaIcon.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Hides the effect.
	/// </summary>
	public void hideEffect()
	{
		// Only jumps to the "stop" label once the effect's LWF data is loaded.
		if( limitBreakNoticeEffect.lwf != null ) {
			limitBreakNoticeEffect.rootMovie.GotoAndPlay("stop");
		}
	}
}
