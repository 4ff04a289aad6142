/*
 * Wires the support menu's four buttons in Awake and sends each press through the shared
 * controller. The controller supplies the sound effects, the transfer-code issue and input
 * dialogs, and the unselectable-area switch. Every handler uses the controller, so the controller
 * property must be set before any button is pressed. initialize turns off the issue button's
 * collider when the saved user has no id. Issuing a code starts a web request coroutine.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// サポートメニュー
/// </summary>
public class TitleSupportMenuDialog : MonoBehaviour
{
	CommonWebView m_CommonWebView;

	public TitleMenuController controller { get; set; }

	public UIButton migrationIssueButton
	{
		get
		{
			return m_MigrationIssue;
		}
	} UIButton m_MigrationIssue;

	void Awake()
	{
		// Finds a shared web view by its scene path rather than among this dialog's children.
		m_CommonWebView = GameObject.Find("WebView/CommonWebViewSD.psd").GetComponent<CommonWebView>();

		UIButton contactButton = transform.FindChild("Contact").GetComponent<UIButton>();
		EventDelegate.Set(contactButton.onClick, pushContactButton);

		m_MigrationIssue = transform.FindChild("MigrationCodeIssue").GetComponent<UIButton>();
		EventDelegate.Set(migrationIssueButton.onClick, pushMigrationIssueButton);

		UIButton migrationInput = transform.FindChild("MigrationCodeInput").GetComponent<UIButton>();
		EventDelegate.Set(migrationInput.onClick, pushMigrationInputButton);

		UIButton closeButton = transform.FindChild("Close").GetComponent<UIButton>();
		EventDelegate.Set(closeButton.onClick, pushCloseButton);
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void initialize()
	{
		var userData = calvonor.SingletonMono<SaveManager>.instance.localUserData;
		//userIdがない=一度もサーバーにアクセスできてない=引き継ぎコード作れない
		//まずあり得ないはずだが万一に備えて止める
		if (string.IsNullOrEmpty(userData.userId))
		{
			migrationIssueButton.setColliderEnaibled(false);
		}
	}

	/// <summary>
	/// 表示
	/// </summary>
	public void show()
	{
		this.gameObject.SetActive(true);
	}

	/// <summary>
	/// 非表示
	/// </summary>
	public void hide()
	{
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// 引き継ぎコード発行
	/// </summary>
	/// <returns></returns>
	IEnumerator issueMigrationCode()
	{
		// The controller's issue dialog setText method is passed to the request as its callback.
		yield return StartCoroutine(WebAPI.instance.requestTransferPasswordIssue(controller.migrationIssue.setText));
	}

	/// <summary>
	/// お問い合わせボタン
	/// </summary>
	void pushContactButton()
	{
		controller.sePlayer.playTap();
		string address = FixedData.instance.addressData.findFromDefineName("CONTACT").address;
		string url = address;
		m_CommonWebView.load(url);
		m_CommonWebView.open();
	}

	/// <summary>
	/// 引き継ぎコード発行ボタン
	/// </summary>
	void pushMigrationIssueButton()
	{
		controller.sePlayer.playTap();
		StartCoroutine(issueMigrationCode());
	}

	/// <summary>
	/// 引き継ぎコード入力ボタン.
	/// </summary>
	void pushMigrationInputButton()
	{
		controller.sePlayer.playTap();
		// The menu hides itself before the input dialog opens, so the two are never shown
		// together.
		hide();
		controller.migrationInput.show();
	}

	/// <summary>
	/// 閉じるボタン
	/// </summary>
	void pushCloseButton()
	{
		controller.sePlayer.playCancel();
		controller.activateUnselectableArea(false);
		hide();
	}
}
