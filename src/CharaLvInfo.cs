/*
 * Shows a level number over a background sprite. There is no root object, so isUsed turns both
 * objects on or off directly. Setting value updates the label at once.
 */
using UnityEngine;
using UnityEngine.UI;
public class CharaLvInfo : MonoBehaviour {
	public UISprite m_CharaLvBg;
	public UILabel m_CharaLvNum;
	private bool m_IsUsed = false;

	public bool isUsed {
		get{ return m_IsUsed; }
		set{ 
			this.m_IsUsed = value;
			if (value) {
				activeAll ();
			} else {
				deactiveAll ();
			}
		}
	}

	private int m_Value;
	public int value {
		get { return this.m_Value; }
		set { this.m_Value = value; this.m_CharaLvNum.text = value.ToString();}
	}

	private static readonly Color MAX_LV_COLOR = Color.yellow;
	private static readonly Color DEFAULT_COLOR = Color.white;

	/// <summary>
	/// The label turns yellow only when the level equals the cap exactly, for example 50 of 50. Any
	/// other pair, including a level above the cap, resets it to white.
	/// </summary>
	public void changeColor(int currentLv, int maxLv) {

		if (currentLv == maxLv) {
			m_CharaLvNum.color = MAX_LV_COLOR;
		} else {
			m_CharaLvNum.color = DEFAULT_COLOR;
		}
	}

	private void activeAll() {
		m_CharaLvBg.gameObject.SetActive (true);
		m_CharaLvNum.gameObject.SetActive (true);
	}

	private void deactiveAll() {
		m_CharaLvBg.gameObject.SetActive (false);
		m_CharaLvNum.gameObject.SetActive (false);
	}
}
