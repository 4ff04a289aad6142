/*
 * Shows a battle popup with one character's thumbnail, name, current and max HP, attack, and
 * native skill details. Awake binds the child widgets by name and wires the close button, and
 * Start hides the window. showSkillWindow fills the window from a BattleChara and activates it.
 * The thumbnail object is created on the first show and reused after that. Closing hides the
 * window and then calls the optional closeHandler.
 */
using UnityEngine;

public class BattleGuiSkillWindow : MonoBehaviour
{
	private UISprite m_CharaIcon;
	private UILabel m_CharaName;
	private UILabel m_CharaHp;
	private UILabel m_CharaAtk;
	private UILabel m_SkillName;
	private UILabel m_SkillExplain;
	private UILabel m_SkillManaCost;
	private UIButton m_Close;
	private System.Action m_CloseHandler;
	private CharaThumbImageObject m_ThumbImage;

	public bool isActive
	{
		get { return gameObject.activeSelf; }
	}
	
	public System.Action closeHandler
	{
		get { return m_CloseHandler; }
		set { m_CloseHandler = value; }
	}
	
	/// <summary>
	/// Each lookup needs a child with that exact name; if one is missing, FindChild returns null
	/// and the chained GetComponent call throws.
	/// </summary>
	private void Awake()
	{
		m_CharaIcon = transform.FindChild("CharaIcon").GetComponent<UISprite>();
		m_CharaName = transform.FindChild("CharaName").GetComponent<UILabel>();
		m_CharaHp = transform.FindChild("CharaHpNum").GetComponent<UILabel>();
		m_CharaAtk = transform.FindChild("CharaAttackNum").GetComponent<UILabel>();
		m_SkillName = transform.FindChild("CharaSkillName").GetComponent<UILabel>();
		m_SkillExplain = transform.FindChild("CharaSkillExplain").GetComponent<UILabel>();
		m_SkillManaCost = transform.FindChild("CharaSkillManaCostNum").GetComponent<UILabel>();
		m_Close = transform.FindChild("Close").GetComponent<UIButton>();
		m_CloseHandler = null;
		EventDelegate.Add(m_Close.onClick, onPushClose);
	}
	
	private void Start()
	{
		gameObject.SetActive(false);
	}

	public void showSkillWindow(BattleChara chara)
	{
		// On the first show the thumbnail takes the icon's parent, position and depth, and the
		// static sprite is hidden so only the thumbnail shows.
		if (m_ThumbImage == null)
		{
			GameObject loadCharaImage = Instantiate(Resources.Load( "CommonCharaThumbImageSD.psd" )) as GameObject;
			loadCharaImage.SetActive(true);
			m_ThumbImage = loadCharaImage.GetComponent<CharaThumbImageObject>();
			m_ThumbImage.transform.parent = m_CharaIcon.transform.parent;
			m_ThumbImage.transform.localPosition = m_CharaIcon.transform.localPosition;
			m_ThumbImage.transform.localScale = Vector3.one;
			m_ThumbImage.addThumbDepth(m_CharaIcon.depth);
			m_CharaIcon.gameObject.SetActive(false);
		}
		// カード情報のコピーを作る
		// HPなど現在の値を設定する
		CardData cardData = calvonor.CloneObject.clone<CardData>(chara.cardData);
		cardData.hp = chara.hp;
		m_ThumbImage.setup(cardData);
		m_ThumbImage.showCommonCharaThumb(true);
		FixedCardData.Param cardParam = chara.cardEntity;
		gameObject.SetActive(true);
		m_CharaName.text = cardParam.cardName;
		// For example, hp 35 and maxHp 50 show as "35/50".
		m_CharaHp.text = chara.hp + "/" + chara.maxHp;
		m_CharaAtk.text = chara.attack.ToString();
		if (chara.skillNative != null)
		{
			FixedSkillData.Param skillParam = chara.skillNative.skillEntity;
			
			m_SkillName.text = skillParam.skillName;
			m_SkillExplain.text = skillParam.description;
			m_SkillManaCost.text = chara.skillNative.getManaCost().ToString();
			
		}
		else
		{
			m_SkillName.text = "なし";
			m_SkillExplain.text = string.Empty;
			m_SkillManaCost.text = "-";
		}
	}

	public void onPushClose()
	{
		// The window is hidden before the handler runs, so the handler sees isActive as false.
		gameObject.SetActive(false);
		if (closeHandler != null)
		{
			closeHandler();
		}
	}
}
