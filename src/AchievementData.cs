/*
 * Builds player progress totals from server records and looks them up by key. AchievementBase
 * rebuilds stage win counts and card harvest counts from record arrays, keeping one entry per key
 * and a running grand total, and copies mission counters as they are. The holder classes (banners,
 * card book, cards) turn server record arrays into lists, and most merge a record into an existing
 * entry when one matches its id. Card type and level data come from the FixedData singleton, and
 * the card cap comes from the ServerData singleton.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class AchievementBase {
	public int harvestNum;

	[SerializeField]
	protected Dictionary<int,int> m_CardIdHarvestNum;
	[SerializeField]
	protected Dictionary<int,int> m_CardTypeHarvestNum;
	public int winNum;
	public int hybridNum;
	public int sellNum;
	public int recoveryNum;
	public int loginNum;
	/// <summary>
	/// Holds one MissionMapData per world/area/stage triple, because addMapClearNum folds repeated
	/// triples into the existing entry.
	/// </summary>
	[SerializeField]
	protected List<MissionMapData> mapClearData;

	public AchievementBase() {
		mapClearData = new List<MissionMapData> ();
		m_CardTypeHarvestNum = new Dictionary<int, int> ();
		m_CardIdHarvestNum = new Dictionary<int, int> ();
	}

	/// <summary>
	/// The dictionaries and list are created before applyDbData, so the add methods called while
	/// rebuilding never meet a null collection.
	/// </summary>
	public AchievementBase(DbMissionData missionDatas, DbHarvestHistoryData[] growthDatas, DbClearData[] clearDatas) {
		mapClearData = new List<MissionMapData> ();
		m_CardTypeHarvestNum = new Dictionary<int, int> ();
		m_CardIdHarvestNum = new Dictionary<int, int> ();
		applyDbData( missionDatas, growthDatas, clearDatas );
	}


	/// <summary>
	/// Linear scan over the stored stages; a triple with no stored entry counts as 0 wins.
	/// </summary>
	public int  getMapClearNum( int i_WorldId, int i_AreaId, int i_StageId ) {
		foreach( MissionMapData d in mapClearData ){
			if( d.worldId == i_WorldId
				&& d.areaId == i_AreaId
				&& d.stageId == i_StageId  ){
				return d.num;
			}
		}
		return 0;
	}

	/// <summary>
	/// Repeated triples merge: two records for world 1, area 2, stage 3 with 2 and 5 wins leave a
	/// single entry with num 7.
	/// </summary>
	public void addMapClearNum( int i_WorldId, int i_AreaId, int i_StageId, int i_ClearNum ) {
		foreach( MissionMapData d in mapClearData ){
			if( d.worldId == i_WorldId && d.areaId == i_AreaId && d.stageId == i_StageId ){
				d.num += i_ClearNum;
				return;
			}
		}
		MissionMapData d0 = new MissionMapData( i_WorldId, i_AreaId, i_StageId );
		d0.num += i_ClearNum;
		mapClearData.Add( d0 );
	}


	public int getCardIdHarvestNum(int i_CardId ) {
		if( m_CardIdHarvestNum.ContainsKey( i_CardId ) == false ){
			return 0;
		}
		return m_CardIdHarvestNum[i_CardId];
	}

	/// <summary>
	/// A missing key starts at the given count, and an existing key adds to it, so a negative count
	/// lowers the total.
	/// </summary>
	public void addCardIdHarvestNum( int i_CardId, int i_CardNum ) {
		if( m_CardIdHarvestNum.ContainsKey( i_CardId ) == false ){
			m_CardIdHarvestNum.Add( i_CardId, i_CardNum );
			return;
		}
		m_CardIdHarvestNum[i_CardId] += i_CardNum;
	}


	public int getCardTypeHarvestNum(int i_CardType ) {
		if( m_CardTypeHarvestNum.ContainsKey( i_CardType ) == false ){
			return 0;
		}
		return m_CardTypeHarvestNum[i_CardType];;
	}

	public void addCardTypeHarvestNum( int i_CardType, int i_CardNum ) {
		if( m_CardTypeHarvestNum.ContainsKey( i_CardType ) == false ){
			m_CardTypeHarvestNum.Add( i_CardType, i_CardNum );
			return;
		}
		m_CardTypeHarvestNum[i_CardType] += i_CardNum;
	}


	/// <summary>
	/// Each step rebuilds only its own fields: clears set mapClearData and winNum, harvests set
	/// both dictionaries and harvestNum, and the mission step sets the three counters.
	/// </summary>
	private void applyDbData( DbMissionData missionData, DbHarvestHistoryData[] growthDatas, DbClearData[] clearDatas ){
		regenerateDbClear( clearDatas );
		regenerateDbHarvest( growthDatas );
		applyDbMission( missionData );
	}

	// ミッション
	public void applyDbMission( DbMissionData data) {
		hybridNum 					= data.hybrid_count;
		sellNum 					= data.sell_count;
		loginNum 					= data.login_count;
	}

	// 収穫
	public void regenerateDbHarvest( DbHarvestHistoryData[] data ) {
		// Fresh dictionaries mean calling this again replaces the counts instead of adding the
		// same records on top of them.
		m_CardTypeHarvestNum = new Dictionary<int, int> ();
		m_CardIdHarvestNum   = new Dictionary<int, int> ();
		for( int i=0; i<data.Length; i++ ){
			this.addCardIdHarvestNum( data[i].card_entity_id, data[i].count );
			// The type comes from the fixed card table for each record, so two cards of one type
			// add into a single type total.
			int type = calvonor.SingletonMono<FixedData>.instance.cardData.findFromCardId( data[i].card_entity_id ).type;
			this.addCardTypeHarvestNum( type, data[i].count );
		}
		// harvestNum is the sum of every record's count, the same total as all the values in
		// m_CardIdHarvestNum.
		harvestNum = harvestCount( data );
	}
	// クリア記録
	public void regenerateDbClear( DbClearData[] data ) {
		// Resetting the list lets this run again with the full record set without doubling wins.
		mapClearData = new List<MissionMapData> ();
		for( int i=0; i<data.Length; i++ ){
			this.addMapClearNum( data[i].world_id, data[i].area_id, data[i].stage_id, data[i].win_count );			
		}
		// winNum sums win_count over all records: wins of 2 and 5 give 7, the same as the merged
		// stage entry.
		winNum = clearCount( data );
	}

	private	int clearCount( DbClearData[] clearDatas ) {
		int c = 0;
		foreach( DbClearData d in clearDatas ) {
			c += d.win_count;
		}
		return c;
	}

	private int harvestCount( DbHarvestHistoryData[] growthDatas ) {
		int c = 0;
		foreach( DbHarvestHistoryData d in growthDatas ) {
			c += d.count;
		}
		return c;
	}

}

[Serializable]
public class AchievementData : AchievementBase {
	public int 					charaMaxLv;

	/// <summary>
	/// The base parameterless constructor runs first, so the collections exist before the login
	/// count starts at 1.
	/// </summary>
	public AchievementData() {
		charaMaxLv 					= 1;
		loginNum					= 1;
	}
	/// <summary>
	/// This path leaves charaMaxLv at its default of 0 and takes loginNum from the mission record.
	/// </summary>
	public AchievementData(DbMissionData missionDatas, DbHarvestHistoryData[] growthDatas, DbClearData[] clearDatas) : base(missionDatas, growthDatas, clearDatas) {}

}

public class BannerData {
	public int bannerIid;
	public string url;
	public string imageUrl;

	public BannerData(){}
}

public class BannerHolder {
	public List<BannerData> bannerList;

	public  BannerHolder () {
		this.bannerList = new List<BannerData>();
	}

	/// <summary>
	/// Copies each record into a BannerData in array order; an empty array gives an empty list.
	/// </summary>
	public  BannerHolder ( DbBannerData[] bannerData ) {
		this.bannerList = new List<BannerData>();
		for( int j=0; j<bannerData.Length; j++ ){
			BannerData d = new BannerData();
			d.bannerIid = bannerData[j].banner_id;
			d.url = bannerData[j].url;
			d.imageUrl = bannerData[j].image_url;
			bannerList.Add( d );
		}
	}
} // BannerHolder

[System.Serializable]
public class CardBookData {
	public int cardId;
	public int maxExp;
	public int rewardState;

	public CardBookData( DbCardBookData data ) {
		cardId	= data.card_entity_id;
		updateDbData( data );
	}
	public void updateDbData( DbCardBookData data ) {
		maxExp		= data.max_exp;
		rewardState	= data.reward_state;
	}
}


[Serializable]
public class CardBookHolder {
	public List<CardBookData> cardBookList;

	public CardBookHolder() {
		cardBookList = new List<CardBookData> ();
	}
	/// <summary>
	/// Records go through applyDbData, so a repeated card id updates the first entry instead of
	/// adding a second one.
	/// </summary>
	public CardBookHolder( DbCardBookData[] data ) {
		cardBookList = new List<CardBookData> ();
		for( int i=0; i<data.Length; i++ ) {
			applyDbData( data[i] );
		}
	}

	public CardBookData find( int i_CardId ) {
		foreach( CardBookData d in cardBookList ) {
			if( d.cardId == i_CardId ){
				return d;
			}
		}
		return null;
	}


	/// <summary>
	/// Turns each card's highest experience into a level with that card's curve and cap, then keeps
	/// the largest: levels 3, 7 and 5 give 7, and an empty book gives 0.
	/// </summary>
	public int getMaxLv() {
		FixedCardData c = calvonor.SingletonMono<FixedData>.instance.cardData;
		FixedLevelCurveData l = calvonor.SingletonMono<FixedData>.instance.levelCurveData;
		int r = 0;
		foreach( CardBookData d in cardBookList ) {

			int levelCurveId = c.findFromCardId( d.cardId ).levelCurveId;
			int levelCap = c.findFromCardId( d.cardId ).levelCap; 
			int tanLv = l.getCurrentLevel( levelCurveId, d.maxExp, levelCap );
			r = Mathf.Max( r, tanLv );
		}
		return r;
	}


	/// <summary>
	/// Null records are skipped; a known card id updates max experience and reward state in place,
	/// and an unknown id adds a new entry.
	/// </summary>
	public void applyDbData( DbCardBookData data ) {
		if( data == null ) return;
		CardBookData b = find( data.card_entity_id );
		if( b != null ) {
			b.updateDbData( data );
			return;
		}

		CardBookData d = new CardBookData( data );
		cardBookList.Add( d );
	}

	public void applyDbData( DbCardBookData[] data ) {
		foreach( DbCardBookData d in data ) {
			applyDbData( d );
		}
	}


	public void updateDbData( DbCardBookData[] data ) {
		foreach( DbCardBookData d in data ) {
			updateDbData( d ) ;
		}
	}


	/// <summary>
	/// Only updates cards already in the book; a record with an unknown id is ignored rather than
	/// added.
	/// </summary>
	public void updateDbData( DbCardBookData data ) {
		CardBookData b = find( data.card_entity_id );
		if( b == null ) return;
		b.updateDbData( data );
	}

} // CardBookHolder


public class CardHolder {
	public List<CardData> cardList;

	public CardHolder() {
		cardList = new List<CardData>();
	}

	public CardHolder( DbCardData[] cards ) {
		cardList = new List<CardData>();
		this.applyDbData( cards );
	}

	public int cardNum {
		get { return cardList.Count; }
	}

	/// <summary>
	/// Unlike CardBookHolder.find, a missing unique id throws instead of returning null.
	/// </summary>
	public  CardData find( string cardUid ) {
		for( int i=0; i<cardList.Count; i++ ) {
			if( cardList[i].uniqueId == cardUid ) {
				return cardList[i];
			}
		}
		throw new UnityException( "CardData is Null > uniqueId : " + cardUid );
	}


	public int searchMaxLv() {
		int t = 0;
		foreach( CardData d in cardList ) {
			if( t < d.lv ) {
				t = d.lv;
			}
		}
		return t;
	}


	public void calculateStatus() {
		if( cardList == null ){
			return;
		}

		for( int i=0; i<cardList.Count; i++ ) {
			this.cardList[i].calculateStatus();
		}
	}

	
	/// <summary>
	/// Matches on unique id: an existing card takes the new record's values, and any other record
	/// becomes a new CardData.
	/// </summary>
	public void applyDbData( DbCardData data ) {
		foreach( CardData d in cardList ) {
			if( data.card_id == d.uniqueId ) {
				d.applyDbData( data );
				return;
			}
		}
		CardData c = new CardData( data );
		cardList.Add( c );
	}

	public void applyDbData( DbCardData[] data ) {
		foreach( DbCardData d in data ) {
			this.applyDbData( d );
		}
	}

	/// <summary>
	/// True once the held card count reaches or passes the user's card cap in the ServerData
	/// singleton.
	/// </summary>
	public bool isHavingCardMax {
		get {
			return cardNum >= calvonor.SingletonMono<ServerData>.instance.userData.cardCap;
		}
	}
} // CardHolder

public class CharaListSettingsData {
	public int sortType;

	public CharaListSettingsData() {
		sortType = (int)GlobalDefine.SortType.RARITY;
	}

} // CharaListSettingsData



[Serializable]
public class ClearAreaData {
	public int id;
	public List<ClearStageData> stageList;

	public ClearAreaData() {
		stageList = new List<ClearStageData>();
	}

	public ClearAreaData( DbClearData data ) {
		stageList = new List<ClearStageData>();
		setDbData( data );
	}

	public ClearStageData findStageData( int i_StageId ){
		foreach( ClearStageData s in stageList ) {
			if( s.id == i_StageId ){
				return s;
			}
		}
		return null;
	}

	/// <summary>
	/// Sets the area id from the record and adds one stage per call, so several records for one
	/// area each add a stage.
	/// </summary>
	public void setDbData( DbClearData data ) {
		id = data.area_id;
		stageList.Add( new ClearStageData( data ) );
	}
} // ClearAreaData
