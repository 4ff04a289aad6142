/*
 * Shows the user's simple id and a newly issued migration code. setText takes the password-issue
 * response: unless pushDialogDispose is set, it fills both labels, hides the support menu and
 * shows this dialog. OK hides the dialog and reopens the support menu.
 */
using UnityEngine;

public class TitleMigrationIssueDialog : MonoBehaviour
{
	public TitleMenuController controller
	{
		get { return m_Controller; }
		set { m_Controller = value; }
	}
	private TitleMenuController m_Controller = null;

	private UILabel m_IssueUserId;
	private UILabel m_MigrationCode;

	void Awake()
	{
		UIButton okButton = transform.FindChild("Ok").GetComponent<UIButton>();
		EventDelegate.Set(okButton.onClick, pushOkButton);

		m_IssueUserId = transform.FindChild("IssueUserID").GetComponent<UILabel>();
		m_MigrationCode = transform.FindChild("IssueMigrationCode").GetComponent<UILabel>();
		m_IssueUserId.text = string.Empty;
		m_MigrationCode.text = string.Empty;
	}

	public void show()
	{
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
		hide();
		controller.supportMenu.show();
	}


	public void setText( TransferPasswordIssueAPI.Response response )
	{
		// On an error dialog the labels keep their previous text and nothing is shown.
		if( calvonor.SingletonMono<WebAPI>.instance.pushDialogDispose == true )
			return;

		//codetext書き換え
		m_IssueUserId.text = calvonor.SingletonMono<SaveManager>.instance.localUserData.simpleId;
		m_MigrationCode.text = response.password;
		//コードが出来たら引き継ぎメニュー消してコード発行を表示
		controller.supportMenu.hide();
		show();
	}
}
