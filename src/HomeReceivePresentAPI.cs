/*
 * Claims presents by POSTing the packed Request, which holds the chosen present ids, to
 * /home/present/. On success it overwrites the user, card, item, seed and card-book data in
 * ServerData and rebuilds the present box from the returned list. A card-slot shortage gets a
 * small OK dialog instead of the generic error path, and the method returns without setting state.
 * Listeners given as onPostSuccess see the response before local data changes.
 */
using UnityEngine;
using System.Collections;
using MsgPack;
using MsgPack.Serialization;

public class HomeReceivePresentAPI : BaseAPI
{
	private static readonly string END_POINT = "/home/present";

	public class Request
	{
		public int[] present_ids;
	}

	public class Response : BaseAPI.ResponseBase
	{
		public DbUserData user;
		public DbCardData[] cards;
		public DbItemData[] items;
		public DbSeedData[] seeds;
		public DbCardBookData[] card_books;
		public DbPresentData[] presents;
	}

	private Request m_RequestData;

	public Request requestData
	{
		set { m_RequestData = value; }
		get { return m_RequestData; }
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
	}

	protected override IEnumerator requestImpl()
	{
		ObjectPacker packer = new ObjectPacker();
		// requestData must be set before the request starts; it is packed as MessagePack for the
		// POST body.
		byte[] postData = packer.Pack(requestData);
		yield return StartCoroutine(requestPOST(BaseAPI.makeURL(END_POINT + "/"), postData, requestHeader));
	}

	private IEnumerator callbackSuccess(WWW www)
	{
		ObjectPacker packer = new ObjectPacker();
		var data = packer.Unpack<Response>(www.bytes);
		
		// This code is checked ahead of invalidSuccessCode so it gets its own message rather than
		// the default handling.
		if (data.result == WebAPIErrorCode.CARD_SLOT_SHORTAGE)
		{
			var dlg = calvonor.SingletonMono<Dialog>.instance.smallConfirm;
			dlg.SetTextFromDefine("MSG_PRESENT_RECEIVE_CARD_SHORTAGE");
			EventDelegate.Set(dlg.buttonOk.onClick, () =>
				{
					dlg.HideDialog();
					CommonSEPlayer.findComponent().playYes();
				});
			dlg.ShowDialogOk();
			yield break;
		}
		if (invalidSuccessCode(data.result)) { yield break; }
		if (onPostSuccess != null) { onPostSuccess(data); }
		calvonor.SingletonMono<TimeManager>.instance.now = System.DateTime.Parse(data.server_at);
		var localData = calvonor.SingletonMono<ServerData>.instance;
		//override local data with just fetched data
		//all server data are complete-overwrite. DO NOT OVERWRITE from partial data as like missions.
		localData.userData.applyDbData(data.user);
		localData.userCardData.applyDbData(data.cards);
		localData.userItemData.applyDbData(data.items);
		localData.userSeedData.applyDbData(data.seeds);
		localData.userCardBookData.applyDbData(data.card_books);
		localData.presentBox = new PresentBox(data.presents);
		Debug.Log(this + " [" + data.result + "]\n");
		state = State.SUCCESS;
	}
}
