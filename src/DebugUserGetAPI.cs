/*
 * Debug helper that looks up a user by a short id in the URL path, saves the returned user id
 * locally and reports the outcome in a small OK dialog. simpleId must be set before the request
 * starts, because requestImpl reads it for the URL and both dialogs display it. Awake registers
 * callbackSuccess as the success handler.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// サーバにデバッグ機能を使用する為のユーザーIDを送信するAPI。
/// 取得したユーザーIDをローカルデータに保存する。
/// （デバッグ機能）
/// </summary>
public class DebugUserGetAPI : BaseAPI
{
	/// 受け取りデータ
	public class Response : BaseAPI.ResponseBase
	{
		public string user_id;
	}

	private static readonly string END_POINT = "/debug/user/simple";

	protected string m_SimpleId;
	public string simpleId
	{
		get	{ return m_SimpleId;	}
		set	{ m_SimpleId = value;	}
	}

	protected Action<Response> m_OnPostSuccess;
	public Action<Response> onPostSuccess
	{
		get	{ return m_OnPostSuccess;	}
		set	{ m_OnPostSuccess = value;	}
	}

	protected override void Awake() 
	{ 
		base.Awake(); 
		onSuccess = callbackSuccess;
	}

	protected override IEnumerator requestImpl() 
	{
		// simpleId becomes the last path segment, so "abc" gives /debug/user/simple/abc, and a
		// null simpleId leaves the URL ending in "/".
		yield return StartCoroutine(requestGET( makeURL( END_POINT + "/" + simpleId ), requestHeader ));
	}

	// 通信処理に失敗した際の処理
	protected override IEnumerator eventOnFailed(WWW www)
	{
		// エラーのポップアップを表示する
		SmallConfirmDialog dialog = Dialog.instance.smallConfirm;
		dialog.Text = "invalid simpleId \n" + "simpleId【" + simpleId + "】";
		EventDelegate.Set(dialog.buttonOk.onClick, (() => { dialog.HideDialog(); }));
		dialog.ShowDialogOk();
		
		// The failure is reported only through the dialog, and the state is still set to SUCCESS.
		state = State.SUCCESS;
		yield break;
	}

	private IEnumerator callbackSuccess( WWW www )
	{
		MsgPack.ObjectPacker packer = new MsgPack.ObjectPacker();
		Response data = packer.Unpack<Response>( www.bytes );

        // ユーザーが見つからなかった場合
		if (data.result == WebAPIErrorCode.USER_NOT_FOUND)
		{
			Debug.LogWarning("User Not Found");
			// The cleared user id changes only in memory, because saveUserData runs only on the
			// success path below.
			SaveManager.instance.localUserData.userId = null;
			state = State.SUCCESS;
			yield break;
		}
	    
    	// エラーの場合は終了
    	if (invalidSuccessCode( data.result )) { yield break; }
    	
    	// 成功時の処理
    	if (m_OnPostSuccess != null) { m_OnPostSuccess(data); }

		SaveManager.instance.localUserData.userId = data.user_id;
	   	SaveManager.instance.saveUserData();
	   	
    	Debug.Log(this + " ["+data.result+"] : " + data.user_id);

		// ポップアップを表示する
		SmallConfirmDialog dialog = Dialog.instance.smallConfirm;
		dialog.Text = "Success!\n" + "simpleId【" + simpleId + "】";
		EventDelegate.Set(dialog.buttonOk.onClick, (() => { dialog.HideDialog(); }));
		dialog.ShowDialogOk();
		
		state = State.SUCCESS;
	}
}
