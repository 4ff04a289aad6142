/*
 * Tappable frame for the invite code. Awake finds the sibling InputCode label, clears it, and
 * sizes a box collider to the frame sprite so press events reach it. Press-down opens the keyboard
 * into that label, capped at SERIAL_CODE_MAX_LENGTH characters, and inviteCode returns what was
 * typed.
 */
using UnityEngine;

public class EtcInviteCodeForm : MonoBehaviour {
	
	private UILabel		m_InputForm;
	private EditLabel	m_EditLabel;
	
	public string inviteCode {
		get { return m_InputForm.text; }
	}
	
	private void Awake() {
		m_InputForm = transform.parent.FindChild("InputCode").GetComponent<UILabel>();
		m_EditLabel = gameObject.AddComponent<EditLabel> ();
		BoxCollider touchBox = gameObject.AddComponent<BoxCollider> ();
		UISprite	sprite = gameObject.GetComponent<UISprite> ();
		touchBox.size = new Vector3 (sprite.width, sprite.height);
		m_InputForm.text = string.Empty;
	}
	
	private void OnPress(bool isDown) {
		if (!isDown) {
			return;
		}
		m_EditLabel.openKeyboard (m_InputForm, GlobalDefine.SERIAL_CODE_MAX_LENGTH, null, TouchScreenKeyboardType.NamePhonePad);
	}
}
