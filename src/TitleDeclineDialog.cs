/*
 * Shows a full-screen decline dialog that starts hidden; its Back button reopens the use-policy
 * confirmation dialog, hides this dialog and plays a tap sound.
 */
using UnityEngine;

public class TitleDeclineDialog : MonoBehaviour {
	private CommonSEPlayer m_SEPlayer;

	// Use this for initialization
	private void Awake () {
		this.m_SEPlayer = CommonSEPlayer.findComponent();

		UIButton backButton = transform.FindChild("Back").GetComponent<UIButton>();

		this.gameObject.SetActive(false);

		// GameObject.Find only finds active objects, so the confirmation dialog must be active
		// when this Awake runs.
		TitleUsePolicyConfirmDialog usePolicyDialog = GameObject.Find("TitleUsePolicyConfirmSD.psd").GetComponent<TitleUsePolicyConfirmDialog>();

		// 背景にコリジョンを付けて操作不能にしておく
		BoxCollider collider = this.transform.FindChild("DialogBg").gameObject.AddComponent<BoxCollider>();
		// コリジョンのサイズを画面解像度に合わせる
		collider.size = GlobalDefine.SCREEN_COLLIDER_SIZE;

		// Set replaces any earlier onClick handlers rather than adding one.
		EventDelegate.Set(backButton.onClick, delegate() {
			// 利用規約の確認ダイアログを表示
			usePolicyDialog.allSetActive(true);
			this.hide();

			// 決定音
			this.m_SEPlayer.playTap();
		});
	}

	/// <summary>
	/// ダイアログの表示
	/// </summary>
	public void show() {
		this.gameObject.SetActive(true);
	}

	/// <summary>
	/// ダイアログの非表示
	/// </summary>
	public void hide() {
		this.gameObject.SetActive(false);
	}
}
