/*
 * Drives the battle footer that shows the details of one character. Awake finds the labels and
 * sprites by child path and adds an icon loader. It hides the achievement marks and sets the shown
 * battle id to -1, which means nothing is shown. showCardData fills every field, but skips the
 * work when the same battle id is already shown. updateCardData refreshes only the values that
 * change during play. showEmpty writes placeholders and sets the id back to -1, so the next
 * showCardData call draws again. setAchievement turns marks on or off from the battle data.
 */
using UnityEngine;

// バトルフッターの管理
public class BattleFooter : MonoBehaviour
{
	private CardImageLoader m_CharaIcon;
	private UILabel m_Attack;
	private UILabel m_Hp;
	private UILabel m_Lv;
	private UILabel m_CharaName;
	private UILabel m_SkillCost;
	private UILabel m_SkillText;
	private UILabel m_SkillName;

	private UISprite m_VegemedallIcon;
	private UISprite m_ClearMark1;
	private UISprite m_ClearMark2;
	private UISprite m_ClearMark3;


	private int m_BattleId;
	public int battleId
	{
		get{ return m_BattleId; }
	}

	private void Awake()
	{
		var panel = transform.FindChild("BattleFooterMenuSD.psd/ButtleFooterMenu");
		
		// A new CardImageLoader is added to the icon object here; it is not looked up.
		m_CharaIcon = panel.FindChild("CharaIconSmall").gameObject.AddComponent<CardImageLoader>();
		m_Attack = panel.FindChild("CharaAttackNum").GetComponent<UILabel>();
		m_Hp = panel.FindChild("CharaHpNum").GetComponent<UILabel>();
		m_Lv = panel.FindChild("CharaLvNum").GetComponent<UILabel>();
		m_CharaName = panel.FindChild("CharaName").GetComponent<UILabel>();
		m_SkillCost = panel.FindChild("CharaSkillManaCostNum").GetComponent<UILabel>();
		m_SkillText = panel.FindChild("CharaSkillExplain").GetComponent<UILabel>();
		m_SkillName = panel.FindChild("CharaSkillName").GetComponent<UILabel>();

		m_VegemedallIcon = panel.FindChild("VegemedalIcon").GetComponent<UISprite>();
		var group = panel.FindChild("ClearMark");
		m_ClearMark1 = group.FindChild("ClearMark1").GetComponent<UISprite>();
		m_ClearMark2 = group.FindChild("ClearMark2").GetComponent<UISprite>();
		m_ClearMark3 = group.FindChild("ClearMark3").GetComponent<UISprite>();

		m_VegemedallIcon.enabled = false;
		m_ClearMark1.enabled = false;
		m_ClearMark2.enabled = false;
		m_ClearMark3.enabled = false;

		// Any battleId other than -1 passes the guard in showCardData, so the first call always
		// draws.
		m_BattleId = -1;
	}

	// カード情報表示
	public void showCardData(BattleChara chara)
	{
		// Shows the same character again without a redraw; use updateCardData to refresh attack,
		// HP and cost.
		if(m_BattleId == chara.battleId) return;

		m_CharaIcon.gameObject.SetActive(true);
		m_CharaIcon.loadIconImage(chara.cardData.cardId);
		m_Attack.text = chara.attack.ToString();
		// For example, hp 35 with maxHp 50 shows "35/50".
		m_Hp.text = chara.hp.ToString() + "/" + chara.maxHp;
		m_Lv.text = chara.cardData.lv.ToString();
		m_CharaName.text = chara.cardEntity.cardName;

		// A character with no native skill gets the same placeholder skill texts as showEmpty.
		if(chara.skillNative != null)
		{
			m_SkillCost.text = chara.skillNative.getManaCost().ToString();
			m_SkillText.text = chara.skillNative.skillEntity.description;
			m_SkillName.text = chara.skillNative.skillEntity.skillName;
		}
		else
		{
			m_SkillCost.text = "--";
			m_SkillText.text = "スキルがありません";
			m_SkillName.text = "なし";
		}

		// カードID更新
		m_BattleId = chara.battleId;

		return;
	}

	// カード情報更新
	public void updateCardData(BattleChara chara)
	{
		// Icon, name, level, skill name and skill text keep what showCardData wrote. Nothing is
		// checked against m_BattleId.
		m_Attack.text = chara.attack.ToString();
		m_Hp.text = chara.hp.ToString() + "/" + chara.maxHp;

		if(chara.skillNative != null)
		{
			// With no native skill, the cost label keeps its previous text.
			m_SkillCost.text = chara.skillNative.getManaCost().ToString();
		}
	}

	// 空で表示
	public void showEmpty()
	{
		// Resetting to -1 makes the next showCardData redraw, even for the character shown before.
		m_BattleId = -1;

		m_CharaIcon.gameObject.SetActive(false);
		m_Attack.text = "---";
		m_Hp.text = "---/---";
		m_Lv.text = "--";
		m_CharaName.text = "NoName";
		m_SkillCost.text = "--";
		m_SkillText.text = "スキルがありません";
		m_SkillName.text = "なし";
	}

	// 戦果マークのセット
	public void setAchievement(BattleData battleData)
	{
		// Each flag works the same way: zero hides its mark and any other value shows it. Kill-all
		// controls mark 1, kill-king mark 2, capture mark 3, and stalemate the medal icon.
		if(battleData.achievementKillAll == 0)
		{
			m_ClearMark1.enabled = false;
		}
		else
		{
			m_ClearMark1.enabled = true;
		}

		if(battleData.achievementKillKing == 0)
		{
			m_ClearMark2.enabled = false;
		}
		else
		{
			m_ClearMark2.enabled = true;
		}

		if(battleData.achievementCapture == 0)
		{
			m_ClearMark3.enabled = false;
		}
		else
		{
			m_ClearMark3.enabled = true;
		}

		if(battleData.achievementStalemate == 0)
		{
			m_VegemedallIcon.enabled = false;
		}
		else
		{
			m_VegemedallIcon.enabled = true;
		}
	}


	/// <summary>
	/// show and hide change the active state of the whole footer object.
	/// </summary>
	public void show()
	{
		this.gameObject.SetActive(true);
	}

	public void hide()
	{
		this.gameObject.SetActive(false);
	}
}
