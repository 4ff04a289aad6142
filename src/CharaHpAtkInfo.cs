/*
 * Shows a character's HP as a number and a coloured gauge, and attack as a number. setHpImage
 * computes the fill ratio once, pushes it to both sliders, colours the gauge from it and hides the
 * gauge parts when HP is gone. isUsed toggles the whole root.
 */
using UnityEngine;
using UnityEngine.UI;
public class CharaHpAtkInfo : MonoBehaviour {
	public GameObject m_Root;
	public UILabel m_CharaATNum;
	public UILabel m_CharaHpNum;
	public UISprite m_CharaHpAtBg;
	public UISprite m_HPGaugeBar;
	public UISlider m_HpGaugeFrame;
	public UISlider m_HpBarStyle;
	private bool m_IsUsed = false;

	public bool isUsed {
		get{ return m_IsUsed; }
		set {
			this.m_IsUsed = value; m_Root.SetActive(this.m_IsUsed);
		}
	}

	private int m_CurrentHp;
	public int currentHp {
		get{ return this.m_CurrentHp; }
		set { this.m_CurrentHp = value; }
	}

	private int m_MaxHp;
	public int maxHp {
		get { return this.m_MaxHp; }
		set { this.m_MaxHp = value; }
	}

	private float m_HpRate;

	private int m_Atk;
	public int atk {
		get { return this.m_Atk; }
		set { this.m_Atk = value; }
	}
	private readonly Color greenColor = new Color32 (74, 231, 12, 255);
	private readonly Color yellowColor = new Color32 (244, 195, 0, 255);
	private readonly Color redColor = new Color32 (224, 52, 52, 255);

	public void setHpImage(int i_CurrentHp, int i_MaxHp) {
		maxHp = i_MaxHp;
		currentHp = i_CurrentHp;
		// Float division, so 30 and 100 give 0.3. A max of zero gives NaN or Infinity instead of
		// throwing.
		m_HpRate = (float)currentHp / (float)maxHp;

		// The gauge is turned on first so that one hidden at zero HP reappears once HP is above
		// zero. The HP label itself is never hidden here.
		activateAllHpInfo (true);

		m_CharaHpNum.text = currentHp.ToString ();
		m_HpGaugeFrame.value = m_HpRate;
		m_HpBarStyle.value = m_HpRate;

		checkColor ();

		if (m_HpRate <= 0) {
			activateAllHpInfo (false);
		}
	}

	public void setAtkImage(int value) {
		atk = value;
		m_CharaATNum.text = value.ToString();
	}

	public void activateAtInfo(bool value) {
		m_CharaATNum.gameObject.SetActive (value);
	}

	private void checkColor() {
		// At 0.51 and above the gauge is green, from 0.26 up to that it is yellow, and below that
		// red; a ratio of 0.3 gives yellow.
		if (m_HpRate >= 0.51f) {
			m_HpGaugeFrame.foregroundWidget.color = greenColor;
		} else if (m_HpRate >= 0.26f) {
			m_HpGaugeFrame.foregroundWidget.color = yellowColor;
		} else {
			m_HpGaugeFrame.foregroundWidget.color = redColor;
		}
	}

	private void activateAllHpInfo(bool value) {
		m_HPGaugeBar.gameObject.SetActive (value);
		m_HpGaugeFrame.gameObject.SetActive (value);
		m_HpBarStyle.gameObject.SetActive (value);
	}
}
