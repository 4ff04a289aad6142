/*
 * Owns the title support menu and the two migration-code dialogs, adding their components in Awake
 * from fixed child paths and exposing them and a shared sound player to those dialogs. initialize
 * must run after Awake: it initializes and hides every dialog, gives each a back-reference to this
 * controller, turns off the unselectable area and sets the panel depths. showMenu opens the
 * support menu with the unselectable area active behind it.
 */
using UnityEngine;

public class TitleMenuController : MonoBehaviour
{
	public TitleSupportMenuDialog supportMenu{ get { return m_SupportMenu; } }
	private TitleSupportMenuDialog m_SupportMenu = null;

	public TitleMigrationIssueDialog migrationIssue { get { return m_MigrationIssue; } }
	private TitleMigrationIssueDialog m_MigrationIssue = null;

	public TitleMigrationInputDialog migrationInput { get { return m_MigrationInput; } }
	private TitleMigrationInputDialog m_MigrationInput = null;

	private GameObject m_UnselectableArea = null;

	public CommonSEPlayer sePlayer{ get { return m_SEPlayer; } }
	private CommonSEPlayer m_SEPlayer = null;

	private void Awake()
	{
		m_SEPlayer = CommonSEPlayer.findComponent();

		GameObject supportMenu = transform.FindChild("SupportMenu").gameObject;
		m_SupportMenu = supportMenu.AddComponent<TitleSupportMenuDialog>();

		GameObject migrationIssue = transform.FindChild("MigrationCode/MigrationCodeIssue").gameObject;
		m_MigrationIssue = migrationIssue.AddComponent<TitleMigrationIssueDialog>();

		GameObject migrationInput = transform.FindChild("MigrationCode/MigrationCodeInput").gameObject;
		m_MigrationInput = migrationInput.AddComponent<TitleMigrationInputDialog>();

		m_UnselectableArea = transform.FindChild("UnselectableArea").gameObject;
	}

	public void showMenu()
	{
		supportMenu.show();
		activateUnselectableArea( true );
	}

	public void initialize()
	{
		supportMenu.initialize();

		supportMenu.hide();
		migrationIssue.hide();
		migrationInput.hide();

		// The dialogs' button handlers use controller, so initialize must run before any of those
		// buttons is pressed.
		m_SupportMenu.controller = this;
		migrationIssue.controller = this;
		m_MigrationInput.controller = this;

		activateUnselectableArea( false );

		fitDepth();
	}

	public void activateUnselectableArea( bool value )
	{
		m_UnselectableArea.SetActive( value );
	}

	private void fitDepth()
	{
		// The support menu and the panel that holds both migration dialogs get depth 4, above this
		// panel's 3.
		gameObject.GetComponent<UIPanel>().depth = 3;
		supportMenu.GetComponent<UIPanel>().depth = 4;
		//メニューとメニューが開いたときに間にあるアンセレクタブルエリアのデプス調整
		migrationIssue.transform.parent.GetComponent<UIPanel>().depth = 4;
	}

}
