/// <summary>
/// Holds the push-notification permission flag, enabled by default.
/// </summary>
public class NotificationSettingsData
{
	/// プッシュ通知の送付を許可するかどうか
	public bool isNotificationsEnabled;

	/// コンストラクタ
	public NotificationSettingsData()
	{
		this.isNotificationsEnabled = true;
	}
}
