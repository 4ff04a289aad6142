/*
 * Owns three loading dialogs that live as components on one shared ConnectingDialog panel.
 * initialize must run before any other member: it finds the panel, adds the three components,
 * reads the camera setting from the parent, hides all dialogs and then initializes each one. Every
 * show method first hides all three and then configures and shows the chosen one. Because the
 * three share one GameObject, each show and hide toggles the same set of panel children.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using calvonor;
public class LoadDialogViewer : MonoBehaviour {

    //======================================================================
    //変数
    //======================================================================

    /// <summary>
    /// ゲームのダウンロードダイアログ
    /// </summary>
    private GameDownLoadDialog m_GameDownLoadDialog;

    /// <summary>
    /// ゲームのデータ読み込みダイアログ
    /// </summary>
    private GameDataLoadDialog m_GameDataLoadDialog;

    /// <summary>
    /// サーバー通信中のダイアログ
    /// </summary>
    private ServerConnectingLoadDialog m_ServerConnectingLoadDialog;

    /// <summary>
    /// 共通ダイアログカメラ
    /// </summary>
    public CommonDialogCameraSetting m_CommonDialogCameraSetting;

    /// <summary>
    /// ロード中ダイアログのパネル
    /// </summary>
    private UIPanel m_Panel;

    public void initialize()
    {

        m_Panel = transform.FindChild("ConnectingDialog").GetComponent<UIPanel>();

        // Each call to initialize adds another set of three components to the panel's GameObject.
        m_GameDownLoadDialog = m_Panel.gameObject.AddComponent<GameDownLoadDialog>();
        m_GameDataLoadDialog = m_Panel.gameObject.AddComponent<GameDataLoadDialog>();
        m_ServerConnectingLoadDialog = m_Panel.gameObject.AddComponent<ServerConnectingLoadDialog>();

        // Taken from the parent transform, overwriting any value placed on this public field.
        m_CommonDialogCameraSetting = transform.parent.GetComponent<CommonDialogCameraSetting>();

        // Hide is called on every dialog before any of them has run its own initialize.
        hideAllLoadDialog();

        m_GameDataLoadDialog.initialize();
        m_GameDownLoadDialog.initialize();
        m_ServerConnectingLoadDialog.initialize();
    }

    /// <summary>
    /// ゲームのダウンロードを表示する
    /// </summary>
    public void showGameDownLoadDialog(int i_MaxDownLoadContents)
    {
        hideAllLoadDialog();
        // The total is stored before show, so the dialog already has it when it becomes visible.
        m_GameDownLoadDialog.DownLoadMaxNum = i_MaxDownLoadContents;
        m_GameDownLoadDialog.show();
    }

    /// <summary>
    /// ゲームのダウンロードエラーを表示する
    /// </summary>
    public void showGameDownLoadErrorDialog()
    {
        hideAllLoadDialog();
        m_GameDownLoadDialog.showErrorDialog();
    }

    /// <summary>
    /// ゲームのデータ読み込みを表示する
    /// </summary>
    public void showGameDataLoadDialog()
    {
        hideAllLoadDialog();
        m_GameDataLoadDialog.show();
    }

    /// <summary>
    /// サーバー接続中を表示する
    /// </summary>
    public void showServerConnectionDialog(float i_WaitTime = 0)
    {
        hideAllLoadDialog();
        // With no argument the wait time passed on is 0.
        m_ServerConnectingLoadDialog.setWaitTime(i_WaitTime);
        m_ServerConnectingLoadDialog.show();
    }

    /// <summary>
    /// 全てのLoadダイアログを非表示にする
    /// </summary>
    public void hideAllLoadDialog()
    {
        m_GameDataLoadDialog.hide();
        m_GameDownLoadDialog.hide();
        m_ServerConnectingLoadDialog.hide();
    }

    public IEnumerator hideConnectingDialog()
    {
        // Yielding on the started coroutine suspends the caller until waitAfterHide has finished.
        yield return StartCoroutine(m_ServerConnectingLoadDialog.waitAfterHide());
    }

    /// <summary>
    /// ダウンロードが終了した項目を追加する
    /// </summary>
    public void addDownLoadCompletedContents()
    {
        // Completion tracking lives in the download dialog; this method and isDownLoadComplete
        // only forward to it.
        m_GameDownLoadDialog.addDownloadCompletedContents();
    }

    /// <summary>
    /// ダウンロードが終了したかどうか
    /// </summary>
    /// <returns></returns>
    public bool isDownLoadComplete()
    {
        return m_GameDownLoadDialog.isComplete();
    }
}
