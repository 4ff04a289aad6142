/*
 * Resynchronises state on resume with a GET that appends the platform id to the path. A valid
 * result sets the clock from server_at and always applies the user data, present box and notices.
 * The mission and daily achievement data are rebuilt only when isUpdated finds all five
 * mission-related fields present. The handler does not invoke onPostSuccess.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SystemResumeAPI : BaseAPI
{
	private static readonly string END_POINT = "/system/resume";

	public class Response : BaseAPI.ResponseBase
	{
		public string app_version;
		public int dlc_version;
		public DbUserData user;
		public DbMissionData mission_per;
		public DbMissionData mission_daily;
		public DbClearData[] quests_daily;
		public DbHarvestHistoryData[] harvest_histories_daily;
		public DbMissionAchievementData[] mission_achieved_daily;
		public DbPresentData[] presents;
		public DbNoticeData[] notices;
		public DbNoticeEntityData[] notice_entities;
	}



	protected System.Action<Response> m_OnPostSuccess;
	public System.Action<Response> onPostSuccess
	{
		get { return m_OnPostSuccess; }
		set { this.m_OnPostSuccess = value; }
	}



	protected override void Awake()
	{
		base.Awake();
		this.onSuccess = callbackSuccess;
		this.m_IsRetry = true;
	}

	protected override IEnumerator requestImpl()
	{
		yield return base.StartCoroutine(this.requestGET(BaseAPI.makeURL(END_POINT + "/" + GlobalDefine.platformId), BaseAPI.requestHeader));
	}

	IEnumerator callbackSuccess(WWW www)
	{
		var packer = new MsgPack.ObjectPacker();
		var data = packer.Unpack<Response>(www.bytes);

		//==========//
		//無効なレスポンス
		//==========//
		if (this.invalidSuccessCode(data.result)) {
			yield break;
		}

		//==========//
		//更新処理
		//==========//
		TimeManager.instance.now = System.DateTime.Parse(data.server_at);

		var serverData = ServerData.instance;

		serverData.userData.applyDbData(data.user);

		// If any one of the five fields is null, the previous mission, daily achievement and daily
		// clear data stay as they were.
		if (isUpdated(data))
		{
			//ミッションの更新
			serverData.dailyAchievementData = new DailyAchievementData(data.mission_daily, data.harvest_histories_daily, data.quests_daily);
			serverData.dailyMissionClearData.regenerateDbData(data.mission_achieved_daily);
			serverData.achievementData.applyDbMission(data.mission_per);
		}

		// Presents and notices are rebuilt on every valid resume, independent of the mission
		// check.
		serverData.presentBox = new PresentBox(data.presents);
		serverData.noticeData = new NoticeHolder(data.notice_entities, data.notices);

		Debug.Log(this + " [" + data.result + "] : " + data.server_at);
		this.state = State.SUCCESS;
	}

	//指定の変数が全て有効か
	bool isUpdated(Response data)
	{
		// Returns false at the first null field, so a response missing only quests_daily skips the
		// whole mission update.
		if (data.mission_per == null) return false;
		if (data.mission_daily == null) return false;
		if (data.mission_achieved_daily == null) return false;
		if (data.quests_daily == null) return false;
		if (data.harvest_histories_daily == null) return false;
		return true;
	}
}
