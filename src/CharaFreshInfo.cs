/*
 * Shows one of six freshness icons under a root object, chosen by an integer level, and has a
 * boosted mode that reuses the first icon. Each setter first hides every icon through
 * activatecAll, so only the icons it then enables stay visible.
 */
using UnityEngine;
using UnityEngine.UI;
public class CharaFreshInfo : MonoBehaviour {
	public GameObject m_Root;
	public UISprite m_FreshIcon1;
	public UISprite m_FreshIcon2;
	public UISprite m_FreshIcon3;
	public UISprite m_FreshIcon4;
	public UISprite m_FreshIcon5;
	public UISprite m_FreshIcon6;
	public UISprite m_FreshIcon6moji;
	private bool m_IsUsed = false;
	public bool isUsed {
		get{ return m_IsUsed; }
		set {
			this.m_IsUsed = value; m_Root.SetActive(this.m_IsUsed);
		}
	}
	/// <summary>
	/// Copies the root's current active state into the flag without calling SetActive, so the flag
	/// matches the scene as loaded.
	/// </summary>
	void Awake() {
		m_IsUsed = m_Root.activeSelf;
	}
	private int m_Fresh;
	public int fresh {
		get{ return this.m_Fresh; }
		set { this.m_Fresh = value; }
	}

	public void setBoostedImage(bool value) {
		activatecAll (false);
		m_FreshIcon1.enabled = value;
	}

	public void setFreshnessImage(int value) {
		fresh = value;
		activatecAll (false);

		// Levels run downward: 5 shows icon 1 and 0 shows icon 6 plus its extra sprite. Any other
		// value leaves all icons hidden.
		switch (fresh) {
		case 5:
			m_FreshIcon1.enabled = true;
			break;
		case 4:
			m_FreshIcon2.enabled = true;
			break;
		case 3:
			m_FreshIcon3.enabled = true;
			break;
		case 2:
			m_FreshIcon4.enabled = true;
			break;
		case 1:
			m_FreshIcon5.enabled = true;
			break;
		case 0:
			m_FreshIcon6.enabled = true;
			m_FreshIcon6moji.enabled = true;
			break;
		}
	}

	private void activatecAll(bool value) {
		m_FreshIcon1.enabled = value;
		m_FreshIcon2.enabled = value;
		m_FreshIcon3.enabled = value;
		m_FreshIcon4.enabled = value;
		m_FreshIcon5.enabled = value;
		m_FreshIcon6.enabled = value;
		m_FreshIcon6moji.enabled = value;
	}
}
