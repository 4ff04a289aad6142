/*
 * Marks a notice as opened by GET on /home/notice/{noticeId} and writes the returned notice back
 * into the matching entry of ServerData.noticeData. The base-class retry flag is set, and
 * onPostSuccess runs before the local entry and the server time are updated.
 */
using UnityEngine;
using System.Collections;
using MsgPack;
using MsgPack.Serialization;

public class HomeOpenNoticeAPI : BaseAPI
{
	private static readonly string END_POINT = "/home/notice";

	public class Response : BaseAPI.ResponseBase
	{
		public DbNoticeData notice;
	}

	protected string m_NoticeId;

	public string noticeId
	{
		set { m_NoticeId = value; }
		get { return m_NoticeId; }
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
		yield return StartCoroutine(requestGET(BaseAPI.makeURL(END_POINT + "/" + noticeId), requestHeader));
	}

	private IEnumerator callbackSuccess(WWW www)
	{
		ObjectPacker packer = new ObjectPacker();
		var data = packer.Unpack<Response>(www.bytes);
		if (invalidSuccessCode(data.result)) { yield break; }
		if (onPostSuccess != null) { onPostSuccess(data); }
		calvonor.SingletonMono<TimeManager>.instance.now = System.DateTime.Parse(data.server_at);
		// noticeId is used both in the URL and for this lookup, so it must not change while the
		// request is in flight.
		calvonor.SingletonMono<ServerData>.instance.noticeData.find(noticeId).applyDbData(data.notice);
		Debug.Log(this + " [" + data.result + "]");
		state = State.SUCCESS;
	}
}
