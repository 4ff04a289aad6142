/// <summary>
/// 初期データローディング中ダイアログ
/// </summary>
public class GameDataLoadDialog : LoadDialogBase
{
    /// <summary>
    /// Prefix for message names. Suffixed keys are looked up from it.
    /// </summary>
    private readonly string defineName = "MSG_DATA_LOADING_";

	/// <summary>
	/// テキストデータを読み込んで、初期化を行う。
	/// </summary>
	public override void initialize()
	{
		// loadText runs before setLabel so the labels receive the loaded texts.
		base.initialize();
		loadText(defineName);
		setLabel();
	}

	/// <summary>
	/// エラーダイアログを出す
	/// </summary>
	public override void showErrorDialog()
	{
		base.showErrorDialog();
	}

	/// <summary>
	/// ラベルに、テキストを設定する
	/// </summary>
    protected override void setLabel()
    {
		m_LoadTitleLabel.text = m_LoadTitleText;
		m_LoadAttentionLabel.text = m_LoadAttentionText;
    }
}
