/// <summary>
/// The settings file of older versions (GlobalDefine.localDataFilePath), read once by
/// SaveManager.loadOldData. It had no user data; the notification settings went by another name.
/// </summary>
public class SaveData
{
	public SoundSettingsData soundSettingsData;
	public CharaListSettingsData charaListSettingsData;
	public VersionData versionData;
	public QuestPlayData questPlayData;
	public TransactionData transactionData;
	public DnsData dnsData;
	public GraphicSettingsData graphicSettingsData;
	public NotificationSettingsData notificationSettingsData;
}
