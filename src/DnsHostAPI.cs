/*
 * Asks the server which host to use and saves the returned host in the persisted DNS data. Awake
 * registers callbackSuccess as the success handler and turns on the base class's m_IsRetry flag.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// DNSホストを識別するAPI。
/// 引数不要でクライアント側で使用する疎通確認用APIを呼ぶだけで良い。
/// レスポンスで返されたホストを保存する。
/// </summary>
public class DnsHostAPI : BaseAPI
{
	/// 受け取りデータ
	public class Response : BaseAPI.ResponseBase
	{
		public string host;
	}

	private static readonly string END_POINT = "/dns";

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
		m_IsRetry = true;
	}

	protected override IEnumerator requestImpl()
	{
		// URLを手動で生成する
		string host = GlobalDefine.API_HOST;
		string url = GlobalDefine.apiProtocol(host) + "://" + host + ":" + GlobalDefine.API_PORT + END_POINT;
		Debug.Log("Call : " + url);

		yield return StartCoroutine(requestGET( url, requestHeader ));
	}

	private IEnumerator callbackSuccess( WWW www )
	{
		MsgPack.ObjectPacker packer = new MsgPack.ObjectPacker();
		Response data = packer.Unpack<Response>( www.bytes );

    	// エラーの場合は終了
    	if (invalidSuccessCode( data.result )) { yield break; }
    	
    	// 成功時の処理
    	if (m_OnPostSuccess != null) { m_OnPostSuccess(data); }

		DnsData dnsData = SaveManager.instance.dnsData;
		dnsData.host = data.host;

		// save runs after host is assigned, so the persisted DNS data carries the new host.
		SaveManager.instance.save();
    	
    	Debug.Log(this + " ["+data.result+"] : " + data.host);
		state = State.SUCCESS;
		
		yield break;
	}
}
