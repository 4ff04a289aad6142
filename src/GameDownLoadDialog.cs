/*
 * Shows download progress as a percentage of completed items and, on failure, a shared OK dialog
 * that returns to the title scene. The caller sets DownLoadMaxNum, calls show to reset the count,
 * then calls addDownloadCompletedContents per finished item and polls isComplete. initialize must
 * run first because it fetches the common dialog.
 */
using UnityEngine;

/// <summary>
/// 初回起動時用のダウンロードダイアログ
/// </summary>
public class GameDownLoadDialog : LoadDialogBase 
{
    private int m_DownLoadCompletedNum	= 0;
    private int m_DownLoadMaxNum	= 0;
    private CommonConfirmDialog	m_CommonConfirmDialog;
    private readonly string defineName = "MSG_TUTORIAL_DOWNLOAD_";
    
    /// <summary>
    /// ConfirmDialogのプロパティ
    /// </summary>
    public ConfirmDialog confirm
	{
		get { return m_CommonConfirmDialog.confirmDialog; }
	}
    
    /// <summary>
    /// SmallConfirmDialogのプロパティ
    /// </summary>
    public SmallConfirmDialog smallConfirm
	{
		get { return m_CommonConfirmDialog.smallConfirmDialog; }
	}
    
	/// <summary>
	/// テキストデータを読み込んで、初期化を行う。
	/// </summary>
	public override void initialize()
	{
		
		base.initialize();
		loadText(defineName);
		setLabel();
		//共通ダイアログの取得
		m_CommonConfirmDialog = calvonor.SingletonMono<Dialog>.instance.commonDialog;
	}


	/// <summary>
	/// 表示時に呼ばれる。
	/// </summary>
	public override void show()
	{
		m_DownLoadCompletedNum = 0;
		setLabel();
		base.show();
	}

	/// <summary>
	/// ラベルに、テキストを設定する
	/// </summary>
    protected override void setLabel()
    {
		m_LoadTitleLabel.text = m_LoadTitleText;
		string str = m_LoadAttentionText;
		// [%1] starts at 0 and [%2] is always the fixed string 100%.
		str = m_LoadAttentionText.Replace("[%1]", "0");
		str = str.Replace("[%2]", "100%");
		m_LoadAttentionLabel.text = str;
    }

	/// <summary>
	/// エラーダイアログを出す
	/// </summary>
	public override void showErrorDialog()
	{
		confirm.ShowDialog(ConfirmDialog.ButtonType.OkButton);
		string errorMesaageKey = defineName + "ERROR";
		confirm.SetTextFromDefine(errorMesaageKey);
		// Tapping OK hides the dialog, loads the title scene with a fade-out and restores the
		// system sleep timeout.
		EventDelegate.Add(confirm.buttonOk.onClick, new EventDelegate.Callback(() => {
			confirm.HideDialog();
			backToTitle();
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
		}));
		UIPanel parent = GetComponent<UIPanel>();
		// One above this dialog's UIPanel depth, so the confirm dialog is drawn in front of it.
		confirm.setDialogDepth(parent.depth + 1);
		
	}

    public void addDownloadCompletedContents()
    {
        m_DownLoadCompletedNum++;
        // Float division keeps the fraction, e.g. 3 of 8 gives 0.375, times 100 is 37.5, cast to
        // 37.
        int persent = (int)(((float)m_DownLoadCompletedNum / (float)m_DownLoadMaxNum) * 100.0f);
		string str = m_LoadAttentionText;
		str = m_LoadAttentionText.Replace("[%1]", persent.ToString());
		str = str.Replace("[%2]", "100%");
		m_LoadAttentionLabel.text = str;
    }
    
    public bool isComplete()
    {
        // ダウンロードアイテムが設定されていない。
        if (m_DownLoadMaxNum <= 0)  return false;
    
        // A maximum of zero or less never counts as complete, and completion needs exact equality,
        // so going past the maximum reads as incomplete.
        return m_DownLoadCompletedNum == m_DownLoadMaxNum;
    }
    
    public void backToTitle()
    {
        // 起動に失敗した場合は、タイトルに戻す
    	calvonor.SingletonMono<ApplicationWrapper>.instance.loadLevelWithFadeOut(GlobalDefine.Scene.TITLE);
    }

	public int DownLoadMaxNum
	{
	    set {
	        m_DownLoadMaxNum = value;
	    }
	    get {
	        return m_DownLoadMaxNum;
	    }
	}
	
	public int DownLoadCompletedNum
	{
	    set {
	        m_DownLoadCompletedNum = value;
	    }
	    get {
	        return m_DownLoadCompletedNum;
	    }
	}
}
