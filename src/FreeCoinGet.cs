/*
 * Opens the free-coin page through TapjoyController when the shop button is tapped, then restores
 * the screen once the result comes back. Awake binds the tap to pushGet. Start finds the shared
 * loading icon, confirm dialog and audio player by scene object name, so those fields are empty
 * until Start has run. pushGet shows the connecting icon and starts the show coroutine with four
 * callbacks: pretreatment pauses the BGM before the page appears, success hides the icon and
 * resumes the BGM, and failure or connecting hide the icon and open an OK dialog with an error
 * text.
 */
using UnityEngine;

//=========================================================
// コインショップでの無料コイン取得用のボタン
//=========================================================
public class FreeCoinGet : MonoBehaviour
{
    UIButton m_GetButton;

    LoadingIcon m_LoadingIcon;

    CommonConfirmDialog m_Dialog;

    AudioPlayer m_Audio;
	
    void Awake()
    {
        gameObject.name = "000_FreeCoinGet";

        // ボタン取得
        m_GetButton = transform.FindChild("Get").GetComponent<UIButton>();
        // イベント設定
        EventDelegate.Set( m_GetButton.onClick, pushGet );
    }

    void Start()
    {
        m_LoadingIcon = GameObject.Find( "CommonLoading" ).GetComponent<LoadingIcon>();
        m_Dialog = GameObject.Find( "CommonConfirmDialogSD.psd" ).GetComponent<CommonConfirmDialog>();

        m_Audio = AudioPlayer.findComponent();
    }

    /** ボタンを押した時 */
    void pushGet()
    {
        CommonSEPlayer.findComponent().playTap();

        // The icon stays up until success, failure or connecting hides it; pretreatment leaves it
        // showing.
        m_LoadingIcon.showConnecting();

        // タップジョイコントローラー
        TapjoyController tapjoy = calvonor.SingletonMono<TapjoyController>.instance;
        // 無料コインページを取得
        StartCoroutine( tapjoy.show( TapjoyConfig.FREE_COIN_PLACEMENT_NAME, connecting, pretreatment, success, failure ) );
    }

    /** 成功時 */
    void success()
    {
        m_LoadingIcon.hideConnecting();

        // Resumes the BGM that pretreatment paused before the page was shown.
        m_Audio.resumeCurrentBGM();
    }

    /** 画像が表示される前に呼び出される */
    void pretreatment()
    {
        m_Audio.pauseCurrentBGM();
    }

    /** 失敗時 */
    void failure()
    {
        m_LoadingIcon.hideConnecting();

        // ダイアログ表示
        m_Dialog.smallConfirmDialog.SetTextFromDefine( "TAPJOY_CONNECT_ERROR" );
        EventDelegate.Add( m_Dialog.smallConfirmDialog.buttonOk.onClick, m_Dialog.smallConfirmDialog.HideDialog );
        m_Dialog.smallConfirmDialog.ShowDialogOk();
    }

    /** ネット接続されていなかった */
    void connecting()
    {
        m_LoadingIcon.hideConnecting();

        // ダイアログ表示
        m_Dialog.smallConfirmDialog.SetTextFromDefine( "TAPJOY_NOT_CONNECT" );
        EventDelegate.Add( m_Dialog.smallConfirmDialog.buttonOk.onClick, m_Dialog.smallConfirmDialog.HideDialog );
        m_Dialog.smallConfirmDialog.ShowDialogOk();
    }
}
