using UnityEngine;
/// <summary>
/// Type (card colour) display that shows the single mark for the given type.
/// </summary>
public class CharaTypeInfo : MonoBehaviour {
	public GameObject m_Root;
	public GameObject[] m_Types;
	private bool m_IsUsed = false;

	void Awake() {
		isUsed = m_Root.activeSelf;
	}

	public bool isUsed {
		get{ return m_IsUsed; }
		set {
			this.m_IsUsed = value; m_Root.SetActive(this.m_IsUsed);
		}
	}
	private int m_Type;
	public int type {
		get{ return this.m_Type; }
		set { this.m_Type = value; }
	}

	/// <summary>
	/// Types count from 1 (GlobalDefine.CardColor), so type 3 shows m_Types[2] alone.
	/// </summary>
	public void setTypeImage(int value) {
		type = value;

		for (int i = 0; i < m_Types.Length; i++) {
			m_Types [i].SetActive (i == value - 1);
		}
	}
}
