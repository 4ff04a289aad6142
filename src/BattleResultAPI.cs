/*
 * Posts a finished battle's outcome for one world, area and stage, and on a zero result copies the
 * returned user, deck cards, quest progress, card book, items and seeds into the shared
 * ServerData. The caller sets worldId, areaId, stageId and requestData before yielding on
 * request(); Awake registers callbackSuccess so the HTTP layer hands it the response. State
 * becomes SUCCESS only after every local cache has been updated.
 */
using UnityEngine;
using System.Collections;
using System;
using calvonor;

public class BattleResultAPI : BaseAPI {
	
	protected int m_WorldId;
	protected int m_AreaId;
	protected int m_StageId;
	
	#region Classes
	
	/// <summary>
	/// Serialised field by field with MsgPack as the POST body, so the field names are the wire
	/// keys.
	/// </summary>
	public class Request {
		public bool is_achieved_kill_all;
		public bool is_achieved_kill_king;
		public bool is_achieved_capture;
		public bool is_achieved_stalemate;
		public int battle_result;
		public int use_deck_id;
		public int user_exp;
		public bool is_level_upped;
		public int stamina_cap;
		public CardExp[] card_exps;
		public HttpItemData[] items;
		public UnlockStage[] unlock_stages;
	}
	
	public class UnlockStage {
		public int world_id;
		public int area_id;
		public int stage_id;
		
		public UnlockStage( int worldId, int areaId, int stageId ) {
			world_id = worldId;
			area_id = areaId;
			stage_id = stageId;
		}
	}
	
	public class CardExp {
		public string card_id;
		public int exp;
		
		public CardExp() {
			
		}
		
		public CardExp( string card_id, int exp ) {
			this.card_id = card_id;
			this.exp = exp;
		}
	}
	
	public class Response : ResponseBase {
		public DbUserData user;
		public DbCardData[] deck_cards;
		public DbItemData[] items;
		public DbSeedData[] seeds;
		public DbClearData[] quests_per;
		public DbClearData[] quests_daily;
		public DbCardBookData[] card_books;
	}
	
	#endregion
	
	public int worldId   { get{ return m_WorldId;   } set { m_WorldId   = value; } }
	public int areaId    { get{ return m_AreaId;    } set { m_AreaId    = value; } }
	public int stageId   { get{ return m_StageId;   } set { m_StageId   = value; } }
	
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
	
	private static readonly string END_POINT = "/battle/result";
	
	/// <summary>
	/// With worldId 1, areaId 2 and stageId 3 the path becomes "/battle/result/1/2/3".
	/// </summary>
	protected override IEnumerator requestImpl(){
		MsgPack.ObjectPacker packer = new MsgPack.ObjectPacker();
		byte[] postData = packer.Pack( requestData );
		
		yield return StartCoroutine( requestPOST(
			makeURL( END_POINT + "/" + worldId + "/" + areaId + "/" + stageId ),
			postData,
			requestHeader
		) );
	}
	
	/// <summary>
	/// The onPostSuccess listener runs before ServerData is touched, so it sees the raw response
	/// while local data still holds the pre-battle values.
	/// </summary>
	private IEnumerator callbackSuccess( WWW www ) {
		MsgPack.ObjectPacker packer = new MsgPack.ObjectPacker();
		Response data = packer.Unpack<Response>( www.bytes );
		
		if( invalidSuccessCode( data.result ) ) {
			yield break;
		}
		
		if( m_OnPostSuccess != null ) m_OnPostSuccess( data );
		
		// The local clock follows the server timestamp; a server_at that DateTime.Parse cannot
		// read throws and stops the rest of the update.
		SingletonMono<TimeManager>.instance.now = DateTime.Parse( data.server_at );
		
		ServerData localData = SingletonMono<ServerData>.instance;
		
		localData.userData.applyDbData( data.user );
		
		localData.userCardData.applyDbData( data.deck_cards );
		
		localData.achievementData.regenerateDbClear( data.quests_per );
		localData.dailyAchievementData.regenerateDbClear( data.quests_daily );
		
		// The card book must be updated before getMaxLv so charaMaxLv reflects the levels just
		// returned.
		localData.userCardBookData.updateDbData( data.card_books );
		int maxLv = localData.userCardBookData.getMaxLv();
		localData.achievementData.charaMaxLv = maxLv;
		
		localData.userItemData.applyDbData( data.items );
		localData.userSeedData.applyDbData( data.seeds );
		
		// quests_per feeds both the achievement regeneration above and this freshly built clear
		// holder, which replaces the old one.
		localData.userClearData = new ClearHolder( data.quests_per );
		
		Debug.Log( this + " [" + data.result + "]" );
		
		state = State.SUCCESS;
	}
}
