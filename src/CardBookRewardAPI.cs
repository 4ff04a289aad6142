/*
 * Claims card book rewards for the given card entity ids and, on a zero result, applies the
 * returned user and card book data to ServerData. It follows the same request, unpack, validate,
 * then update flow as the other API components.
 */
using UnityEngine;
using System.Collections;
using System;
using calvonor;

public class CardBookRewardAPI : BaseAPI {
	#region Classes
	
	public class Request {
		public int[] card_entity_ids;
	}
	
	public class Response : ResponseBase {
		public DbUserData user;
		public DbCardBookData[] card_books;
		public HttpItemData[] rewards;
	}
	
	#endregion
	
	private Request m_RequestData;
	public Request requestData { get{ return m_RequestData; } set{ m_RequestData = value; } }
	
	protected Action<Response> m_OnPostSuccess;
	public Action<Response> onPostSuccess {
		get{ return m_OnPostSuccess; }
		set{ m_OnPostSuccess = value; }
	}

	#region MonoBehaviour events
	
	protected override void Awake() {
		base.Awake();
		onSuccess = callbackSuccess;
	}
	
	#endregion
	
	private static readonly string END_POINT = "/card/book/reward";
	
	protected override IEnumerator requestImpl(){
		MsgPack.ObjectPacker packer = new MsgPack.ObjectPacker();
		byte[] postData = packer.Pack( requestData );
		
		// The endpoint is posted with a trailing slash, giving "/card/book/reward/".
		yield return StartCoroutine( requestPOST(
			makeURL( END_POINT + "/" ),
			postData,
			requestHeader
		) );
	}
	
	private IEnumerator callbackSuccess( WWW www ) {
		MsgPack.ObjectPacker packer = new MsgPack.ObjectPacker();
		Response data = packer.Unpack<Response>( www.bytes );
		
		if( invalidSuccessCode( data.result ) ) {
			yield break;
		}
		
		// The rewards array is not applied to local data here, so it reaches only the
		// onPostSuccess listener.
		if( m_OnPostSuccess != null ) m_OnPostSuccess( data );
		
		SingletonMono<TimeManager>.instance.now = DateTime.Parse( data.server_at );
		
		ServerData localData = SingletonMono<ServerData>.instance;
		
		localData.userData.applyDbData( data.user );
		localData.userCardBookData.applyDbData( data.card_books );
		
		Debug.Log( this + " [" + data.result + "]\n" );
		state = State.SUCCESS;
	}
}
