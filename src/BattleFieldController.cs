/*
 * Runs the battle scene. Start waits for DLC atlases and sets up battle data, loading it from the
 * save when ids are missing. It then loads background, BGM, skill and card bundles one after
 * another, initialises both decks and records card positions. It also restores a saved checkpoint
 * if one exists, seeds the random generator and finally enables the first phase. Phases and
 * effects reach this object through getComponent and share its lists (characters, condition
 * actors, dead and moving characters) and the result. save() writes a checkpoint whose contents
 * depend on the SavePoint.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class BattleFieldController : MonoBehaviour
{
	public BattlePhase m_FirstPhase;
	public BattleCutinAttack m_CutinAttack;
	public BattleCutinWinLose m_CutinWinLose;
	public BattleCutinMessage m_CutinMessage;
	public BattleHeader m_Header;
	public BattleFooter m_Footer;
	public BattleEffectDead m_EffectDead;
	public BattleNumHub m_BattleNum;
	public BattleEffectSimple m_EnterEffect;
	public BattleEffectSimple m_PromotedEffect;
	public BattleEffectSimple m_MissEffect;
	public BattleEffectSimple m_Ineffective;
	public BattleEffectSimple m_EndlinePlayer;
	public BattleEffectSimple m_EndlineEnemy;
	public BattleEffectSimple m_MovedEffect;
	public BattlePenalty m_Penalty;
	public BattlePhase m_RestorePhaseSelect;
	public BattlePhase m_RestorePhaseAttack;
    public PhaseTurnStart m_PhaseTurnStart;

	private BattleDeck m_PlayerDeck;
	private BattleDeck m_EnemyDeck;
	private bool m_IsTurnPlayer;
	private List<BattleChara> m_CharaList;
	private List<BattleChara> m_ConditionActors;
	private List<BattleChara> m_DeadCharaList;
	private List<BattleChara> m_MoveCharaList;
	private BattleDefine.Result m_Result;
	private float m_TimeScaleEffect;
	private BattleFieldBgLoader m_BattleFieldBg;
    private AudioPlayer m_SoundPlayer;
	private System.Action m_CallbackPushBack;
	private Vector3[] m_CardPos;
	private List<string> m_PlayingSE;
	/// <summary>
	/// Shared by both bundle loaders: each resets the completed count and waits until it equals the
	/// needed count, so the loaders must not run at the same time.
	/// </summary>
	private int m_NeedDownLoadCount;
	private int m_CompletedDownLoadCount;
	
	public BattleDeck       playerDeck       { get { return m_PlayerDeck;         } }
	public BattleDeck       enemyDeck        { get { return m_EnemyDeck;          } }
	public bool             isTurnPlayer     { get { return m_IsTurnPlayer;       } set { m_IsTurnPlayer = value; } }
	public BattleCutinAttack  cutinAttack    { get { return m_CutinAttack;        } }
	public BattleCutinWinLose cutinWinLose   { get { return m_CutinWinLose;       } }
	public BattleCutinMessage cutinMessage   { get { return m_CutinMessage;       } }
	public BattleHeader       header         { get { return m_Header;             } }
	public BattleFooter       footer         { get { return m_Footer;             } }
	public BattleEffectDead   effectDead     { get { return m_EffectDead;         } }
	public BattleNumHub       battleNum      { get { return m_BattleNum;          } }
	public BattlePenalty      penalty        { get { return m_Penalty;            } }
	public List<BattleChara>  charaList      { get { return m_CharaList;          } set { m_CharaList = value;          } }
	public List<BattleChara>  conditionActors  { get { return m_ConditionActors;  } set { m_ConditionActors = value;  } }
	public List<BattleChara>  deadCharaList  { get { return m_DeadCharaList;      } set { m_DeadCharaList = value;      } }
	public List<BattleChara>  moveCharaList  { get { return m_MoveCharaList;      } set { m_MoveCharaList = value;      } }
	public BattleDefine.Result result        { get { return m_Result;             } set { m_Result = value;             } }
	public float              timeScaleEffect { get { return m_TimeScaleEffect;   } set { m_TimeScaleEffect = value;    } }
	public BattleEffectSimple effectEndlinePlayer { get {return m_EndlinePlayer;  } }
	public BattleEffectSimple effectEndlineEnemy  { get {return m_EndlineEnemy;   } }
	public BattleFieldBgLoader battleFieldBg { get { return m_BattleFieldBg;      } }
	public AudioPlayer      soundPlayer      { get { return m_SoundPlayer;        } }
	public System.Action    callbackPushBack { get { return m_CallbackPushBack;  } set { m_CallbackPushBack = value;   } }
	public Vector3[]        cardPos          { get { return m_CardPos;            } set { m_CardPos = value;            } }
	public List<string>     playingSE        { get { return m_PlayingSE;          } set { m_PlayingSE = value;          } }

    /// <summary>
    /// Deck whose turn it is, chosen by isTurnPlayer.
    /// </summary>
    public BattleDeck turnPlayer
    {
        get
        {
            return m_IsTurnPlayer ? playerDeck : enemyDeck;
        }
    }

    /// <summary>
    /// Searches the scene by name on every call.
    /// </summary>
    public static BattleFieldController getComponent()
    {
        return GameObject.Find("60_Battle").GetComponent<BattleFieldController>();
    }
	
	/// <summary>
	/// Both decks are added as components on "BattleMain" and the background loader on
	/// "BattleFieldBg", so those objects must exist before this runs.
	/// </summary>
	void Awake()
	{
		GameObject l_BattleMain = GameObject.Find("BattleMain");
		m_PlayerDeck = l_BattleMain.AddComponent<BattleDeckPlayer>();
        m_EnemyDeck = l_BattleMain.AddComponent<BattleDeckEnemy>();
		callbackPushBack = null;
		
		GameObject l_BattleFieldBg = GameObject.Find("BattleFieldBg");
		m_BattleFieldBg = l_BattleFieldBg.AddComponent<BattleFieldBgLoader>();
		Fade l_Fade = Fade.instance;
		l_Fade.depth = 31;
		
		m_SoundPlayer = AudioPlayer.findComponent();
		
		m_PlayingSE = new List<string>();
	}
	
	private IEnumerator Start()
	{
		AtlasResolutionManager l_AtlasManager = AtlasResolutionManager.findComponent();
		StartCoroutine(l_AtlasManager.loadDLCAtlas());
		// Polls once per frame until the atlas manager reports that its download is done.
		while(l_AtlasManager.checkDowloadCompleted() == false)
		{
			yield return 0;
		}
		
		result = BattleDefine.Result.NONE;
		timeScaleEffect = 1.0f;

        BattleData l_BattleData = BattleData.instance;
        
        // When any id is not positive, the battle data is reloaded from the save and set up from
        // it.
        if((l_BattleData.worldId <= 0 || l_BattleData.areaId <= 0 || l_BattleData.stageId <= 0))
        {
            l_BattleData.saveData.load();
            l_BattleData.setupBattle();
        }
        
        if(l_BattleData.isSaveExist == true)
        {
			l_BattleData.setupBattle();
		}
	    
		// The area entry supplies the background id and the BGM used below.
		FixedBattleAreaData.Param l_AreaData = FixedData.instance.worldData.findFromWorldId(l_BattleData.worldId).areaTableEntity.findFromAreaId(l_BattleData.areaId);
		yield return StartCoroutine(m_BattleFieldBg.loadBattleFieldBgImage(l_AreaData.bgId));
		yield return StartCoroutine(m_SoundPlayer.setup(l_AreaData.bgm, GlobalDefine.Scene.BATTLE_FIELD));
		
		// These two loaders run in sequence because they share the download counters.
		yield return StartCoroutine(loadSkillAssetBundle());
		yield return StartCoroutine(loadCardAssetBundle());

		header.setupCharaIcon();
        playerDeck.initialize();
        enemyDeck.initialize();

	    charaList = new List<BattleChara>();
	    List<BattleChara> l_PlayerList = playerDeck.existList;
	    List<BattleChara> l_EnemyList = enemyDeck.existList;
	    charaList.AddRange(l_PlayerList.ToArray());
	    charaList.AddRange(l_EnemyList.ToArray());
	    
	    // Enemy characters go in reverse order, then player characters in order. For example, with
	    // 6 per side, index 0 is the enemy's last character, index 5 the enemy's first and index 6
	    // the player's first.
	    cardPos = new Vector3[BattleDefine.FIELD_SIZE];
	    int l_CardPosIndex = 0;
		for(int i = enemyDeck.charaList.Count - 1; i >= 0; i--)
		{
			Vector3 temp = enemyDeck.charaList[i].transform.localPosition;
			cardPos[l_CardPosIndex++] = new Vector3(temp.x, temp.y, temp.z);
		}
		for(int i = 0; i < playerDeck.charaList.Count; i++)
		{
			Vector3 temp = playerDeck.charaList[i].transform.localPosition;
			cardPos[l_CardPosIndex++] = new Vector3(temp.x, temp.y, temp.z);
		}
		
		// Restore path: buttons are disabled through a broadcast, mana and penalty are copied back
		// and the player holds the turn. A START_TURN save resumes in the select phase. Other
		// saves resume in the attack phase with the actor looked up by position among living
		// characters, so that lookup can return null.
		if(BattleData.instance.isRestoreSave == true)
		{
			gameObject.BroadcastMessage("setButtonEnabled", false, SendMessageOptions.DontRequireReceiver);
			BattleSaveData l_Save = BattleData.instance.saveData;
			playerDeck.mana = l_Save.playerMana;
			enemyDeck.mana = l_Save.enemyMana;
            penalty.penaltyCount = l_Save.penaltyCount;
			isTurnPlayer = true;
			playerDeck.restore();
			enemyDeck.restore();
			if(l_Save.state == (int)BattleDefine.SavePoint.START_TURN)
			{
				m_FirstPhase = m_RestorePhaseSelect;
				playerDeck.activateTurn();
			}
			else
			{
				m_FirstPhase = m_RestorePhaseAttack;
				playerDeck.actor = getCardData(l_Save.actorBattlePosId);
				playerDeck.targetIndex = l_Save.targetIndex;
			}
			playerDeck.updateManaGauge();
			enemyDeck.updateManaGauge();
			playerDeck.updateStackSkillIcon();
			enemyDeck.updateStackSkillIcon();
			playBGMFadeForRestore();
		}
	    
		conditionActors          = new List<BattleChara>();
		moveCharaList            = new List<BattleChara>();
	    deadCharaList            = new List<BattleChara>();

        cutinAttack.initialize();
		footer.showCardData(playerDeck.leader);
		footer.setAchievement(l_BattleData);
	    
		BattlePhase[] l_PhaseList = GetComponents<BattlePhase>();
		for(int i = 0; i < l_PhaseList.Length; i++)
		{
			l_PhaseList[i].initializePhase();
		}

        yield return new WaitForSeconds(GlobalDefine.SCREEN_FADE_WAIT_TIME);

        Fade.instance.startFadeIn(Color.black, null);
        Tips.instance.hide();
        LoadingIcon.instance.hide();
		m_SoundPlayer.adjustCurrentBGMVolume();
		
		// Runs after the fade-in starts, so the turn icon and turn SE play on a visible screen.
		// Flagging PhaseTurnStart makes it add mana.
		if(BattleData.instance.isRestoreSave == true)
		{
			m_PhaseTurnStart.m_IsAddMana = true;
			StartCoroutine(playerDeck.turnIcon.playFrameIn(penalty.state));
			m_SoundPlayer.playSE("se_battle_playerturn");
		}
		
		// With a saved seed, the generator is restored to the same seed and draw count, so the
		// remaining draws repeat. Otherwise a new seed is taken from the clock ticks modulo
		// int.MaxValue, which always fits an int. It is stored and written at START_GAME, which
		// also clears the saved cards.
		if(BattleData.instance.isSaveSeed == true)
		{
			RandomWrapper.restore(BattleData.instance.saveData.randomCount, BattleData.instance.saveData.initialSeed);
		}
		else
		{
			RandomWrapper.generate((int)(TimeManager.instance.now.Ticks % int.MaxValue));
			BattleData.instance.saveData.initialSeed = RandomWrapper.initialSeed;
			save(BattleDefine.SavePoint.START_GAME);
		}

		// Enabled last, so the phase starts only after decks, lists, phases and random state are
		// ready.
		m_FirstPhase.enabled = true;
	}

	/// <summary>
	/// Gathers distinct non-zero card ids from both fixed decks and starts one download per id, all
	/// in parallel. It then waits until each one has reported completion. For example, player cards
	/// 101 and 102 plus enemy card 101 start two downloads with a needed count of 2. With no ids,
	/// the needed count is 0 and the method returns at once.
	/// </summary>
	private IEnumerator loadCardAssetBundle()
	{
		List<int> l_CardIdList = new List<int>();
		
		m_CompletedDownLoadCount = 0;
		
		List<BattleFixedCard> l_CharaList = new List<BattleFixedCard>();
		List<BattleFixedCard> l_PlayerList = BattleData.instance.playerDeck.cardList;
		List<BattleFixedCard> l_EnemyList = BattleData.instance.enemyDeck.cardList;
		l_CharaList.AddRange(l_PlayerList.ToArray());
		l_CharaList.AddRange(l_EnemyList.ToArray());
		foreach(BattleFixedCard l_Chara in l_CharaList)
		{
			if (l_Chara == null || l_Chara.cardEntity == null)
				continue;
			int l_CardID = l_Chara.cardEntity.cardId;
			if(l_CardID == 0)
			{
				continue;
			}
		
			if(l_CardIdList.Contains(l_CardID) == false)
			{
				StartCoroutine(loadCardAssetBundleImpl(l_CardID));
				l_CardIdList.Add(l_CardID);
			}
		}
		
		// Set after the downloads start. Because the completed count only rises when a coroutine
		// finishes, the loop cannot end until every download has finished.
		m_NeedDownLoadCount = l_CardIdList.Count;
		while(m_NeedDownLoadCount != m_CompletedDownLoadCount)
		{
			yield return 0;
		}
	}
	
	/// <summary>
	/// The turn holder's passives run first, then the opponent's. Each skill runs to completion
	/// before the next one starts.
	/// </summary>
	public IEnumerator runPassiveSkill(int timing)
	{
		List<BattleChara> l_CheckList = new List<BattleChara>();
		if (isTurnPlayer == true)
		{
			l_CheckList.AddRange(playerDeck.getPassiveList(timing));
			l_CheckList.AddRange(enemyDeck.getPassiveList(timing));
		}
		else
		{
			l_CheckList.AddRange(enemyDeck.getPassiveList(timing));
			l_CheckList.AddRange(playerDeck.getPassiveList(timing));
		}
		
		foreach(BattleChara l_Chara in l_CheckList)
		{
			yield return StartCoroutine(l_Chara.runPassiveSkill());
		}
	}
	
	/// <summary>
	/// Loads the icon and then the pose, and counts the card only after both have finished.
	/// </summary>
	private IEnumerator loadCardAssetBundleImpl(int cardId)
	{
		if (cardId == 0)
			yield break;

		yield return StartCoroutine(AssetBundleManager.instance.downloadAndLoadAssetForCard(cardId, AssetBundleManager.ImageType.Icon, typeof(GameObject)));
		yield return StartCoroutine(AssetBundleManager.instance.downloadAndLoadAssetForCard(cardId, AssetBundleManager.ImageType.Pose, typeof(Texture2D)));

		m_CompletedDownLoadCount++;
	}
	
	/// <summary>
	/// Does nothing when DLC is disabled. Otherwise it loads the shared skill prefab bundle first,
	/// then one bundle per distinct non-zero effect id taken from each card's attack skill and
	/// skill. A UnityException on one card is logged and the loop moves on to the next card.
	/// </summary>
	private IEnumerator loadSkillAssetBundle()
	{
		if(!GlobalDefine.enableDLC)
		{
			yield break;
		}
		
		yield return StartCoroutine(AssetBundleManager.instance.downloadAssetBundleForSkillPrefabs());
		
		m_CompletedDownLoadCount = 0;
		
		List<BattleFixedCard> l_CharaList = new List<BattleFixedCard>();
		List<BattleFixedCard> l_PlayerList = BattleData.instance.playerDeck.cardList;
		List<BattleFixedCard> l_EnemyList = BattleData.instance.enemyDeck.cardList;
		List<int> l_LoadedSkillIdList = new List<int>();
		l_CharaList.AddRange(l_PlayerList.ToArray());
		l_CharaList.AddRange(l_EnemyList.ToArray());
		foreach(BattleFixedCard l_Chara in l_CharaList)
        {
			if (l_Chara == null || l_Chara.cardEntity == null)
				continue;
			
			if (l_Chara.cardEntity.cardId == 0 || l_Chara.cardEntity.param == null)
			{
				continue;
			}

			try
			{
				FixedCardData.Param l_CardParam = l_Chara.cardEntity.param;
	
				foreach (int effectId in l_CardParam.attackSkillEntity.effect)
				{
	                if( !l_LoadedSkillIdList.Contains(effectId) && effectId != 0 )
                    {
						StartCoroutine(loadSkillAssetBundleImpl(effectId));
	                    l_LoadedSkillIdList.Add(effectId);
	                }
				}

				FixedSkillData.Param l_Skill = l_CardParam.skillEntity;
				foreach (int effectId in l_Skill.effect)
				{
                    if (!l_LoadedSkillIdList.Contains(effectId) && effectId != 0)
                    {
                        StartCoroutine(loadSkillAssetBundleImpl(effectId));
                        l_LoadedSkillIdList.Add(effectId);
                    }
				}
			}
			catch (UnityException e)
			{
				Debug.LogError(e);
			}
		}

		m_NeedDownLoadCount = l_LoadedSkillIdList.Count;
		while(m_NeedDownLoadCount != m_CompletedDownLoadCount)
		{
			yield return 0;
		}
	}

	private IEnumerator loadSkillAssetBundleImpl(int skillId)
	{
		if (skillId == 0)
			yield break;
		
		yield return StartCoroutine(AssetBundleManager.instance.downloadAssetBundleForSkill(skillId, AssetBundleManager.ImageType.Skill, typeof(Object)));
		
		m_CompletedDownLoadCount++;
	}
	
	/// <summary>
	/// True once result has been set to any value other than NONE.
	/// </summary>
	public bool isEndBattle()
	{
		return System.Object.Equals(result, BattleDefine.Result.NONE) == false;
	}
	
	/// <summary>
	/// Handles a batch of actors. First each actor whose own skill has DEAD_SELF timing runs it,
	/// then death effects play, then every DEAD-timing passive runs. The passed list is cleared at
	/// the end, so a shared list such as conditionActors is emptied. A null or empty list returns
	/// at once.
	/// </summary>
	public IEnumerator playCondition(List<BattleChara> actors)
	{
		if(actors == null)
		{
			yield break;
		}
		
		if(actors.Count <= 0)
		{
			yield break;
		}

		foreach (BattleChara l_Chara in actors)
		{
			if(l_Chara.skillNative == null)
			{
				continue;
			}
			
			if(l_Chara.skillNative.timing != BattleDefine.SKILL_TIMING_DEAD_SELF)
			{
				continue;
			}
			yield return StartCoroutine(l_Chara.runPassiveSkill());
		}
		yield return StartCoroutine(playConditionDead(actors));
		yield return StartCoroutine(runPassiveSkill(BattleDefine.SKILL_TIMING_DEAD));
		
		playerDeck.resetActiveIcon();
		enemyDeck.resetActiveIcon();
		
		actors.Clear();
	}
	
	/// <summary>
	/// Only actors that are DEAD and still active get an effect at their icon position. The footer
	/// is emptied if it shows one of them. All effects start together, the loop waits while the
	/// first is playing, and then every effect object is destroyed.
	/// </summary>
	private IEnumerator playConditionDead(List<BattleChara> actors)
	{
		List <BattleEffectDead> l_Playbacklist = new List<BattleEffectDead>();
		List <BattleChara> l_CharaList = new List<BattleChara>();
		for(int i = 0; i < actors.Count; i++)
		{
			BattleChara chara = actors[i];
			if(System.Object.Equals(chara.condition, BattleDefine.Condition.DEAD) == false)
			{
				continue;
			}
			
			if(chara.isActive == false)
			{
				continue;
			}
			Debug.Log("DEAD : " + chara.cardEntity.cardName);
			Vector3 l_IconPos = chara.getIconPositon();
			BattleEffectDead ef = effectDead.cloneAndLoad();
			ef.repositionMoveToLwf(l_IconPos.x, l_IconPos.y);
			ef.battleConttoller = this;
			
			if(footer.battleId == chara.battleId)
			{
				footer.showEmpty();
			}
			
			l_Playbacklist.Add(ef);
			l_CharaList.Add(chara);
		}
		
		if(l_Playbacklist.Count <= 0)
		{
			yield break;
		}

		for(int i = 0; i < l_Playbacklist.Count; i++)
		{
			l_Playbacklist[i].play(l_CharaList[i]);
		}
		while(l_Playbacklist[0].isPlaying)
		{
			yield return 0;
		}

		for(int i = 0; i < l_Playbacklist.Count; i++)
		{
			Destroy(l_Playbacklist[i].gameObject);
		}
		
		playerDeck.updateStackSkillIcon();
		enemyDeck.updateStackSkillIcon();
	}
	
	/// <summary>
	/// Scales a frame count and truncates toward zero. For example, 30 frames at a scale of 0.5
	/// gives 15, and 5 at 0.3 gives 1.
	/// </summary>
	public int calcTimeScaleEffect(int f)
	{
		float l_Frame = (float)f;
		l_Frame = l_Frame * timeScaleEffect;
		return (int)l_Frame;
	}

	/// <summary>
	/// Searches enemies first, then players, among living characters only. Returns null when no
	/// living character holds that position.
	/// </summary>
	public BattleChara getCardData(int index)
	{
		foreach (BattleChara chara in enemyDeck.charaList)
		{
			if (chara.isAlive && chara.battlePosId == index)
			{
				return chara;
			}
		}
		
		foreach (BattleChara chara in playerDeck.charaList)
		{
			if (chara.isAlive && chara.battlePosId == index)
			{
				return chara;
			}
		}
		
		return null;
	}
	
	/**
	 * @brief 配置場所から戦闘中で死んでいても返す
	 */
	public BattleChara getExistCardData(int index)
	{
		foreach (BattleChara chara in enemyDeck.charaList)
		{
			if (chara.battlePosId == index)
			{
				return chara;
			}
		}
		
		foreach (BattleChara chara in playerDeck.charaList)
		{
			if (chara.battlePosId == index)
			{
				return chara;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Matches on battleId with the enemy deck first. Returns null when no character matches.
	/// </summary>
	public BattleChara findFromBattleId(int battleId)
	{
		foreach (BattleChara chara in enemyDeck.charaList)
		{
			if (chara.battleId == battleId)
			{
				return chara;
			}
		}
		
		foreach (BattleChara chara in playerDeck.charaList)
		{
			if (chara.battleId == battleId)
			{
				return chara;
			}
		}
		
		return null;
	}
	
	public BattleEffectSimple cloneAndLoadMissEffect()
	{
		return cloneAndLoad(m_MissEffect);
	}
	
	public BattleEffectSimple cloneAndLoadIneffective()
	{
		return cloneAndLoad(m_Ineffective);
	}
	
	/// <summary>
	/// The "as" cast returns null if the cloned component is not a BattleEffectCharaEnter.
	/// </summary>
	public BattleEffectCharaEnter cloneAndLoadCharaEnter()
	{
		return cloneAndLoad(m_EnterEffect) as BattleEffectCharaEnter;
	}
	
	public BattleEffectPromoted cloneAndLoadCharaPromoted()
	{
		return cloneAndLoad(m_PromotedEffect) as BattleEffectPromoted;
	}
	
	public BattleEffectSimple cloneAndLoadMovedEffect()
	{
		return cloneAndLoad(m_MovedEffect);
	}
	
	/// <summary>
	/// Instantiates a copy of the prefab effect, activates it and loads it. The caller owns the
	/// copy.
	/// </summary>
	private BattleEffectSimple cloneAndLoad(BattleEffectSimple effect)
	{
		GameObject l_ClonedObj = Instantiate(effect.gameObject) as GameObject;
		BattleEffectSimple l_Cloned = l_ClonedObj.GetComponent<BattleEffectSimple>();
		l_Cloned.gameObject.SetActive(true);

		l_Cloned.load();
		
		return l_Cloned;
	}
	
	public void playMissSE()
	{
		m_SoundPlayer.playSE("se_battle_miss");
	}

	public void playInEffectiveSE()
	{
		m_SoundPlayer.playSE("se_battle_ineffective");
	}
	
	/// <summary>
	/// The state and random draw count are always written before the save is stored. START_TURN
	/// records mana, penalty, the player deck's turn limit and every existing character, players
	/// before enemies. SELECT_ACTION records the actor's position and the target index. NONE and
	/// START_GAME clear the saved cards.
	/// </summary>
	public void save(BattleDefine.SavePoint state)
	{
		BattleSaveData l_Save = BattleData.instance.saveData;
		l_Save.state = (int)state;
		switch((BattleDefine.SavePoint)state)
		{
		case BattleDefine.SavePoint.NONE:
			l_Save.cards.Clear();
			break;
			
		case BattleDefine.SavePoint.START_GAME:
			l_Save.cards.Clear();
			break;

		case BattleDefine.SavePoint.START_TURN:
			l_Save.playerMana = playerDeck.mana;
			l_Save.enemyMana = enemyDeck.mana;
			l_Save.penaltyCount = penalty.penaltyCount;
			// The cast holds because Awake adds a BattleDeckPlayer as the player deck.
			l_Save.turnLimit = ((BattleDeckPlayer)playerDeck).turnLimit;
			l_Save.cards.Clear();
			List<BattleChara> l_CharaList = playerDeck.existList;
			for (int i = 0; i < l_CharaList.Count; ++i)
			{
				BattleSaveChara l_SaveChara = new BattleSaveChara(l_CharaList[i]);
				l_Save.cards.Add(l_SaveChara);
			}

			l_CharaList = enemyDeck.existList;
			for (int i = 0; i < l_CharaList.Count; ++i)
			{
				BattleSaveChara l_SaveChara = new BattleSaveChara(l_CharaList[i]);
				l_Save.cards.Add(l_SaveChara);
			}
			break;

		case BattleDefine.SavePoint.SELECT_ACTION:
			l_Save.actorBattlePosId = playerDeck.actor.battlePosId;
			l_Save.targetIndex = playerDeck.targetIndex;
			break;
		}
		l_Save.randomCount = RandomWrapper.count;
		l_Save.save();
	}
	
	/// <summary>
	/// On restore, this starts the current BGM with a fade when it is not already playing. It does
	/// nothing at START_GAME or when there is no current BGM.
	/// </summary>
	public void playBGMFadeForRestore()
	{
		if (BattleData.instance.saveData.state == (int)BattleDefine.SavePoint.START_GAME)
		{
			return;
		}
		
		if(m_SoundPlayer.currentBGM == null)
		{
			return;
		}

		if(m_SoundPlayer.currentBGM.isPlaying == false)
		{
			m_SoundPlayer.playBGMWithFade(true, 0.5f);
		}
	}
}
