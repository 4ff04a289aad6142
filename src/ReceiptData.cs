/// <summary>
/// レシートデータ
/// </summary>
public class ReceiptData
{
	/// <summary>
	/// レシート
	/// </summary>
	public string receipt;

	/// <summary>
	/// 署名データ
	/// </summary>
	public string signature;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public ReceiptData()
	{
		// Empty rather than null so callers can read them directly.
		this.receipt = string.Empty;
		this.signature = string.Empty;
	}
}
