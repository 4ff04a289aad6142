/*
 * Draws a character's allowed move directions as eight arrow sprites around a centre. A bool array
 * in 3x3 row-major order decides which arrows are enabled, and the array is stored so
 * setMovesImage() can reapply it later. Awake syncs the flag with the root's state and paints all
 * arrows red; setColor can repaint them afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharaMovesInfo : MonoBehaviour {
	public GameObject m_Root;
	public UISprite m_DirectionBottom;
	public UISprite m_DirectionBottomLeft;
	public UISprite m_DirectionBottomRight;
	public UISprite m_DirectionLeft;
	public UISprite m_DirectionRight;
	public UISprite m_DirectionTop;
	public UISprite m_DirectionTopLeft;
	public UISprite m_DirectionTopRight;
	private UnityEngine.Color m_PlayerColor = Color.red;

	private bool[] m_Moves;
	private bool m_IsUsed = false;

	void Awake() {
		isUsed = m_Root.activeSelf;
		setPlayerColor ();
	}

	public bool isUsed {
		get{ return this.m_IsUsed; }
		set {
			this.m_IsUsed = value;
			m_Root.gameObject.SetActive (this.m_IsUsed);
		}
	}

	public bool[] moves {
		get { return this.m_Moves; }
		set { this.m_Moves = value; }
	}

	public void setPlayerColor() {
		m_DirectionBottom.color = m_PlayerColor;
		m_DirectionBottomLeft.color = m_PlayerColor;
		m_DirectionBottomRight.color = m_PlayerColor;
		m_DirectionLeft.color = m_PlayerColor;
		m_DirectionRight.color = m_PlayerColor;
		m_DirectionTop.color = m_PlayerColor;
		m_DirectionTopLeft.color = m_PlayerColor;
		m_DirectionTopRight.color = m_PlayerColor;
	}

	/// <summary>
	/// Enables every arrow without touching m_Moves, so a later setMovesImage() call brings back
	/// the stored pattern.
	/// </summary>
	public void changeMovesImageForLeader() {
		//全部有効
		m_DirectionTopLeft.enabled = true;
		m_DirectionTop.enabled = true;
		m_DirectionTopRight.enabled = true;
		m_DirectionLeft.enabled = true;
		m_DirectionRight.enabled = true;
		m_DirectionBottomLeft.enabled = true;
		m_DirectionBottom.enabled = true;
		m_DirectionBottomRight.enabled = true;
	}

	public void setMovesImage(bool[] value) {
		m_Moves = value;

		// A null array throws here. A shorter array leaves the later arrows as they were, and
		// entries past index 8 are ignored.
		for (int index = 0; index < m_Moves.Length; index++) {
			switch (index) {
			case 0:
				m_DirectionTopLeft.enabled = m_Moves [index];
				break;
			case 1:
				m_DirectionTop.enabled = m_Moves [index];
				break;
			case 2:
				m_DirectionTopRight.enabled = m_Moves [index];
				break;
			case 3:
				m_DirectionLeft.enabled = m_Moves [index];
				break;
			// Index 4 is the centre of the grid, which has no arrow sprite.
			case 4:
				break;
			case 5:
				m_DirectionRight.enabled = m_Moves [index];
				break;
			case 6:
				m_DirectionBottomLeft.enabled = m_Moves [index];
				break;
			case 7:
				m_DirectionBottom.enabled = m_Moves [index];
				break;
			case 8:
				m_DirectionBottomRight.enabled = m_Moves [index];
				break;
			}
		}
	}

	/// <summary>
	/// Reapplies the last stored array, and throws if none was ever set.
	/// </summary>
	public void setMovesImage() {
		setMovesImage (m_Moves);
	}

	public void setColor(Color value) {
		m_DirectionRight.color = value;
		m_DirectionLeft.color = value;
		m_DirectionTop.color = value;
		m_DirectionTopRight.color = value;
		m_DirectionTopLeft.color = value;
		m_DirectionBottom.color = value;
		m_DirectionBottomRight.color = value;
		m_DirectionBottomLeft.color = value;
	}
}
