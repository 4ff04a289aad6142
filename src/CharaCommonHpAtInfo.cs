/*
 * Holds a character's HP, max HP and attack and shows them as text labels. isUsed shows or hides
 * the whole root object, and each set method stores its value before writing it to a label.
 */
using UnityEngine;
using UnityEngine.UI;
public class CharaCommonHpAtInfo : MonoBehaviour {
	public GameObject m_Root;
	public UILabel m_CharaATNum;
	public UILabel m_CharaHpNum;
	public UISprite m_CharaHpAtBg;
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

	/// <summary>
	/// Both values are stored, but only the current HP is written to a label; maxHp is only kept in
	/// its field.
	/// </summary>
	public void setHpImage(int i_CurrentHp, int i_MaxHp) {
		maxHp = i_MaxHp;
		currentHp = i_CurrentHp;
		m_CharaHpNum.text = currentHp.ToString ();
	}

	public void setAtkImage(int value) {
		atk = value;
		m_CharaATNum.text = value.ToString();
	}
}
