/*
 * Debug helper that GETs identifiers the server holds for this client, writes them into the
 * locally saved user data and persists it. Awake registers callbackSuccess as the success handler.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// ローカルに保持しているデータ情報。
/// （サーバ側の保持データではない）
/// （デバッグ機能）
/// </summary>
public class DebugLocalDataAPI : BaseAPI
{
	/// 受け取りデータ
	public class Response : BaseAPI.ResponseBase
	{
		public string user_id;
		public string lobi_ex_id;
		public string lobi_iv;
	}

	private static readonly string END_POINT = "/debug/localdata";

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
		yield return StartCoroutine(requestGET( makeURL( END_POINT ), requestHeader ));
	}

	
	private IEnumerator callbackSuccess( WWW www )
	{
		MsgPack.ObjectPacker packer = new MsgPack.ObjectPacker();
		Response data = packer.Unpack<Response>( www.bytes );

        // ユーザーが見つからなかった場合
		if (data.result == WebAPIErrorCode.USER_NOT_FOUND)
		{
			// USER_NOT_FOUND is checked before invalidSuccessCode. This result therefore ends the
			// request as SUCCESS with only a warning, leaving local fields and saved files
			// unchanged.
			Debug.LogWarning("User Not Found");
			state = State.SUCCESS;
			yield break;
		}
	    
    	// エラーの場合は終了
    	if (invalidSuccessCode( data.result )) { yield break; }
    	
    	// 成功時の処理
    	if (m_OnPostSuccess != null) { m_OnPostSuccess(data); }

		LocalUserData localData = SaveManager.instance.localUserData;
		localData.userId = data.user_id;
		localData.lobiExId = data.lobi_ex_id;
		localData.lobiIv = data.lobi_iv;
		
		// Both save calls run only after all three fields are assigned, so what gets saved holds
		// the full set from this response.
		SaveManager.instance.save();
		SaveManager.instance.saveUserData();
    	
    	Debug.Log(this + " ["+data.result+"]\n  " + data.user_id + "\n  " + data.lobi_ex_id + "\n  " + data.lobi_iv);
		state = State.SUCCESS;
	}
}
