/*
 * Sends a card fusion: a base card, material cards, water and manure costs and the experience
 * gained. On a zero result it rebuilds the local card holder and updates the user, mission
 * progress and card book in ServerData. The caller sets requestData and yields on request(), and
 * state reaches SUCCESS only after all updates.
 */
using UnityEngine;
using System.Collections;
using System;
using calvonor;

public class CardHybridAPI : BaseAPI {
	#region Classes
	
	public class Request {
		public string base_card_id;
		public string[] material_card_ids;
		public int cost_water;
		public int cost_manure;
		public int exp;
		public bool is_broken_limit_level;
	}
	
	public class Response : ResponseBase {
		public DbUserData user;
		public DbCardData[] cards;
		public DbMissionData mission_per;
		public DbMissionData mission_daily;
		public DbCardBookData card_book;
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
	
	private static readonly string END_POINT = "/card/hybrid";
	
	protected override IEnumerator requestImpl(){
		MsgPack.ObjectPacker packer = new MsgPack.ObjectPacker();
		byte[] postData = packer.Pack( requestData );
		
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
		
		if( m_OnPostSuccess != null ) m_OnPostSuccess( data );
		
		SingletonMono<TimeManager>.instance.now = DateTime.Parse( data.server_at );
		
		ServerData localData = SingletonMono<ServerData>.instance;
		
		// The whole card holder is replaced with one built from the response, so local cards not
		// in data.cards are gone afterwards.
		localData.userCardData = new CardHolder( data.cards );
		
		localData.userData.applyDbData( data.user );
		
		// Only single mission records come back here, so they are applied instead of regenerating
		// the full clear lists.
		localData.achievementData.applyDbMission( data.mission_per );
		localData.dailyAchievementData.applyDbMission( data.mission_daily );
		
		// The card book entry is updated before getMaxLv so charaMaxLv includes the hybrid result.
		localData.userCardBookData.updateDbData( data.card_book );
		int maxLv = localData.userCardBookData.getMaxLv();
		localData.achievementData.charaMaxLv = maxLv;
		
		Debug.Log( this + " [" + data.result + "]\n" );
		state = State.SUCCESS;
	}
}
