/*
 * Wires the name-entry panel's OK button to open the player-name confirmation through the shared
 * input dialog, playing a tap sound, and adds a name-frame component to its child. Lookups happen
 * in Awake, but the sound player is only fetched in Start, so pressOkButton relies on Start having
 * run.
 */
using UnityEngine;

public class TutorialInputName : MonoBehaviour {
	TutorialInputDialog m_Dialog;
	CommonSEPlayer m_SEPlayer;

	void Awake() {
		UIButton okButton = transform.FindChild("Ok/ConfirmOk").GetComponent<UIButton>();
		EventDelegate.Set( okButton.onClick, pressOkButton );

		transform.FindChild("NameFrame").gameObject.AddComponent<TutorialNameFrame>();

		m_Dialog = GameObject.Find("TitleInputPlayerNameSD.psd").GetComponent<TutorialInputDialog>();
	}

	void Start() {
		m_SEPlayer = CommonSEPlayer.findComponent();
	}

	public void show() {
		gameObject.SetActive( true );
	}

	public void hide() {
		gameObject.SetActive( false );
	}

	// プレイヤー名確認ダイアログを表示します.
	public void pressOkButton() {
		m_Dialog.showConfirmName();

		m_SEPlayer.playTap();
	}
}
