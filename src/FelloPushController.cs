/*
 * Schedules and cancels two local notifications through the FelloPush component on the same
 * GameObject: one for when the latest purchased crop finishes growing, and one for when stamina is
 * fully recovered. When the app goes to the background, both are scheduled from ServerData's
 * growth and user data, gated by the notification setting in SaveManager. When the app comes back,
 * both are cancelled by their labels. Each schedule step returns quietly if notifications are off,
 * the data is missing or the target time has already passed. Target times become a remaining span
 * against TimeManager's clock, and that span is then added to DateTime.UtcNow.
 */
using UnityEngine;
using System;
using calvonor;

/// <summary>
/// FelloPushとSaveManagerを結びつけるコントローラ
/// </summary>
public class FelloPushController : SingletonMono<FelloPushController>
{
	/// <summary>
	/// Each label pairs a scheduled notification with its cancel call; scheduling and removal use
	/// the same constant, so changing it changes both.
	/// </summary>
	static readonly string HARVEST_NOTIFICATION_LABEL = "HARVEST";
	static readonly string STAMINA_NOTIFICATION_LABEL = "STAMINA";

	FelloPush m_FelloAd;
	/// <summary>
	/// Fetched lazily so a call made before Start, such as from another component's Start, still
	/// finds the component.
	/// </summary>
	public FelloPush felloAd 
	{ 
		get
		{
			if (m_FelloAd == null)
			{
				m_FelloAd = GetComponent<FelloPush>();
			}
			return m_FelloAd;
		}
	}

	void Start ()
	{
		m_FelloAd = GetComponent<FelloPush>();
		// Pushes the saved on/off setting to the plugin at startup; with no saved settings this
		// enables notifications.
		setNotificationsEnabled(isNotificationsEnabled());
	}

    void OnApplicationPause(bool pauseState)
    {
        // バックグラウンドに移動したら通知を設定
        if (pauseState)
        {
            setNotificationHarvest();
            setNotificationFullStamina();
        } else
		{
			removeNotificationHarvest();
			removeNotificationFullStamina();
		}
    }

    /// <summary>
    /// 通知のオンオフを設定します
    /// </summary>
    /// <param name="enabled">通知を有効にするかどうか</param>
    public void setNotificationsEnabled(bool enabled)
    {
		felloAd.SetNotificationsEnabled(enabled);
    }
    /// <summary>
    /// NotificationSettingsDataから現在の通知のオンオフの値を返します
    /// </summary>
    /// <returns><c>true</c> if this instance is notifications enabled; otherwise, <c>false</c>.</returns>
    public bool isNotificationsEnabled()
	{
		// 設定データ
		NotificationSettingsData notificationSettingsData = SaveManager.instance.notificationSettingsData;
		if (notificationSettingsData == null)
		{
			// nullチェックだけはしてデフォルトでオンにしておく
			return true;
		}

		bool enabled = notificationSettingsData.isNotificationsEnabled;
		return enabled;
	}

	/// <summary>
	/// 収穫を知らせる通知を設定
	/// 洋梨栽培の残り時間 > 収穫時間であるので、洋梨栽培の残り時間が入る
	/// </summary>
	void setNotificationHarvest()
	{
		if (!isNotificationsEnabled())
		{ // 通知オフ
			return;
		}

		// 成長データ
		GrowthHolder growthHolder = ServerData.instance.userGrowthData;
		if (growthHolder == null)
		{ // 成長データがない
			return;
		}

		if (growthHolder.growthList.Count == 0)
		{ // 育成している苗木がない
			return;
		}

		// 収穫できる時刻を収穫時間の最大値から計算
		DateTime maxDateTime = new DateTime(0);
		for (int i = 0; i < growthHolder.growthList.Count; i++)
		{
			// 未購入のものはカウントしない
			if (!growthHolder.growthList[i].isPurchased)
			{
				continue;
			}
			// 苗木IDが0のものはカウントしない
			if (growthHolder.growthList[i].seedId == 0)
			{
				continue;
			}
			// 最大値更新
			if (growthHolder.growthList[i].endTime.CompareTo(maxDateTime) > 0)
			{
				maxDateTime = growthHolder.growthList[i].endTime;
			}
		}
		// Example: a latest end time 2 hours after TimeManager's now gives a 2-hour span, and the
		// notification fires 2 hours after the device's current UTC time, whatever offset lies
		// between the two clocks.
		TimeSpan timeSpan = maxDateTime - TimeManager.instance.now;

		// 栽培終了済み
		if (timeSpan.Ticks <= 0)
		{
			return;
		}

		DateTime notificationTime = DateTime.UtcNow.Add(timeSpan);

		setLocalNotification("MSG_NOTIFICATION_HARVEST", notificationTime, HARVEST_NOTIFICATION_LABEL);
	}

    /// <summary>
    /// 体力回復を知らせる通知を設定
    /// </summary>
    void setNotificationFullStamina()
	{
		if (!isNotificationsEnabled())
		{ // 通知オフ
			return;
		}

		// ユーザーデータ
		UserData userData = ServerData.instance.userData;
		if (userData == null)
		{ // ユーザーデータがない
			return;
		}

		// A tick value of zero is treated as an unset end time, so nothing is scheduled.
		if (userData.regeneEndTime.Ticks == 0)
		{ // 回復終了時刻が設定されていません
			return;
		}
		TimeSpan timeSpan = userData.regeneEndTime - TimeManager.instance.now;

		if (timeSpan.Ticks <= 0)
		{ // 回復終了済み
			return;
		}

		DateTime notificationTime = DateTime.UtcNow.Add(timeSpan);

		setLocalNotification("MSG_NOTIFICATION_STAMINA_RECOVERY", notificationTime, STAMINA_NOTIFICATION_LABEL);
	}

	/// <summary>
	/// 収穫通知を解除
	/// </summary>
	void removeNotificationHarvest()
	{
		removeLocalNotification(HARVEST_NOTIFICATION_LABEL);
	}

	/// <summary>
	/// 体力回復通知を解除
	/// </summary>
	void removeNotificationFullStamina()
	{
		removeLocalNotification(STAMINA_NOTIFICATION_LABEL);
	}

	/// <summary>
	/// 通知をセット
	/// </summary>
	/// <param name="messageDefine">Message define.</param>
	/// <param name="date">Date.</param>
	void setLocalNotification(string messageDefine, DateTime date, string label)
	{
		// シート参照
		FixedTextData.Param textData = FixedData.instance.textData.findFromDefineName (messageDefine);

		felloAd.ScheduleLocalNotification(textData.message, date, label);
	}

	/// <summary>
	/// 通知を解除
	/// </summary>
	/// <param name="label">Label.</param>
	void removeLocalNotification(string label)
	{
		felloAd.CancelLocalNotification(label);
	}
}
