/*
 * Holds one battle's state as a singleton: stage ids, both fixed decks, enemy priorities, disabled
 * cards and six achievement states. setupBattle must run after the stage ids are set and before
 * the battle reads the decks. It takes ids from the save when one exists, then builds the player
 * deck from the last used server deck, the enemy deck from the fixed stage tables, and achievement
 * states from the stage clear data. The achieve methods mark new clears during play, and
 * setupResult builds the reward afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleData : calvonor.SingletonMono<BattleData> {
	private int m_WorldId;
	private int m_AreaId;
	private int m_StageId;
	private int m_TurnLimitation;
	private BattleFixedDeck m_PlayerDeck;
	private BattleFixedDeck m_EnemyDeck;
	private int[] m_EnemyPriority;
	private BattleDefine.Result m_BattleResult;
	private ResultReward m_Reward;
	private BattleDefine.AchievementState m_AchievementKillAll;
	private BattleDefine.AchievementState m_AchievementKillKing;
	private BattleDefine.AchievementState m_AchievementCapture;
	private BattleDefine.AchievementState m_AchievementAll;
	private BattleDefine.AchievementState m_AreaAchievementAll;
	private BattleDefine.AchievementState m_AchievementStalemate;

	/// <summary>
	/// セーブデータ
	/// </summary>
	private BattleSaveData m_SaveData;
	
	private int[] m_DisabledCards;
	
	public int worldId { get { return m_WorldId; } set { m_WorldId=value; } }
	public int areaId { get { return m_AreaId; } set { m_AreaId=value; } }
	public int stageId { get { return m_StageId; } set { m_StageId=value; } }
	public int turnLimitation { get { return m_TurnLimitation; } set { m_TurnLimitation=value; } }
	public BattleFixedDeck playerDeck { get { return m_PlayerDeck; } set { m_PlayerDeck=value; } }
	public BattleFixedDeck enemyDeck { get { return m_EnemyDeck; } set { m_EnemyDeck=value; } }
	public int[] enemyPriority { get { return m_EnemyPriority; } set { m_EnemyPriority=value; } }
	
	public BattleDefine.Result battleResult { get {return m_BattleResult;} set{ m_BattleResult = value; }}
	public ResultReward reward { get {return m_Reward;} private set{ m_Reward = value; }}
	
	public BattleDefine.AchievementState achievementKillAll { get { return m_AchievementKillAll; } }
	public BattleDefine.AchievementState achievementKillKing { get { return m_AchievementKillKing; } }
	public BattleDefine.AchievementState achievementCapture { get { return m_AchievementCapture; } }
	public BattleDefine.AchievementState achievementAll { get { return m_AchievementAll; } }
	public BattleDefine.AchievementState areaAchievementAll { get { return m_AreaAchievementAll; } }
	public BattleDefine.AchievementState achievementStalemate { get { return m_AchievementStalemate; } }
	
	public BattleSaveData saveData { get { return m_SaveData; } }
	
	public int[] disabledCards { get { return m_DisabledCards; } set { m_DisabledCards=value; } }
	
	//クエスト途中データが存在するかどうか
	public bool isSaveExist {
		get {
			// saveData is created in initializeSingleton, and a state of NONE means no quest is in
			// progress.
			if (saveData.state == (int)BattleDefine.SavePoint.NONE) {
				return false;
			} else {
				return true;
			}
		}
	}
	//クエスト途中シードが存在するかどうか
	public bool isSaveSeed {
		get {
			// A save at SELECT_GAME counts as existing data but not as a seed.
			if (saveData.state == (int)BattleDefine.SavePoint.NONE || saveData.state == (int)BattleDefine.SavePoint.SELECT_GAME) {
				return false;
			} else {
				return true;
			}
		}
	}
	//クエスト途中データで続きをプレイする状態
	public bool isRestoreSave {
		get {
			// Only SELECT_ACTION and START_TURN resume play mid-battle; other states other than
			// NONE count as saved but not resumable.
			if (saveData.state == (int)BattleDefine.SavePoint.SELECT_ACTION || saveData.state == (int)BattleDefine.SavePoint.START_TURN) {
				return true;
			} else {
				return false;
			}
		}
	}
	
	
	// --------

	protected override void initializeSingleton ()
	{
		m_SaveData = new BattleSaveData();
	}

	public void setupBattle()
	{
		// Ids of zero or less fall back to 1, and a negative turn limit becomes 0.
		if( worldId <= 0 ) worldId = 1;
		if( areaId <= 0 ) areaId = 1;
		if( stageId <= 0 ) stageId = 1;
		if( turnLimitation <= 0 ) turnLimitation = 0;
		
        // A saved quest overrides the ids, turn limit and disabled cards set above, so the lookups
        // below use the saved stage.
        if (isSaveExist) {
            SaveManager saveMng = SaveManager.instance;
            worldId = saveMng.questPlayData.lastPlayWorldId;
            areaId = saveMng.questPlayData.lastPlayAreaId;
            stageId = saveMng.questPlayData.lastPlayStageId;
            m_TurnLimitation = m_SaveData.turnLimit;
            m_DisabledCards = m_SaveData.disabledCards;
        }
        
		// Ids must be final before this point, since setupEnemyDeck and setupAchievement look up
		// the stage by worldId, areaId and stageId.
		setupPlayerDeck();
		setupEnemyDeck();
		setupAchievement();
		
		// reward is cleared so a previous battle's result does not carry over.
		reward = null;
	}
	
	private void setupPlayerDeck()
	{
		ServerData serverData = ServerData.instance;
		DeckData deck = serverData.userDeckData.getLastUseDeck();
		UserData user = serverData.userData;
		
		playerDeck = new BattleFixedDeck();
		playerDeck.cardList = new List<BattleFixedCard>( GlobalDefine.DECK_CARD_MAX );
		// Every slot up to DECK_CARD_MAX gets an entry, so list indexes match deck positions; an
		// empty slot gets no cardEntity.
		for(int i = 0; i < GlobalDefine.DECK_CARD_MAX; ++i)
		{
			BattleFixedCard card = new BattleFixedCard();
			
			if( deck.isNotSetCard(i) )
			{
				card.skillUseCount = 0;
				playerDeck.cardList.Add(card);
			}
			else
			{
				card.skillUseCount = 0;
				card.cardEntity = deck.getCardData(i);
				playerDeck.cardList.Add(card);
			}
		}
		
		playerDeck.playerName = user.userName;
		playerDeck.playerLv = user.lv;
		playerDeck.deckName = deck.deckName;
		playerDeck.leaderIndex = deck.deckLeader;
		// leaderCard is the slot at deck.deckLeader, so deckLeader must lie between 0 and
		// DECK_CARD_MAX - 1.
		playerDeck.leaderCard = playerDeck.cardList[playerDeck.leaderIndex];
	}
	
	private void setupEnemyDeck()
	{
		enemyDeck = new BattleFixedDeck();
		enemyDeck.cardList = new List<BattleFixedCard>( GlobalDefine.DECK_CARD_MAX );
		
		FixedBattleStageData.Param stageDat = FixedData.instance.getAllStageData().findFromStageId( worldId, areaId, stageId );
		FixedEnemyTableData.Sheet enemyTable = stageDat.enemyTableEntity;
		FixedEnemyTableData.Param enemyTableEntity;
		
		FixedEnemyLevelData.Sheet levelSheet = FixedData.instance.enemyLevelData.findFromTableName(stageDat.enemyTable);
		FixedEnemyLevelData.Param level = null;
		
		FixedEnemyPriorityData.Sheet prioritySheet = FixedData.instance.enemypriorityData.findFromTableName(stageDat.enemyTable);
		
		// A saved quest reuses the stored enemy table row, so a resumed battle faces the same
		// deck.
		if(isSaveExist)
		{
			enemyTableEntity = saveData.enemyDeck;
		}
		else
		{
			// The int overload of Random.Range excludes its upper bound, so with count 3 the pick
			// is row 0, 1 or 2; the choice is written to saveData for resuming.
			enemyTableEntity = enemyTable[ Random.Range(0, enemyTable.count) ];
			saveData.enemyDeck = enemyTableEntity;
		}
        
		// Without a level sheet, every enemy card uses the stage's enemyLevel.
		if (levelSheet != null)
		{
			level = levelSheet.find(enemyTableEntity.deckId);
		}
        
		if (prioritySheet != null)
		{
			enemyPriority = prioritySheet.find(enemyTableEntity.deckId).priority;
		}
		else
		{
			// Without a priority sheet, six zero priorities are used.
			enemyPriority = new int[6];
		}
        
        // The enemy list gets one entry per cardId in the table row, not a fixed DECK_CARD_MAX
        // entries.
        for (int j = 0; j < enemyTableEntity.cardId.Length; j++)
        {
			int cardId = enemyTableEntity.cardId[j];
			CardData card = null;
			// A cardId of zero or less leaves the slot with a null card.
			if (cardId > 0)
			{
				int cardLevel = stageDat.enemyLevel;
				if (level != null) {
					cardLevel = level.level[j];
				}
				card = new CardData(cardId, cardLevel);
				// Levels below 1 are raised after construction: a stage enemyLevel of 0 with no
				// level sheet makes a card with level 0, whose lv is then set to 1.
				if (cardLevel < 1)
				{
					card.lv = 1;
				}
			}
			
			BattleFixedCard battleCard = new BattleFixedCard();
			battleCard.cardEntity = card;
			battleCard.skillUseCount = 0;
			enemyDeck.cardList.Add(battleCard);
		}
		
		enemyDeck.deckName = enemyTableEntity.deckName;
		enemyDeck.leaderIndex = enemyTableEntity.leaderIndex;
		enemyDeck.leaderCard = enemyDeck.cardList[enemyDeck.leaderIndex];
		// The enemy name and level come from the leader card, so the leader slot must hold a card.
		enemyDeck.playerName = enemyDeck.leaderCard.cardEntity.param.cardName;
		enemyDeck.playerLv = enemyDeck.leaderCard.cardEntity.lv;
	}

	private void setupAchievement()
	{
		ClearStageData stageData = ServerData.instance.userClearData.findStageData( worldId, areaId, stageId );
		// All six states reset to NOT_CLEAR first, so nothing carries over from an earlier battle.
		m_AchievementKillAll = BattleDefine.AchievementState.NOT_CLEAR;
		m_AchievementKillKing = BattleDefine.AchievementState.NOT_CLEAR;
		m_AchievementCapture = BattleDefine.AchievementState.NOT_CLEAR;
		m_AchievementAll = BattleDefine.AchievementState.NOT_CLEAR;
		// The area-wide state is never pre-cleared here; in this class only
		// completedAllAchievementInArea changes it.
		m_AreaAchievementAll = BattleDefine.AchievementState.NOT_CLEAR;
		m_AchievementStalemate = BattleDefine.AchievementState.NOT_CLEAR;
		
		if( stageData.isAchievedKillAll )
		{
			m_AchievementKillAll = BattleDefine.AchievementState.PRE_CLEARED;
		}
		if( stageData.isAchievedKillKing )
		{
			m_AchievementKillKing = BattleDefine.AchievementState.PRE_CLEARED;
		}
		if( stageData.isAchievedCapture )
		{
			m_AchievementCapture = BattleDefine.AchievementState.PRE_CLEARED;
		}
		// The combined state is pre-cleared only when kill all, kill king and capture all were;
		// stalemate is not part of it.
		if( stageData.isAchievedKillAll && stageData.isAchievedKillKing && stageData.isAchievedCapture )
		{
			m_AchievementAll = BattleDefine.AchievementState.PRE_CLEARED;
		}
		
		if( stageData.isAchievedStalemate )
		{
			m_AchievementStalemate = BattleDefine.AchievementState.PRE_CLEARED;
		}
	}
	
	public void achieveKillAll()
	{
		// Each achieve method moves only NOT_CLEAR to NEW_CLEAR; a PRE_CLEARED state stays, so
		// clearing it again in a replay is not reported as new.
		if( achievementKillAll == BattleDefine.AchievementState.NOT_CLEAR )
		{
			m_AchievementKillAll = BattleDefine.AchievementState.NEW_CLEAR;
		}
	}
	
	public void achieveKillKing()
	{
		if( achievementKillKing == BattleDefine.AchievementState.NOT_CLEAR )
		{
			m_AchievementKillKing = BattleDefine.AchievementState.NEW_CLEAR;
		}
	}
	
	public void achieveCapture()
	{
		if( achievementCapture == BattleDefine.AchievementState.NOT_CLEAR )
		{
			m_AchievementCapture = BattleDefine.AchievementState.NEW_CLEAR;
			
		}
	}
	
	public void achieveAll()
	{
		if( achievementAll == BattleDefine.AchievementState.NOT_CLEAR )
		{
			m_AchievementAll = BattleDefine.AchievementState.NEW_CLEAR;
		}
		
	}
	
	public void completedAllAchievementInArea()
	{
		if( areaAchievementAll == BattleDefine.AchievementState.NOT_CLEAR )
		{
			m_AreaAchievementAll = BattleDefine.AchievementState.NEW_CLEAR;
		}
	}
	
	public void achieveStalemate()
	{
		if( achievementStalemate == BattleDefine.AchievementState.NOT_CLEAR )
		{
			m_AchievementStalemate = BattleDefine.AchievementState.NEW_CLEAR;
		}
	}
	
	public void setupResult()
	{
		// A fresh ResultReward is built on each call, and runRewardCheck runs on it at once.
		reward = new ResultReward();
		reward.runRewardCheck();
	}
	
	public void clearResult()
	{
		reward = null;
	}
}
