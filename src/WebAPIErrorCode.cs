/// <summary>
/// Error codes of the server calls. A failed HTTP request carries its status number (404, 500...);
/// the server's own codes come back in a response's result (0 is success); TIMEOUT and UNKNOWN are
/// set on the client, below zero so that they meet neither.
/// </summary>
public static class WebAPIErrorCode
{
	// 端末側
	public const int TIMEOUT					= -1;
	public const int UNKNOWN					= -2;

	// 共通
	public const int MAINTENANCE				= 1001;
	public const int MAINTENANCE_EARLY			= 1002;
	public const int APP_NOT_LATEST				= 1003;
	public const int DLC_NOT_LATEST				= 1004;
	public const int ILLEGAL_USER				= 1005;
	public const int ILLEGAL_DEVICE				= 1006;
	public const int USER_NOT_FOUND				= 1007;

	// カード
	public const int CARD_SLOT_SHORTAGE			= 2001;

	// ガチャ
	public const int GACHA_ID_TIMEOUT			= 3001;

	// ショップ
	public const int INVALID_RECEIPT			= 4001;
	public const int EXIST_TRANSACTION_ID		= 4002;

	// シリアル
	public const int SERIAL_NOT_FOUND			= 5001;
	public const int SERIAL_ACQUIRED			= 5002;
	public const int SERIAL_OUT_OF_STOCK		= 5003;
	public const int SERIAL_TIMEOUT				= 5004;

	// 招待
	public const int INVALID_INVITATION_CODE	= 6001;
	public const int ALREADY_INVITED			= 6002;
	public const int INVITE_CAP_OVER			= 6003;

	// 引き継ぎ
	public const int INVALID_SIMPLE_ID			= 7001;
	public const int INVALID_TRANSFER_PASSWORD	= 7002;
	public const int MINIMUM_TRANSFER_AGE		= 7003;
	public const int TRANSFER_NOT_FOUND			= 7004;
	public const int EXPIRED_TRANSFER_PASSWORD	= 7005;
}
