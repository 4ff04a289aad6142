/*
 * Lets the user enter a simple id and a migration code and sends them as a transfer request.
 * Tapping either input frame opens a keyboard bound to its label. OK plays a sound and starts the
 * request, and its success callback resets battle save data, starts a session and closes the
 * dialog; Close returns to the support menu. controller must be assigned, as
 * TitleMenuController.initialize does, before any handler runs.
 */
using UnityEngine;

public class TitleMigrationInputDialog : MonoBehaviour
{
	public TitleMenuController controller
	{
		get { return m_Controller; }
		set { m_Controller = value; }
	}
	private TitleMenuController m_Controller = null;

	private UILabel m_InputUserId;
	private UILabel m_MigrationCode;
	private EditLabel m_EditLabel;

	/// <summary>
	/// Both values are read from the label text at request time.
	/// </summary>
	private string simpleId		{ get { return m_InputUserId.text; } }
	private string migrationCode{ get { return m_MigrationCode.text; } }

	private void Awake()
	{
		m_InputUserId = transform.FindChild("InputUserID").GetComponent<UILabel>();
		m_MigrationCode = transform.FindChild("InputMigrationCode").GetComponent<UILabel>();
		m_EditLabel = gameObject.AddComponent<EditLabel>();

		UIButton okButton = transform.FindChild("Ok").GetComponent<UIButton>();
		EventDelegate.Set(okButton.onClick, pushOkButton);

		UIButton closeButton = transform.FindChild("Close").GetComponent<UIButton>();
		EventDelegate.Set(closeButton.onClick, pushCloseButton);

		TitleInputForm userName = transform.FindChild("IDInputFrame").gameObject.AddComponent<TitleInputForm>();
		userName.pushCallBack = pushInputUserId;

		TitleInputForm inviteName = transform.FindChild("CodeInputFrame").gameObject.AddComponent<TitleInputForm>();
		inviteName.pushCallBack = pushInputMigrationCode;

		// Cleared only in Awake, so reopening the dialog keeps the last input.
		m_InputUserId.text = string.Empty;
		m_MigrationCode.text = string.Empty;
	}

	public void show()
	{
		// The parent is shared with the issue dialog, so hide also deactivates that dialog's
		// parent.
		transform.parent.gameObject.SetActive(true);
		gameObject.SetActive(true);
	}

	public void hide()
	{
		transform.parent.gameObject.SetActive(false);
		gameObject.SetActive(false);
	}

	private void pushOkButton()
	{
		controller.sePlayer.playYes();

		StartCoroutine(requestTransfer());
	}

	private System.Collections.IEnumerator requestTransfer()
	{
		TransferAPI.Request req = new TransferAPI.Request();
		req.simple_id = simpleId;
		req.password = migrationCode;

		// showSuccesTransfer is passed as the response callback.
		yield return StartCoroutine(calvonor.SingletonMono<WebAPI>.instance.requestTransfer(req, showSuccesTransfer));
		if (calvonor.SingletonMono<WebAPI>.instance.pushDialogDispose)
			yield break;

	}

	private void showSuccesTransfer(TransferAPI.Response response)
	{
		//クリアしてからインした方がいい
		calvonor.SingletonMono<BattleData>.instance.saveData.reset();

		//セッション開始
		StartCoroutine(calvonor.SingletonMono<WebAPI>.instance.requestSessionStart());

		hide();
		controller.activateUnselectableArea( false );
	}

	private void pushCloseButton()
	{
		controller.sePlayer.playCancel();

		hide();
		controller.supportMenu.show();
	}

	private void pushInputUserId()
	{
		// The user id uses a number pad and is capped at SIMPLE_ID_LENGTH characters.
		m_EditLabel.openKeyboard(m_InputUserId, GlobalDefine.SIMPLE_ID_LENGTH, null, TouchScreenKeyboardType.NumberPad);
	}

	private void pushInputMigrationCode()
	{
		m_EditLabel.openKeyboard(m_MigrationCode, GlobalDefine.MIGRATION_CODE_MAX_LENGTH, null, TouchScreenKeyboardType.Default);
	}
}
