/*
 * Confirms the entered player name. show copies the name-entry label into a quoted confirmation
 * label. Yes sends a tutorial data creation request and then starts the tutorial, and No returns
 * to name entry. Components are found by scene object names in Awake, and the sound player in
 * Start.
 */
using UnityEngine;
using System.Collections;

public class TutorialNameConfirm : MonoBehaviour {
	TutorialController m_Controller;
	TutorialInputDialog m_InputDialog;
	UILabel m_ConfirmNameLabel;
	UILabel m_NameInputLabel;
	CommonSEPlayer m_SEPlayer;

	void Awake() {
		m_InputDialog = GameObject.Find("TitleInputPlayerNameSD.psd").GetComponent<TutorialInputDialog>();
		m_Controller = GameObject.Find("MainScreen").GetComponent<TutorialController>();
		m_ConfirmNameLabel = transform.FindChild( "ConfirmName" ).GetComponent<UILabel>();
		m_NameInputLabel = GameObject.Find( "InputName" ).GetComponent<UILabel>();

		UIButton yesButton = transform.FindChild( "YesNo/Yes" ).GetComponent<UIButton>();
		UIButton noButton = transform.FindChild( "YesNo/No" ).GetComponent<UIButton>();
		EventDelegate.Set( yesButton.onClick, pressYes );
		EventDelegate.Set( noButton.onClick, pressNo );
	}

	void Start() {
		m_SEPlayer = CommonSEPlayer.findComponent();
	}

	public void show() {
		setLabel();

		gameObject.SetActive( true );
	}

	public void hide() {
		gameObject.SetActive( false );
	}

	// プレイヤー名を仮決定しチュートリアルを開始します.
	private void pressYes() {
		m_SEPlayer.playYes();
		StartCoroutine( postServerWithCreateData() );
	}

	// サーバーにチュートリアル用データを作ってもらってから、チュートリアルを開始します.
	IEnumerator postServerWithCreateData() {
		// チュートリアル用データを作成します.
		int cardId = calvonor.SingletonMono<FixedData>.instance.firstCardTableData.getCardIdAtRandom();
		int seedId = Tutorial.SEED_ID;

		// チュートリアル用データ作成.
		TutorialProgressCreateAPI.Request request = new TutorialProgressCreateAPI.Request();
		request.user_name = m_NameInputLabel.text;
		request.card_entity_id = cardId;
		request.card_level_cap = calvonor.SingletonMono<FixedData>.instance.cardData.findFromCardId( cardId ).initialLimitLevel;
		request.seed_entity_id = seedId;
		// Waits for the request coroutine to finish before checking the outcome; the name sent is
		// the input label's current text.
		yield return StartCoroutine( calvonor.SingletonMono<WebAPI>.instance.requestTutorialProgressCreate( request, null ) );

		// プレイヤー名登録が成功していたら、チュートリアルを開始します.
		if ( !calvonor.SingletonMono<WebAPI>.instance.pushDialogDispose ) {
			calvonor.SingletonMono<Fade>.instance.show( 1.0f, true );
			m_InputDialog.hideAllDialog();
			m_Controller.startTutorial();
		}
	}

	// NO です. プレイヤー名入力ダイアログに戻ります.
	private void pressNo() {
		m_SEPlayer.playCancel();
		m_InputDialog.showInputName();
	}

	private void setLabel() {
		// Wraps the name in double quotes, so Alice is shown as "Alice".
		m_ConfirmNameLabel.text = "\""+ m_NameInputLabel.text +"\"";
	}
}
