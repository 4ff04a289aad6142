/*
 * Runs the battle-map sortie confirmation screen. showScreen uses the selected world, area and
 * stage ids to look up the stage's fixed data and its limitation record. moveToBattle then checks
 * the centre deck in order: it must hold a card, it must meet the stage limits, and an event area
 * must be open now. The first check that fails shows its warning dialog and stops. If all pass, it
 * fills BattleData and starts requestBattleStart, which calls the battle-start API, handles an
 * early-maintenance reply, saves progress and the battle save point, and loads the battle scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BattleMapConfirmSally : ScreenBase
{
	//戻り値用の戦闘開始の情報
	private BattleMapController	m_BattleMapRoot;				// 親ルート

	//出撃確認の画面
	private ConfirmSallyWindow	m_ConfirmSallyWindow = null;	// 出撃確認ウィンドウ
	/// <summary>
	/// Overwritten at the start of each moveToBattle with the window's centre deck, then used as
	/// the index into the user's deck list by both deck checks.
	/// </summary>
	private int					m_SelectedDeckId;				// デッキ番号
	private int					m_SelectedWorldId;				// 選択した world_id
	private int					m_SelectedAreaId;				// 選択した area_id
	private int					m_SelectedStageId;				// 選択した stage_id
	private string				m_SelectedStageTableName;		// 選択したステージのテーブル名（stage_012/stage_021など）

	//共通の画面
	private FooterMenu			m_Footer;						// フッタ
	private HeaderUserStatusSetter m_Header;					// ヘッダ

	//制限について
	private string				m_LimitationMessage;			// 制限されていることを示す表示用メッセージ
	/// <summary>
	/// Counts only the line breaks added by adjustAndCountMessageLine; showLimitationWarning uses
	/// it to choose between the small and the full-size dialog.
	/// </summary>
	private int					m_LimitationMessageLineCount;	// メッセージの行数
	/// <summary>
	/// Cleared at the start of moveToBattle and set by the onEarlyMaintenance callback during the
	/// API request; requestBattleStart reads it after the request returns.
	/// </summary>
	private bool				m_IsEarlyMaintenance;			// メンテナンス
	/// <summary>
	/// Null until showScreen runs; moveToBattle, checkStageLimitation and requestBattleStart all
	/// dereference these, so the screen must be shown before a sortie is attempted.
	/// </summary>
	private FixedStageLimitationData.Param	m_LimitationData = null;
	private FixedBattleStageData.Param		m_StageData      = null;


	public ConfirmSallyWindow	confirmSallyWindow		{ get { return m_ConfirmSallyWindow; } }
	/// <summary>
	/// The two dialogs belong to the parent BattleMapController and are shared with other screens,
	/// so each warning rebinds the OK button before showing.
	/// </summary>
	public ConfirmDialog		commonConfirmDialog		{ get { return m_BattleMapRoot.commonConfirmDialog; } }
	public SmallConfirmDialog   smallConfirmDialog      { get { return m_BattleMapRoot.smallConfirmDialog; } }

    public int					selectedDeckId
	{
		get { return m_SelectedDeckId; }
		set { m_SelectedDeckId = value; }
	}
	public int selectedWorldId
	{
		get { return m_SelectedWorldId; }
		set { m_SelectedWorldId = value; }
	}
	public int selectedAreaId
	{
		get { return m_SelectedAreaId; }
		set { m_SelectedAreaId = value; }
	}
	public int selectedStageId
	{
		get { return m_SelectedStageId; }
		set { m_SelectedStageId = value; }
	}
	public string selectedStageTableName
	{
		get { return m_SelectedStageTableName; }
		set { m_SelectedStageTableName = value; }
	}
	public bool					isEarlyMaintenance		{ get { return m_IsEarlyMaintenance; } }
	public FixedStageLimitationData.Param	limitationData	{ get { return m_LimitationData; } }
	public FixedBattleStageData.Param		stageData		{ get { return m_StageData; } }


	protected override void Awake()
	{
		base.Awake();
		// Requires the parent object to carry a BattleMapController and a child named
		// ConfirmSallyWindow; the header and footer are found by their scene object paths.
		m_BattleMapRoot		= transform.parent.GetComponent<BattleMapController>();
		m_ConfirmSallyWindow = transform.FindChild("ConfirmSallyWindow").gameObject.AddComponent<ConfirmSallyWindow>();
		m_Footer			= GameObject.Find("CommonFooterMenuSD.psd").GetComponent<FooterMenu>();
		m_Header			= GameObject.Find("CommonHeaderMenuSD.psd/HeaderMenu/PlayerProfile").GetComponent<HeaderUserStatusSetter>();
		m_SEPlayer = CommonSEPlayer.findComponent();
	}

	public void initialize()
    {
        confirmSallyWindow.initialize();
    }

	public override void showScreen()
	{
		base.showScreen();
		m_Footer.footerMessage.loadMessage("MSG_FOOTER_SALLY_CONFIRM");
		// The selected ids must be set through the properties before this call; the limitation
		// lookup on the next line needs stageData, because the record is found by
		// stageData.limitation.
		m_StageData      = calvonor.SingletonMono<FixedData>.instance.getAllStageData().findFromStageId(m_SelectedWorldId, m_SelectedAreaId, m_SelectedStageId);
		m_LimitationData = calvonor.SingletonMono<FixedData>.instance.stageLimitationData.findFromId(stageData.limitation);
	}

    /// <summary>
    /// 回復警告
    /// </summary>
    public void showRecoveryWarning()
    {
        // EventDelegate.Set clears whatever handler another warning left on the shared OK button,
        // so pressing OK only closes this dialog and plays the confirm sound.
        EventDelegate.Set(commonConfirmDialog.buttonOk.onClick, () =>
        {
            commonConfirmDialog.HideDialog();
            m_SEPlayer.playYes();
        });
        commonConfirmDialog.ShowDialogOk();
        commonConfirmDialog.SetTextFromDefine("MSG_BATTLE_MAP_WARNIG_RECOVERY_CHARA_IN_DECK");
    }

    /// <summary>
    /// 空のデッキ警告
    /// </summary>
    public void showEmptyDeckWarning()
    {
        EventDelegate.Set(smallConfirmDialog.buttonOk.onClick, () =>
        {
            smallConfirmDialog.HideDialog();
            m_SEPlayer.playYes();
        });
        smallConfirmDialog.ShowDialogOk();
        smallConfirmDialog.SetTextFromDefine("MSG_BATTLE_MAP_DECK_EMPTY_WARNING");
    }

    public void showLimitationWarning()
	{
		//スモールダイアログ
		if (m_LimitationMessageLineCount < 2) {
		EventDelegate.Set (smallConfirmDialog.buttonOk.onClick, () => {
			smallConfirmDialog.HideDialog ();
			m_SEPlayer.playYes ();
		});
		smallConfirmDialog.ShowDialogOk ();
		smallConfirmDialog.SetTextFromDefine ("MSG_STAGE_LIMITATION_ERROR");
		// The built reasons go on a new line after the defined error text.
		smallConfirmDialog.Text += "\n" + m_LimitationMessage;
		}else{ 
			ConfirmDialog confirmDialog = calvonor.SingletonMono<Dialog>.instance.confirm;
			EventDelegate.Set (confirmDialog.buttonOk.onClick, () => {
				confirmDialog.HideDialog ();
				m_SEPlayer.playYes ();
			});
			confirmDialog.ShowDialogOk ();
		confirmDialog.SetTextFromDefine ("MSG_STAGE_LIMITATION_ERROR");
			confirmDialog.Text += "\n" + m_LimitationMessage;
		}
	}

	/// <summary>
	/// 時間ないエラー
	/// </summary>
	public void showScheduleWarning()
	{

		EventDelegate.Set(smallConfirmDialog.buttonOk.onClick, () =>
			{
				smallConfirmDialog.HideDialog();
				m_SEPlayer.playYes();
			});
		smallConfirmDialog.ShowDialogOk();
		smallConfirmDialog.SetTextFromDefine("MSG_STAGE_SCHEDULE_ERROR");
	}

	/// <summary>
	/// メンテナンス
	/// </summary>
	private void showEarlyMaintenance()
	{
		EventDelegate.Set(smallConfirmDialog.buttonOk.onClick, () =>
			{
				smallConfirmDialog.HideDialog();
				m_SEPlayer.playYes();
			});

		smallConfirmDialog.SetTextFromDefine("MSG_SERVER_MAINTENANCE_EARLY");
		smallConfirmDialog.ShowDialogOk();
	}


	/// <summary>
	/// 戦闘開始メソッド
	/// </summary>
	public void moveToBattle()
	{
		// Clearing the flag first stops an earlier attempt's maintenance reply from cancelling
		// this one.
		m_IsEarlyMaintenance = false;

		//選択したデッキIDを取得
		m_SelectedDeckId = confirmSallyWindow.playerDeck.centerDeckId;

		//デッキの中に誰もいなかったら戦闘出来ない
		if (!isExistCardInDeck())
		{
			// The checks run in this order and return at the first failure, so only one kind of
			// warning is shown per tap.
			showEmptyDeckWarning();
			return;
		}

		//足きり判定
        if (!checkStageLimitation())
        {
            showLimitationWarning();
            return;
        }

        //時間判定
        if (!checkAreaSchedule())
        {
            showScheduleWarning();
            return;
        }

        //準備をする
        BattleData battleData = calvonor.SingletonMono<BattleData>.instance;
        battleData.worldId = m_SelectedWorldId;
        battleData.areaId = m_SelectedAreaId;
        battleData.stageId = m_SelectedStageId;
        // The turn limit comes from the limitation record loaded in showScreen.
        battleData.turnLimitation = limitationData.turnLimitation;

        StartCoroutine(requestBattleStart());
	}

    private IEnumerator requestBattleStart()
    {
        BattleStartAPI.Request req = new BattleStartAPI.Request();
        req.use_deck_id = selectedDeckId;

		// The stage's cost is sent as the stamina cost; playStaminaBarAnime subtracts the same
		// value for the header animation.
		int stageCost = stageData.cost;
		//スタミナコストは
		req.cost_stamina = stageCost;


        // Waits for the request to finish. playStaminaBarAnime is passed to handle the response,
        // and onEarlyMaintenance only sets the flag that is checked below.
        yield return StartCoroutine(calvonor.SingletonMono<WebAPI>.instance.requestBattleStart(selectedWorldId, selectedAreaId, selectedStageId,
            req, playStaminaBarAnime, onEarlyMaintenance));

        //エラーダイアログが上がっているか
        if (calvonor.SingletonMono<WebAPI>.instance.pushDialogDispose)
            yield break;

        //メンテナンス処理
        if (isEarlyMaintenance)
        {
            showEarlyMaintenance();
            yield break;
        }
        // setupBattle runs before the battle save below copies turnLimitation and disabledCards
        // from BattleData.
        calvonor.SingletonMono<BattleData>.instance.setupBattle();

        //戦闘開始
        SaveManager saveData = calvonor.SingletonMono<SaveManager>.instance;

        //最後に遊んだワールドを付随させておく
        saveData.questPlayData.lastPlayWorldId = selectedWorldId;
        saveData.questPlayData.lastPlayAreaId = selectedAreaId;
        saveData.questPlayData.lastPlayStageId = selectedStageId;
        // Storing the last played world, area and stage before the scene load keeps them even if
        // the battle is not finished.
        saveData.save();

        BattleSaveData battleSave = calvonor.SingletonMono<BattleData>.instance.saveData;
        battleSave.turnLimit = calvonor.SingletonMono<BattleData>.instance.turnLimitation;
        // Marks the battle save at the SELECT_GAME save point.
        battleSave.state = (int)BattleDefine.SavePoint.SELECT_GAME;
        battleSave.disabledCards = calvonor.SingletonMono<BattleData>.instance.disabledCards;
        battleSave.save();

        //シーン読み込み(ロード画面を挟む)
        calvonor.SingletonMono<ApplicationWrapper>.instance.loadLevelWithFadeOut(GlobalDefine.Scene.BATTLE_FIELD, (int)GlobalDefine.CameraDepth.UI_1_AFTER, false);
    }

    /// <summary>
    /// 一枚もカードがセットされていなかったらポップアップを出す
    /// </summary>
    private bool isExistCardInDeck()
    {
        // Returns true at the first slot whose id is non-empty and resolves to a card the user
        // owns. Empty slots and ids missing from the card holder are skipped, so a deck of only
        // empty or unknown slots returns false.
        DeckData deckData = calvonor.SingletonMono<ServerData>.instance.userDeckData.deckList[m_SelectedDeckId];
        CardHolder cardHolder = calvonor.SingletonMono<ServerData>.instance.userCardData;

        CardData cardData;
        foreach (string id in deckData.uniqueId)
        {
            if (string.IsNullOrEmpty(id))
                continue;

            cardData = cardHolder.find(id);
            if (cardData == null)
                continue;

            return true;
        }
        return false;
    }

	bool checkAreaSchedule()
	{
		// Only EVENT areas are checked. Other stage types pass, and so does an event area with no
		// schedule record. Schedule types other than EVENT, WEEKLY and DAILY also fall through to
		// true.
		FixedBattleAreaData.Param fixedAreaData = calvonor.SingletonMono<FixedData>.instance.worldData.findFromWorldId(m_SelectedWorldId).areaTableEntity.findFromAreaId(m_SelectedAreaId);

		GlobalDefine.StageType stageType = (GlobalDefine.StageType)fixedAreaData.stageType;
		if (stageType != GlobalDefine.StageType.EVENT)
		{ return true; }
		//エリアタイプ二時べんとなっている

		AreaScheduleData scheduleData = calvonor.SingletonMono<ServerData>.instance.areaScheduleData.findAreaScheduleDataFromAreaId(fixedAreaData.areaId);

		if (scheduleData == null)
		{ return true;}
		//データが丸ごとないので問題なし、入場可能

		switch ((GlobalDefine.ScheduleType)scheduleData.scheduleType)
		{
			case GlobalDefine.ScheduleType.EVENT:
				// Both bounds are inclusive: a start equal to now passes, and so does an end equal
				// to now. For example, with a start of 10:00 and now 09:59, CompareTo returns a
				// positive value and entry is refused.
				int result = scheduleData.startAt.CompareTo(calvonor.SingletonMono<TimeManager>.instance.now);

				if (result > 0)
				{
					//より大きかったら未来なので失敗
					return false;
				}

				result = scheduleData.endAt.CompareTo(calvonor.SingletonMono<TimeManager>.instance.now);

				if (result < 0)
				{
					//より小ちゃかったらもう過去なので失敗
					return false;
				}
				break;
			case GlobalDefine.ScheduleType.WEEKLY:
				// DayOfWeek converts to 0 for Sunday through 6 for Saturday, so weekDay must use
				// that numbering. The time window is checked only on the matching day.
				if(scheduleData.weekDay!=(int)calvonor.SingletonMono<TimeManager>.instance.now.DayOfWeek){
					return false;
				}
				result = scheduleData.startTime.CompareTo(calvonor.SingletonMono<TimeManager>.instance.now);

				if (result > 0)
				{
					//より大きかったら未来なので失敗
					return false;
				}

				result = scheduleData.endTime.CompareTo(calvonor.SingletonMono<TimeManager>.instance.now);

				if (result < 0)
				{
					//より小ちゃかったらもう過去なので失敗
					return false;
				}
				break;


				case GlobalDefine.ScheduleType.DAILY:
				// Same window test as WEEKLY without the day check.
				result = scheduleData.startTime.CompareTo(calvonor.SingletonMono<TimeManager>.instance.now);

				if (result > 0)
				{
					//より大きかったら未来なので失敗
					return false;
				}

				result = scheduleData.endTime.CompareTo(calvonor.SingletonMono<TimeManager>.instance.now);

				if (result < 0)
				{
					//より小ちゃかったらもう過去なので失敗
					return false;
				}
				break;
		}

		return true;
	}



	bool checkStageLimitation()
	{
		// A limitation id of 0 means the stage has no restriction record, so every deck passes.
		if (limitationData.id == 0)
		{
			return true;
		}

		//デッキ情報を表示するのでサーバデータを呼び出してそこから構成されたデッキデータを呼び出す

		DeckData deckData = calvonor.SingletonMono<ServerData>.instance.userDeckData.deckList[m_SelectedDeckId];
		CardHolder cardHolder = calvonor.SingletonMono<ServerData>.instance.userCardData;

		CardData cardData;

		List<int> usedCardId = new List<int>();
		List<int> usedRareList = new List<int>();
		List<int> usedTypeList = new List<int>();

		int totalCost = 0;
		int usedCount = 0;
		int biggestlv = 0;
		int biggestCost = 0;


		// The party cost is taken from the deck's stored totalCost, not summed from the cards in
		// the loop.
		totalCost = deckData.totalCost;

		// Only slots that resolve to an owned card count. For example, cards with levels 10, 25,
		// 18 and costs 5, 9, 7 give biggestlv 25, biggestCost 9 and usedCount 3.
		for(int i=0;i<deckData.uniqueId.Length;i++){
			if (string.IsNullOrEmpty(deckData.uniqueId[i]))
				continue;

			cardData = cardHolder.find(deckData.uniqueId[i]);
			if(cardData == null)
				continue;
			        FixedCardData.Param fixedCardData = cardData.param;

			usedCardId.Add(cardData.cardId);
			usedTypeList.Add(cardData.param.type);
			usedRareList.Add(cardData.param.rare);

			               if(biggestlv < cardData.lv){
				biggestlv = cardData.lv;
			}

			//最大コストを調べる作業
			if (biggestCost < fixedCardData.cost){
				biggestCost = fixedCardData.cost;
			}
			
			usedCount++;
		}

		//制限にひっかから無いかどうかを調べにいく

		bool isPossibleToSally = true;
		// Every check below runs even after one fails, so the message can list several reasons at
		// once.
		m_LimitationMessage = string.Empty;
		m_LimitationMessageLineCount = 0;

		//プレイヤーのレベルを取得しておく
		int youLv = calvonor.SingletonMono<ServerData>.instance.userData.lv;
		// The player-level and character-level texts are assigned rather than appended. When both
		// fail, the second replaces the first, and neither adds to the line count.
		if (!checkPlayerLevelLimitation(limitationData, youLv))
		{
			string playerLvMessage = calvonor.SingletonMono<FixedData>.instance.textData.findFromDefineName("MSG_LIMITATION_PLAYER_LV").message;
			// [%1] in the defined text is replaced by the limit value, and the same pattern is
			// used for the other numeric limits.
			playerLvMessage = playerLvMessage.Replace("[%1]", limitationData.playerLvLimitation.ToString());

			m_LimitationMessage = playerLvMessage;

			isPossibleToSally = false;
		}

		if (!checkLevelLimitation(limitationData, biggestlv))
		{
			string lvLimitationMessage = calvonor.SingletonMono<FixedData>.instance.textData.findFromDefineName("MSG_LIMITATION_LV").message;
			lvLimitationMessage = lvLimitationMessage.Replace("[%1]", limitationData.levelLimitation.ToString());

			m_LimitationMessage = lvLimitationMessage;
			isPossibleToSally = false;
		}

		if (!checkTypeLimitation(limitationData, usedTypeList))
		{
			// The type and rarity checks use the description text stored on the limitation record
			// instead of a defined message.
			string typeTypeString = limitationData.typeLimitationDescription;
			adjustAndCountMessageLine(typeTypeString);
	        isPossibleToSally = false;

		}

		if (!checkRarityLimitation(limitationData, usedRareList))
		{
			string rareString = limitationData.rarityLimitationDescription;
			adjustAndCountMessageLine(rareString);
	        isPossibleToSally = false;

		}

		if (!checkTotalCostLimitation(limitationData, totalCost))
		{
			string partycostCost = calvonor.SingletonMono<FixedData>.instance.textData.findFromDefineName("MSG_LIMITATION_PARTY_COST").message;
			partycostCost = partycostCost.Replace("[%1]", limitationData.totalCostLimitation.ToString());

			adjustAndCountMessageLine(partycostCost);

			isPossibleToSally = false;

		}
		if (!checkCharaCostLimitation(limitationData, biggestCost))
		{
			string charaCostCost = calvonor.SingletonMono<FixedData>.instance.textData.findFromDefineName("MSG_LIMITATION_CHARA_COST").message;
			charaCostCost = charaCostCost.Replace("[%1]", limitationData.charaCostLimitation.ToString());

			adjustAndCountMessageLine(charaCostCost);

				isPossibleToSally = false;
		}
		if (!checkNumberLimitation(limitationData, usedCount))
		{
			string numberLimitaion = calvonor.SingletonMono<FixedData>.instance.textData.findFromDefineName("MSG_LIMITATION_MEMBER_NUM").message;
			numberLimitaion = numberLimitaion.Replace("[%1]", limitationData.numberLimitation.ToString());

			adjustAndCountMessageLine(numberLimitaion);

				isPossibleToSally = false;
		}

		if (!checkMemberLimitation(limitationData, usedCardId))
		{
			string memberLimitation = calvonor.SingletonMono<FixedData>.instance.textData.findFromDefineName("MSG_LIMITATION_CHARACTER").message;

			// The required member is named using the card name from the fixed card data for the
			// card id in memberLimitation.
			string cardName = calvonor.SingletonMono<FixedData>.instance.cardData.findFromCardId(limitationData.memberLimitation).cardName;
			memberLimitation = memberLimitation.Replace("[%1]", cardName);

			adjustAndCountMessageLine(memberLimitation);
			isPossibleToSally = false;

		}
		return isPossibleToSally;
	}

	/// <summary>
	/// 文字数で行数判定
	/// </summary>
	/// <param name="message"></param>
	void adjustAndCountMessageLine(string message)
	{
		//はみ出してたら改行しておく

		int fontSize = smallConfirmDialog.labelText.fontSize;
		int width = smallConfirmDialog.labelText.width;
		int textDistance = (m_LimitationMessage.Length + message.Length + 1) * fontSize;


		if (textDistance > width)
		{
			m_LimitationMessage += "\n" + message;
			m_LimitationMessageLineCount++;
		}else{
			m_LimitationMessage += message;
		}
	}

	/// <summary>
	/// A limit of 0 means no limit. Only a level strictly above the limit fails, so with a limit of
	/// 30, level 30 passes and 31 fails.
	/// </summary>
	bool checkPlayerLevelLimitation(FixedStageLimitationData.Param limitationData, int playerLv)
	{
		if (limitationData.playerLvLimitation == 0)
		{ return true;}

		if (playerLv > limitationData.playerLvLimitation)
		{
			Debug.Log("Player Level OVER:");
			return false;
		}
		return true;
	}

	/// <summary>
	/// Applies the same rule to the highest card level in the deck.
	/// </summary>
	bool checkLevelLimitation(FixedStageLimitationData.Param limitationData, int highestLv ){
		if (limitationData.levelLimitation == 0)
		{ return true;}

		if (highestLv > limitationData.levelLimitation)
		{
			Debug.Log("Chara Level OVER:");
			return false;
		}
		return true;
	}

	bool checkTypeLimitation(FixedStageLimitationData.Param limitationData, List<int> usedType){
		if (limitationData.typeLimitation == 0)
		{ return true;}

		// When all six colour flags are on, the rule becomes different: the deck must contain
		// exactly four distinct types, and the per-colour checks below are skipped.
		if (limitationData.yellow && limitationData.blue && limitationData.green && limitationData.red && limitationData.white && limitationData.black)
		{
			// Distinct().ToList() makes a new list, so only this local reference changes and the
			// caller's list is left as it was.
			usedType = usedType.Distinct().ToList();

			if (usedType.Count == 4)
			{
				return true;
			}else{
				Debug.Log("Type NG: TYPE LACK");
				return false;
			}
			 
			 
		}

		// Type values 1 to 6 map to yellow, blue, green, red, white and black. A colour whose flag
		// is off fails the check if any card of that type is in the deck.
		if (!limitationData.yellow && usedType.Contains(1))
		{
			Debug.Log("Type NG: Yellow Contain");
			return false;
		}


		if (!limitationData.blue && usedType.Contains(2))
		{
			Debug.Log("Type NG: Blue Contain");
			return false;
		}

		if (!limitationData.green && usedType.Contains(3))
		{
			Debug.Log("Type NG: GREEN Contain");
			return false;
		}

		if (!limitationData.red && usedType.Contains(4))
		{
			Debug.Log("Type NG: RED Contain");
			return false;
		}

		if (!limitationData.white && usedType.Contains(5))
		{
			Debug.Log("Type NG: WHITE Contain");
			return false;
		}

		if (!limitationData.black && usedType.Contains(6))
		{
			Debug.Log("Type NG: BLACK Contain");
			return false;
		}

		return true;
	}

	bool checkRarityLimitation(FixedStageLimitationData.Param limitationData, List<int> usedRarity)
	{
		 if (limitationData.rarityLimitation == 0)
		 {
			return true;
		 }

		 //フラグがオフで存在した場合はNG
		 if (!limitationData.normal && usedRarity.Contains(1))
		{
			Debug.Log("RARITY NG: N Contain");
			return false;
		}
		if (!limitationData.normalPlus && usedRarity.Contains(2))
		{
			Debug.Log("RARITY NG: N+ Contain");
			 return false;

		}
		if (!limitationData.rare && usedRarity.Contains(3))
		{
			Debug.Log("RARITY NG: R Contain");
			return false;
		}
		if (!limitationData.rarePlus && usedRarity.Contains(4))
		{
			Debug.Log("RARITY NG: R+ Contain");
			return false;
		}
		if (!limitationData.sRare && usedRarity.Contains(5))
		{
			Debug.Log("RARITY NG: SR Contain");
			return false;
		}
		if (!limitationData.sRarePlus && usedRarity.Contains(6))
		{
			Debug.Log("RARITY NG: SR Contain");
			return false;
		}
		if (!limitationData.ssRare && usedRarity.Contains(7))
		{
			Debug.Log("RARITY NG: SSR Contain");
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Compares the single most expensive card with the limit; a cost equal to the limit passes.
	/// </summary>
	bool checkCharaCostLimitation(FixedStageLimitationData.Param limitationData,int highestCost){
		if (limitationData.charaCostLimitation == 0)
		{ return true;}

		if (highestCost > limitationData.charaCostLimitation)
		{
			Debug.Log("CHARA COST OVER");
			return false;
		}
		return true;
	}

	/// <summary>
	/// Compares the deck's stored total cost with the limit; 0 disables the check.
	/// </summary>
	bool checkTotalCostLimitation(FixedStageLimitationData.Param limitationData, int totalDeckCost){
		if (limitationData.totalCostLimitation == 0)
		{ return true;}

		if (totalDeckCost > limitationData.totalCostLimitation)
		{
			Debug.Log("PARTY COST OVER");
			return false;
		}
		return true;
	}

	/// <summary>
	/// Compares the number of resolved cards in the deck with the limit; a count equal to the limit
	/// passes.
	/// </summary>
	bool checkNumberLimitation(FixedStageLimitationData.Param limitationData, int totalPartyNumber){
		if (limitationData.numberLimitation == 0)
		{ return true;}

		if (totalPartyNumber > limitationData.numberLimitation)
		{
			Debug.Log("PARTY NUM OVER");
			return false;
		}
		return true;
	}

	bool checkMemberLimitation(FixedStageLimitationData.Param limitationData, List<int> usedCardId)
	{
		// memberLimitation holds a card id that must appear in the deck, and 0 means no member is
		// required.
		if (limitationData.memberLimitation == 0)
		{ return true;}

		if (usedCardId.Contains(limitationData.memberLimitation))
		{
			return true;
		}
		Debug.Log("MEMBER NG: Not Found "+ limitationData.memberLimitation);

		return false;
	}

    /// <summary>
    /// 戦闘開始時にスタミナバーを減らすようにHeaderにリクエストする
    /// </summary>
    /// <param name="response"></param>
    private void playStaminaBarAnime(BattleStartAPI.Response response)
    {
        // Takes the current stamina from the user data and subtracts the stage cost. The header
        // then animates from the old value to the reduced one.
        int oldStamina = calvonor.SingletonMono<ServerData>.instance.userData.calcCurrentStamina();
        int currentStamina = oldStamina;

        int stageCost = stageData.cost;

        currentStamina -= stageCost;
        StartCoroutine(m_Header.playStaminaBarAnime(oldStamina, currentStamina));
    }

    private void onEarlyMaintenance()
    {
        // Sets only the flag; requestBattleStart shows the maintenance dialog after the API
        // coroutine returns.
        m_IsEarlyMaintenance = true;
    }
}
