/*
 * Tappable frame for entering a serial code. Awake finds the sibling SerialCode label, adds an
 * edit helper and sizes a box collider to the frame sprite so the frame receives presses. A press
 * opens the keyboard writing into that label, and serialCode reads the label back.
 */
using UnityEngine;

public class EtcInputSerialCodeForm : MonoBehaviour {

	private UILabel		m_FormLabel;
	private EditLabel	m_EditLabel;

	public string serialCode {
		get { return m_FormLabel.text; }
	}

	private void Awake() {
		m_FormLabel = transform.parent.FindChild("SerialCode").GetComponent<UILabel>();
		m_EditLabel = gameObject.AddComponent<EditLabel> ();
		BoxCollider touchBox = gameObject.AddComponent<BoxCollider> ();
		UISprite	sprite = gameObject.GetComponent<UISprite> ();
		touchBox.size = new Vector3 (sprite.width, sprite.height);
		
	}

	public void setUp() {
		//初期化
		m_FormLabel.text = string.Empty;
	}

	private void OnPress(bool isDown) {
		// Only press-down opens the keyboard; the release event returns early.
		if (!isDown) {
			return;
		}
		m_EditLabel.openKeyboard (m_FormLabel, GlobalDefine.SERIAL_CODE_MAX_LENGTH, null, TouchScreenKeyboardType.NamePhonePad);
	}
}
