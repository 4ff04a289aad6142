/*
 * Shows rarity by activating one star object under a root, chosen by the rarity number.
 */
using UnityEngine;
using UnityEngine.UI;
public class CharaRarityInfo : MonoBehaviour {
	public GameObject m_Root;
	public GameObject[] m_Stars;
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
	private int m_Rarity;
	public int rarity {
		get{ return this.m_Rarity; }
		set { this.m_Rarity = value; }
	}

	public void setRarityImage(int value) {
		rarity = value;

		for (int i = 0; i < m_Stars.Length; i++) {
			// Only the star at index value - 1 is active, so 3 shows m_Stars[2]. A value of 0 or
			// one past the end of the array hides every star.
			if (i == value - 1) {
				m_Stars [i].SetActive (true);
			} else {
				m_Stars [i].SetActive (false);
			}
		}
	}
}
