/*
 * Loads the quest top screen by GET on /quest/top and refreshes ServerData from the reply: present
 * box, notices, area schedules, slot and level limits, and the permanent clear records. The same
 * permanent and daily clear lists are then fed to the achievement trackers. onPostSuccess runs
 * first, and the base-class retry flag is set.
 */
using UnityEngine;
using System.Collections;
using MsgPack;
using MsgPack.Serialization;

public class QuestTopAPI : BaseAPI
{
	private static readonly string END_POINT = "/quest/top";

	public class Response : BaseAPI.ResponseBase
	{
		public DbPresentData[] presents;
		public DbNoticeData[] notices;
		public DbNoticeEntityData[] notice_entities;
		public DbAreaScheduleData[] area_schedules;
		public DbClearData[] quests_per;
		public DbClearData[] quests_daily;
		public int limit_card_slot;
		public int max_user_lv;
	}

	protected System.Action<Response> m_OnPostSuccess;

	public System.Action<Response> onPostSuccess
	{
		set { m_OnPostSuccess = value; }
		get { return m_OnPostSuccess; }
	}

	protected override void Awake()
	{
		base.Awake();
		onSuccess = callbackSuccess;
		m_IsRetry = true;
	}

	protected override IEnumerator requestImpl()
	{
		yield return StartCoroutine(requestGET(BaseAPI.makeURL(END_POINT), requestHeader));
	}

	private IEnumerator callbackSuccess(WWW www)
	{
		ObjectPacker packer = new ObjectPacker();
		var data = packer.Unpack<Response>(www.bytes);
		if (invalidSuccessCode(data.result)) { yield break; }
		if (onPostSuccess != null) { onPostSuccess(data); }
		calvonor.SingletonMono<TimeManager>.instance.now = System.DateTime.Parse(data.server_at);
		var localData = calvonor.SingletonMono<ServerData>.instance;
		localData.presentBox = new PresentBox(data.presents);
		localData.noticeData = new NoticeHolder(data.notice_entities, data.notices);
		localData.areaScheduleData = new AreaScheduleHolder(data.area_schedules);
		localData.configData.limitCardSlot = data.limit_card_slot;
		localData.configData.maxUserLv = data.max_user_lv;
		// quests_per feeds both userClearData here and achievementData below, while quests_daily
		// only updates dailyAchievementData.
		localData.userClearData = new ClearHolder(data.quests_per);

		localData.achievementData.regenerateDbClear(data.quests_per);
		// dailyAchievementData is regenerated here, not rebuilt, so it must already exist;
		// HomeTopAPI is one place that creates it.
		localData.dailyAchievementData.regenerateDbClear(data.quests_daily);
		Debug.Log(this + " [" + data.result + "]");
		state = State.SUCCESS;
	}
}
