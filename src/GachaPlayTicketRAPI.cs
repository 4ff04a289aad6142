/*
 * Requests a gacha draw by GET on /gacha/{gachaId}/31 and unpacks the MessagePack reply into
 * Response. A timeout result code goes to gachaTimeoutCallback and ends as SUCCESS with no local
 * data touched, while other non-success codes stop early. On success the caller's onPostSuccess
 * runs first, and then the server time and the user, card, card-book and item entries in
 * ServerData are updated.
 */
using UnityEngine;
using System.Collections;
using MsgPack;
using MsgPack.Serialization;

public class GachaPlayTicketRAPI : BaseAPI
{
	private static readonly string END_POINT = "/gacha";

	public class Response : BaseAPI.ResponseBase
	{
		public DbUserData user;
		public DbCardData card;
		public DbCardBookData card_book;
		public int effect_id;
		public DbItemData item;
	}

	protected int m_GachaId;

	public int gachaId
	{
		set { m_GachaId = value; }
		get { return m_GachaId; }
	}

	protected System.Action<Response> m_OnPostSuccess;

	public System.Action<Response> onPostSuccess
	{
		set { m_OnPostSuccess = value; }
		get { return m_OnPostSuccess; }
	}

	protected System.Action m_GachaTimeoutCallback;

	public System.Action gachaTimeoutCallback
	{
		set { m_GachaTimeoutCallback = value; }
		get { return m_GachaTimeoutCallback; }
	}

	protected override void Awake()
	{
		base.Awake();
		onSuccess = callbackSuccess;
	}

	protected override IEnumerator requestImpl()
	{
		yield return StartCoroutine(requestGET(BaseAPI.makeURL(END_POINT + "/" + gachaId + "/" + 31), requestHeader));
	}

	private IEnumerator callbackSuccess(WWW www)
	{
		ObjectPacker packer = new ObjectPacker();
		var data = packer.Unpack<Response>(www.bytes);
		// The timeout code is checked before invalidSuccessCode, so it is treated as a finished
		// call rather than as an error.
		if (data.result == WebAPIErrorCode.GACHA_ID_TIMEOUT)
		{
			if(gachaTimeoutCallback != null){ gachaTimeoutCallback(); }
			state = State.SUCCESS;
			yield break;
		}
		if (invalidSuccessCode(data.result)) { yield break; }
		// onPostSuccess sees the response before ServerData is changed, so a listener that reads
		// ServerData here still gets the old values.
		if (onPostSuccess != null) { onPostSuccess(data); }
		calvonor.SingletonMono<TimeManager>.instance.now = System.DateTime.Parse(data.server_at);
		var localData = calvonor.SingletonMono<ServerData>.instance;
		localData.userData.applyDbData(data.user);
		localData.userCardData.applyDbData(data.card);
		localData.userCardBookData.applyDbData(data.card_book);
		localData.userItemData.applyDbData(data.item);
		Debug.Log(this + " [" + data.result + "] : " + data.card.card_entity_id);
		state = State.SUCCESS;
	}
}
