/*
 * Fetches dlc_list for the saved DLC version, the platform and the resolution. requestImpl builds
 * the GET path from those three values. callbackSuccess, set up in Awake, checks the result code,
 * notifies onPostSuccess, resyncs TimeManager and logs each list entry.
 */
using System;
using System.Collections;
using UnityEngine;

public class VersionDlcAPI : BaseAPI {
	private static readonly string END_POINT =
		"/version/dlc";
	
	//============================================================
	public class Response : ResponseBase
	{
		public string[]		dlc_list;				//! DLCリスト
	}

	//============================================================
	protected Action<Response> m_OnPostSuccess;
	public Action<Response> onPostSuccess{
		get{ return m_OnPostSuccess; }
		set{ m_OnPostSuccess = value; }
	}
	
	//============================================================
	protected override void Awake()
	{
		base.Awake();
		onSuccess = callbackSuccess;
		// Set after base.Awake(), so this value holds even if the base assigns m_IsRetry there.
		m_IsRetry = true;
	}
	
	//============================================================
	protected override IEnumerator requestImpl()
	{
		var localData = calvonor.SingletonMono<SaveManager>.instance;
		var dlcVersion = localData.versionData.dlcVersion;

		// With dlcVersion 3, platformId 1 and resolutionId 2, the path is "/version/dlc/3/1/2"
		// before makeURL.
		yield return StartCoroutine(requestGET(makeURL(
			END_POINT
			+"/"+ dlcVersion
			+"/"+GlobalDefine.platformId
			+"/"+GlobalDefine.resolutionId
			), requestHeader));
	}
	
	//============================================================
	private IEnumerator callbackSuccess(WWW www)
	{
		var packer = new MsgPack.ObjectPacker();
		var data = packer.Unpack<Response>(www.bytes);
		
		if(invalidSuccessCode(data.result)){
			yield break;
		}
		
		if(onPostSuccess != null){
			onPostSuccess(data);
		}
		{
			var tm = calvonor.SingletonMono<TimeManager>.instance;
			tm.now = DateTime.Parse(data.server_at);
		}


		// Each entry becomes a tab-indented line, so a list of "a" and "b" logs two lines; an
		// empty list logs only the result line.
		string list = string.Empty;
		for(int i=0; i<data.dlc_list.Length; ++i){
			list += "\t"+data.dlc_list[i]+"\n";
		}
		Debug.Log( this+" ["+data.result+"]\n"+list);
		state = State.SUCCESS;
	}
}
