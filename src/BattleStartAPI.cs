/*
 * Asks the server to start a battle on one stage, paying stamina with a chosen deck, and on
 * success stores the returned user and deck cards in ServerData and the disabled card list in
 * BattleData. Setup and call order match the other battle request: set the ids and requestData,
 * then yield on request(). An early-maintenance result is reported through its own callback
 * instead of as a failure.
 */
using UnityEngine;
using System.Collections;
using System;
using calvonor;

public class BattleStartAPI : BaseAPI {
	
	protected int m_WorldId;
	protected int m_AreaId;
	protected int m_StageId;
	
	#region Classes
	
	public class Request {
		public int cost_stamina;
		public int use_deck_id;
	}
	
	public class Response : ResponseBase {
		public DbUserData user;
		public DbCardData[] deck_cards;
		public int[] disabled_cards;
	}
	
	#endregion
	
	public int worldId { get{ return m_WorldId; } set { m_WorldId = value; } }
	public int areaId  { get{ return m_AreaId;  } set { m_AreaId  = value; } }
	public int stageId { get{ return m_StageId; } set { m_StageId = value; } }
	
	private Request m_RequestData;
	public Request requestData { get{ return m_RequestData; } set{ m_RequestData = value; } }
	
	protected Action<Response> m_OnPostSuccess;
	public Action<Response> onPostSuccess {
		get{ return m_OnPostSuccess; }
		set{ m_OnPostSuccess = value; }
	}

	protected Action m_OnEarlyMaintenance;
	public Action onEarlyMaintenance {
		get{ return m_OnEarlyMaintenance; }
		set{ m_OnEarlyMaintenance = value; }
	}

	#region MonoBehaviour events
	
	protected override void Awake() {
		base.Awake();
		onSuccess = callbackSuccess;
	}
	
	#endregion
	
	private static readonly string END_POINT = "/battle/start";
	
	protected override IEnumerator requestImpl(){
		MsgPack.ObjectPacker packer = new MsgPack.ObjectPacker();
		byte[] postData = packer.Pack( requestData );
		
		yield return StartCoroutine( requestPOST(
			makeURL( END_POINT + "/" + worldId + "/" + areaId + "/" + stageId ),
			postData,
			requestHeader
		) );
	}
	
	private IEnumerator callbackSuccess( WWW www ) {
		MsgPack.ObjectPacker packer = new MsgPack.ObjectPacker();
		Response data = packer.Unpack<Response>( www.bytes );

		// This code is checked before invalidSuccessCode, so although it is non-zero it ends as
		// SUCCESS, fires onEarlyMaintenance and applies no data; callers must use that callback to
		// tell it apart from a real start.
		if( data.result == WebAPIErrorCode.MAINTENANCE_EARLY ) {
			if( m_OnEarlyMaintenance != null ){
				m_OnEarlyMaintenance();
			}

			state = State.SUCCESS;

			yield break;
		}
		
		if( invalidSuccessCode( data.result ) ) {
			yield break;
		}
		
		if( m_OnPostSuccess != null ) m_OnPostSuccess( data );
		
		SingletonMono<TimeManager>.instance.now = DateTime.Parse( data.server_at );
		
		ServerData localData = SingletonMono<ServerData>.instance;
		
		// Entries without a card_id are skipped, and each remaining card is applied one at a time
		// instead of the whole array.
		foreach( DbCardData card in data.deck_cards ) {
			if( string.IsNullOrEmpty( card.card_id ) ) {
				continue;
			}
			
			localData.userCardData.applyDbData( card );
		}
		
		localData.userData.applyDbData( data.user );
		
		// Replaces whatever list BattleData held, including with null when the response has none.
		SingletonMono<BattleData>.instance.disabledCards = data.disabled_cards;
			
		Debug.Log( this + " [" + data.result + "]\n" );
		state = State.SUCCESS;
	}
}
