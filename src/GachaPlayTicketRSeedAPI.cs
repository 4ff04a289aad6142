/*
 * Runs the same draw flow as GachaPlayTicketRAPI, but uses 32 as the last path segment and gets a
 * seed instead of a card in the reply. gachaId must be set before the request starts, because it
 * is read when the URL is built. A timeout code calls gachaTimeoutCallback and marks the call
 * finished without touching local data, while other failures stop early.
 */
using UnityEngine;
using System.Collections;
using MsgPack;
using MsgPack.Serialization;

public class GachaPlayTicketRSeedAPI : BaseAPI
{
	private static readonly string END_POINT = "/gacha";

	public class Response : BaseAPI.ResponseBase
	{
		public DbUserData user;
		public DbSeedData seed;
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
		yield return StartCoroutine(requestGET(BaseAPI.makeURL(END_POINT + "/" + gachaId + "/" + 32), requestHeader));
	}

	private IEnumerator callbackSuccess(WWW www)
	{
		ObjectPacker packer = new ObjectPacker();
		var data = packer.Unpack<Response>(www.bytes);
		if (data.result == WebAPIErrorCode.GACHA_ID_TIMEOUT)
		{
			if (gachaTimeoutCallback != null) { gachaTimeoutCallback(); }
			state = State.SUCCESS;
			yield break;
		}
		if (invalidSuccessCode(data.result)) { yield break; }
		// The listener runs before the server time and the user, seed and item entries in
		// ServerData are updated.
		if (onPostSuccess != null) { onPostSuccess(data); }
		calvonor.SingletonMono<TimeManager>.instance.now = System.DateTime.Parse(data.server_at);
		var localData = calvonor.SingletonMono<ServerData>.instance;
		localData.userData.applyDbData(data.user);
		localData.userSeedData.applyDbData(data.seed);
		localData.userItemData.applyDbData(data.item);
		Debug.Log(this + " [" + data.result + "] : " + data.seed.seed_entity_id);
		state = State.SUCCESS;
	}
}
