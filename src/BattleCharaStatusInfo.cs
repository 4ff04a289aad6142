/*
 * Keeps the numbers shown on one character's status panel and updates its labels, HP sliders and
 * gauge colour. setHpImage stores the values, fills both sliders with the HP ratio, colours the
 * bar by threshold and hides the gauge parts when the ratio is zero or below. The level overloads
 * differ: only the two-argument form records the maximum level and recolours the label. isUsed
 * shows or hides the whole panel through m_Root.
 */
using UnityEngine;

public class BattleCharaStatusInfo : MonoBehaviour
{
	public GameObject m_Root;
	public UILabel m_CharaATNum;
	public UILabel m_CharaHpNum;
	public UILabel m_CharaLvNum;
	public BattleCharaStateIcon m_StateIcon;
	public UISprite m_CharaHpAtBg;
	public UISprite m_CharaLvBg;
	
	// HP描画パーツ
	public UISprite m_HpGaugeFrame;
	public UISlider m_HPGaugeBar;
	public UISlider m_HpBarStyle;

	[HideInInspector]
	public bool isUsed
	{
		get { return m_IsUsed; }
		set
		{
			m_IsUsed = value;
			// The setter also shows or hides the panel root, so the flag and visibility never
			// drift apart.
			m_Root.SetActive(m_IsUsed);
		}
	}
	// HP現在値
	public int currentHp
	{
		get { return m_CurrentHp;}
		set{ m_CurrentHp = value; }
	}
	// HP最大値
	public int maxHp
	{
		get { return m_MaxHp;}
		set{ m_MaxHp = value; }
	}
	// 攻撃力
	public int atk
	{
	get { return m_Atk;}
	set{ m_Atk = value; }
	}
	// レベル
	public int lv
	{
		get { return m_Lv; }
		set { m_Lv = value; }
	}
	// Lv最大値
	public int maxLv
	{
		get { return m_MaxLv;}
		set { m_MaxLv = value; }
	}
	// ステータスアイコン
	public BattleCharaStateIcon stateIcon
	{
		get { return m_StateIcon; }
	}
	
	private bool m_IsUsed;
	// HP現在値
	private int m_CurrentHp;
	// HP最大値
	private int m_MaxHp;
	// HP割合
	private float m_HpRate;
	// 攻撃力
	private int m_Atk;
	// レベル
	private int m_Lv;
	// Lv最大値
	private int m_MaxLv;
	
	private readonly Color greenColor = new Color32(74, 231, 12, 255);
	private readonly Color yellowColor = new Color32(244, 195, 0, 255);
	private readonly Color redColor = new Color32(224, 52, 52, 255);
	private readonly Color MAX_LV_COLOR = Color.yellow;
	private readonly Color DEFAULT_COLOR = Color.white;
	
	// HP表示更新
	public void setHpImage(int i_CurrentHp, int i_MaxHp)
	{
		maxHp = i_MaxHp;
		currentHp = i_CurrentHp;
		// Float division gives the gauge fill; for example, 30 of 120 HP is 0.25.
		m_HpRate = (float)currentHp / (float)maxHp;
		// The parts are shown again before updating, so a gauge hidden at zero HP reappears if HP
		// rises later.
		activateAllHpInfo(true);
		m_CharaHpNum.text = currentHp.ToString();
		m_HPGaugeBar.value = m_HpRate;
		m_HpBarStyle.value = m_HpRate;
		checkColor();

		// ゲージがマイナスになることがありバグに見えるので、０のときにゲージ非表示にします。
		if (m_HpRate <= 0)
		{
			activateAllHpInfo(false);
		}
	}
	
	// ATK表示更新
	public void setAtkImage(int value)
	{
		atk = value;
		m_CharaATNum.text = value.ToString();
	}

	// lv表示更新	
	public void setLvImage(int value)
	{
		lv = value;
		m_CharaLvNum.text = value.ToString();
	}

	
	/// <summary>
	/// Unlike the one-argument overload, this form also stores maxLv and recolours the label:
	/// yellow at maximum level, white otherwise.
	/// </summary>
	public void setLvImage(int currentLv, int maxLv)
	{
		lv = currentLv;
		this.maxLv = maxLv;
		m_CharaLvNum.text = currentLv.ToString();

		changeColor(currentLv, maxLv);
	}

	private void changeColor(int currentLv, int maxLv)
	{
		if(currentLv == maxLv)
		{
			m_CharaLvNum.color = MAX_LV_COLOR;
		}
		else
		{
			m_CharaLvNum.color = DEFAULT_COLOR;
		}
	}
	
	public void activateAtInfo(bool value)
	{
		m_CharaATNum.gameObject.SetActive(value);
	}

	private void checkColor()
	{
		// The comparisons are strict, so a ratio exactly equal to HP_RATE_GREEN turns yellow and
		// one equal to HP_RATE_YELLOW turns red.
		if (m_HpRate > BattleDefine.HP_RATE_GREEN)
		{
			m_HPGaugeBar.foregroundWidget.color = greenColor;
		}
		else if (m_HpRate > BattleDefine.HP_RATE_YELLOW)
		{
			m_HPGaugeBar.foregroundWidget.color = yellowColor;
		}
		else
		{
			m_HPGaugeBar.foregroundWidget.color = redColor;
		}
	}
	
	private void activateAllHpInfo(bool value)
	{
		m_HPGaugeBar.gameObject.SetActive(value);
		m_HpGaugeFrame.gameObject.SetActive(value);
		m_HpBarStyle.gameObject.SetActive(value);
	}
}
