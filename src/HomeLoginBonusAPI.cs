/*
 * Claims the login bonus by GET on /home/login_bonus, applies the returned user data to
 * ServerData, and then shows the bonus list in the scene's gift dialog. When the dialog's close
 * callback fires, the header's coin and manure/water displays are refreshed so they show the new
 * user data.
 */
using UnityEngine;
using System.Collections;
using MsgPack;
using MsgPack.Serialization;

public class HomeLoginBonusAPI : BaseAPI
{
	private static readonly string END_POINT = "/home/login_bonus";

	public class Response : BaseAPI.ResponseBase
	{
		public DbUserData user;
		public HttpItemData[] bonuses;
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
		localData.userData.applyDbData(data.user);
		// GameObject.Find returns null when no object has this name, so the dialog must be in the
		// scene or GetComponent throws.
		var giftDialog = GameObject.Find("CommonGiftDialogSD.psd").GetComponent<CommonGiftDialog>();
		giftDialog.showBonus(data.bonuses, "LOGIN_BONUS_TITLE", () =>
		{
			var playerProfile = GameObject.Find("PlayerProfile").GetComponent<HeaderUserStatusSetter>();
			playerProfile.updateCoin();
			playerProfile.updateManureAndWater();
		});
		
		Debug.Log(this + " [" + data.result + "]");
		// State becomes SUCCESS as soon as the dialog is shown, not when the player closes it.
		state = State.SUCCESS;
	}
}
