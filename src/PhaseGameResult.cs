/*
 * Ends a battle: plays the win, draw or lose cut-in and voice, gathers achievement rewards, waits
 * for a tap, then loads the result scene while sending the outcome to the server. run fills
 * achievemRewardList from the stage and area achievements. After Fire1 is released, the scene load
 * is handed sendBattleResultData, which builds the request from BattleData's rewards plus that
 * list. Unless the web layer is disposing a dialog, it then posts a ranking score and resets the
 * save data. unlockStages works out what a win opens from the fixed world, area and stage tables
 * and the user's clear data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Kayac.Lobi.SDK;

public class PhaseGameResult : BattlePhase
{
	//==========================================================================
	// protected methods.
	//==========================================================================

	protected override IEnumerator run()
	{
		yield return 0;
		//リザルト演出

		AudioPlayer audioPlayer = AudioPlayer.findComponent();
		audioPlayer.stopCurrentBGMWithFade( 0.5f );
		// A win or loss waits 0.1 s after its cut-in starts before the voice plays; a draw plays
		// its voice at once.
		if(battleController.result == BattleDefine.Result.WIN) {
			battleController.cutinWinLose.playWin();
			yield return new WaitForSeconds( 0.1f );
			StartCoroutine( audioPlayer.playSound( "shouri2", AudioPlayer.SoundType.VOICE, "kachimashita3", AudioPlayer.SoundType.VOICE, false ) );
		}
		else if(battleController.result == BattleDefine.Result.DRAW) {
			battleController.cutinWinLose.playDraw();
			audioPlayer.playVoice("hikiwake9");
		}
		else {
			battleController.cutinWinLose.playLose();
			yield return new WaitForSeconds( 0.1f );
			audioPlayer.playVoice("haa6");
		}

		BattleData battleData = calvonor.SingletonMono<BattleData>.instance;
		battleData.battleResult = battleController.result;
		// The list must exist before any present call below, since each reward found is appended
		// to it; requestBattleResult reads it later.
		achievemRewardList = new List<AchievementReward>();

		// Only the first newly cleared achievement, in the order kill-all, kill-king, capture,
		// stalemate, earns a reward here; the first three all use the stage's achievement reward
		// id.
		if(battleController.result == BattleDefine.Result.WIN) {
			if(battleData.achievementKillAll == BattleDefine.AchievementState.NEW_CLEAR) {
				presentAchievementReward(battleData.worldId, battleData.areaId, battleData.stageId);
			}
			else if(battleData.achievementKillKing == BattleDefine.AchievementState.NEW_CLEAR) {
				presentAchievementReward(battleData.worldId, battleData.areaId, battleData.stageId);
			}
			else if(battleData.achievementCapture == BattleDefine.AchievementState.NEW_CLEAR) {
				presentAchievementReward(battleData.worldId, battleData.areaId, battleData.stageId);
			}
			else if(battleData.achievementStalemate == BattleDefine.AchievementState.NEW_CLEAR) {
				presentAchievementStalemate();
			}
		}

		// Separately from the chain above, holding all three stage achievements adds the stage's
		// all-achievement reward. If every other stage of the area also holds them, the
		// area-completion reward is added too.
		if(checkAchievedAll()) {
			battleData.achieveAll();
			presentAchievementAllReward(battleData.worldId, battleData.areaId, battleData.stageId);
		}

		if(checkCompletedAllAchievementInArea() == true) {
			battleData.completedAllAchievementInArea();
			presentAchievementAllCompletedReward(battleData.worldId, battleData.areaId, battleData.stageId);
		}

		// A UnityException from setupResult is only logged, so the wait for input still follows.
		try {
			calvonor.SingletonMono<BattleData>.instance.setupResult();
		} catch(UnityException e) {
			Debug.LogError(e + ": " + e.Message);
		}

		// Polls once per frame until the Fire1 button is released.
		while(true) {
			if(Input.GetButtonUp("Fire1")) {
				break;
			}
			yield return 0;
		}

		// The request coroutine is passed as a delegate, so it is only created when the loader
		// invokes it, after the tap.
		calvonor.SingletonMono<ApplicationWrapper>.instance.loadLevelWithFadeOut(GlobalDefine.Scene.BATTLE_RESULT, 31, delegate() {
			return sendBattleResultData();
		});
	}

	//==========================================================================
	// private methods.
	//==========================================================================

	private IEnumerator sendBattleResultData()
	{
		yield return StartCoroutine(requestBattleResult());
		
		// When the web layer reports pushDialogDispose after the request, both the ranking post
		// and the save-data reset are skipped.
		if(calvonor.SingletonMono<WebAPI>.instance.pushDialogDispose) {
			yield break;
		}

		FixedRankingData.Param rankingData = calvonor.SingletonMono<FixedData>.instance.rankingData.findFromRankingId(1000);
		// Pads the id to four digits, so 1000 stays "1000" and 7 would become "0007".
		string rankingId = string.Format("{0:0000}", rankingData.rankingId);
		yield return StartCoroutine(calvonor.SingletonMono<Lobi>.instance.getRankingThisWeek(rankingId, sendRankingScore, false));

		// セーブデータをクリアする
		calvonor.SingletonMono<BattleData>.instance.saveData.reset();

	}

	//==========================================================================
	private IEnumerator requestBattleResult()
	{
		BattleData battleData = calvonor.SingletonMono<BattleData>.instance;
		BattleResultAPI.Request req = new BattleResultAPI.Request();

		// Maps the outcome to the server's code: win 1, draw 0, and lose and escape both -1.
		switch(battleData.battleResult) {
			case BattleDefine.Result.WIN: req.battle_result = 1; break;
			case BattleDefine.Result.LOSE:
			case BattleDefine.Result.ESCAPE: req.battle_result = -1; break;
			case BattleDefine.Result.DRAW: req.battle_result = 0; break;
		}

		List<BattleResultAPI.CardExp> exps = new List<BattleResultAPI.CardExp>();
		// Growth entries with no card are skipped, so exps can hold fewer entries than cardGrow.
		for(int i=0; i<battleData.reward.grow.cardGrow.Count; i++) {
			ResultReward.CardGrowExp cardGrow = battleData.reward.grow.cardGrow[i];
			if(cardGrow == null || cardGrow.cardData == null) {
				continue;
			}
			BattleResultAPI.CardExp exp = new BattleResultAPI.CardExp(cardGrow.cardData.uniqueId, cardGrow.getExp);
			exps.Add(exp);
		}
		req.card_exps = exps.ToArray();

		req.user_exp = battleData.reward.grow.userGrow.getExp;

		List<HttpItemData> items = new List<HttpItemData>();
		// Manure and water are added unconditionally, ahead of drop items, whatever their counts.
		items.Add(new HttpItemData(3, 600, battleData.reward.reward.manure));
		items.Add(new HttpItemData(3, 500, battleData.reward.reward.water));
		List<ResultReward.DropItem> dropItem = battleData.reward.reward.dropItemList;
		if(dropItem != null) {
			for(int i=0; i<dropItem.Count; i++) {
				HttpItemData item = new HttpItemData(3, dropItem[i].itemId, dropItem[i].val);
				items.Add(item);
			}
		}

		// ドロップ報酬(シード)
		if(battleData.reward.reward.dropSeedList.Count > 0) {
			List<ResultReward.DropSeed> dropSeed = battleData.reward.reward.dropSeedList;
			items.Add(new HttpItemData(4, dropSeed[0].seedId, 1));
		}

		req.use_deck_id = calvonor.SingletonMono<ServerData>.instance.userData.lastUseDeckID;
		req.stamina_cap = calvonor.SingletonMono<ServerData>.instance.userData.staminaCap;

		req.is_achieved_capture = false;
		req.is_achieved_kill_all = false;
		req.is_achieved_kill_king = false;
		// Each flag is set only for an achievement newly cleared in this battle.
		if (battleData.achievementCapture == BattleDefine.AchievementState.NEW_CLEAR) {req.is_achieved_capture = true;}
		if (battleData.achievementKillAll == BattleDefine.AchievementState.NEW_CLEAR) {req.is_achieved_kill_all = true;}
		if (battleData.achievementKillKing == BattleDefine.AchievementState.NEW_CLEAR) {req.is_achieved_kill_king = true;}
		if (battleData.achievementStalemate == BattleDefine.AchievementState.NEW_CLEAR) {req.is_achieved_stalemate = true;}

		req.is_level_upped = (battleData.reward.grow.userGrow.beforeLv < battleData.reward.grow.userGrow.afterLv);

		// 実績報酬
		foreach(AchievementReward reward in achievemRewardList) {
			bool isUpdated = false;	// アイテムが重複するかどうか
			foreach(HttpItemData item in items) {
				if(reward.categoryId != item.category_id) { continue; }
				if(reward.itemId != item.item_entity_id) { continue; }
				// 重複アイテムの場合は加算する
				item.count += reward.count;
				isUpdated = true;	// 作成不要
				break;
			}
			if(isUpdated == true) {
				continue;
			}
			items.Add(new HttpItemData(reward.categoryId, reward.itemId, reward.count));
		}

		req.items = items.ToArray();
		foreach(HttpItemData item in items) { Debug.Log("GetItem > categoryId : " + item.category_id + "seedId :" + item.item_entity_id + "  count :" + item.count); }

		// Stages are unlocked only on a win; unlockStages can return null, which the log loop
		// below checks for.
		if(battleData.battleResult == BattleDefine.Result.WIN) {
			req.unlock_stages = unlockStages(battleData.worldId, battleData.areaId, battleData.stageId);
		}

		if(req.unlock_stages != null) {
			foreach(BattleResultAPI.UnlockStage stages in req.unlock_stages) {
				Debug.Log("UnlockStage > World:" + stages.world_id + "  Area:"+ stages.area_id + "  Stage:" + stages.stage_id);
			}
		}

		yield return StartCoroutine(calvonor.SingletonMono<WebAPI>.instance.requestBattleResult(battleData.worldId, battleData.areaId, battleData.stageId, req, null));
	}

	/// <summary>
	/// Does nothing when the user is not signed in. The stage cost is the battle score: with a cost
	/// of 10, a win scores 30, a draw 10, and a loss or escape 0. That score is added to the user's
	/// existing weekly score, and the sum is sent as the new total.
	/// </summary>
	private IEnumerator sendRankingScore(Kayac.Lobi.Data.RankingResponceData rankingData) {
		if(LobiCoreBridge.IsSignedIn() == false
			){
		yield break;
		}

		BattleData battleData = calvonor.SingletonMono<BattleData>.instance;
		FixedBattleWorldData worldData = calvonor.SingletonMono<FixedData>.instance.worldData;
		FixedBattleAreaData.Sheet areaSheet = worldData.findFromWorldId(battleData.worldId).areaTableEntity;
		FixedBattleAreaData.Param areaParam = areaSheet.findFromAreaId(battleData.areaId);
		FixedBattleStageData.Sheet stageSheet = areaParam.stageTableEntity;
		FixedBattleStageData.Param stageParam = stageSheet.findFromStageId(battleData.stageId);
		int score = stageParam.cost;
		switch(battleData.battleResult) {
		case BattleDefine.Result.ESCAPE:
		case BattleDefine.Result.LOSE: score *= 0; break;
		case BattleDefine.Result.DRAW: break;
		case BattleDefine.Result.WIN: score *= 3; break;
		}

		Kayac.Lobi.Data.OrderDara selfOrder = rankingData.result.self_order;
		long totalScore = score;
		// A missing or empty own score counts as zero, so a first entry sends just this battle's
		// score.
		if(string.IsNullOrEmpty(selfOrder.score) == false)
		{
		// 自己のスコアデータ取得
		totalScore += long.Parse( selfOrder.score );
		}
		yield return StartCoroutine(calvonor.SingletonMono<Lobi>.instance.sendScore(rankingData.result.ranking.id,totalScore,null));
		}

	/// <summary>
	/// Returns the stages a win opens. A normal area opens its next stage. After a normal area's
	/// last stage, it opens the areas released by this clear; then, if isLastNormalArea holds for
	/// the next area number, it opens area 1, stage 1 of the next world. Special and event areas
	/// only open their next stage. Targets that already have clear data are left out, so the array
	/// can be empty.
	/// </summary>
	private BattleResultAPI.UnlockStage[] unlockStages(int i_WorldId, int i_AreaId, int i_StageId)
	{
		FixedBattleWorldData worldData = calvonor.SingletonMono<FixedData>.instance.worldData;
		FixedBattleAreaData.Sheet areaSheet = worldData.findFromWorldId(i_WorldId).areaTableEntity;
		FixedBattleAreaData.Param areaParam = areaSheet.findFromAreaId(i_AreaId);

		FixedBattleStageData.Sheet stageSheet = areaParam.stageTableEntity;

		List<BattleResultAPI.UnlockStage> unlockStages = new List<BattleResultAPI.UnlockStage>();

		ClearHolder clearData = calvonor.SingletonMono<ServerData>.instance.userClearData;

		int stageId = i_StageId + 1;
		int worldId = i_WorldId + 1;

		switch((GlobalDefine.StageType)areaParam.stageType) {
		case GlobalDefine.StageType.NORMAL:
			// Example: clearing stage 3 checks stage 4; if isLastStage reports false for 4, stage
			// 4 is unlocked unless the user has a clear record for it, and nothing else is
			// returned.
			if(stageSheet.isLastStage(stageId) == false) {
				if(clearData.findStageData(i_WorldId, i_AreaId, stageId) == null) {
					unlockStages.Add(new BattleResultAPI.UnlockStage(i_WorldId, i_AreaId, stageId));
				}
				return unlockStages.ToArray();
			}

			List<FixedBattleAreaData.Param> areaList = areaSheet.findReleasedAreaFromClearKey(i_WorldId, i_AreaId, i_StageId);
			foreach(FixedBattleAreaData.Param data in areaList) {
				if(clearData.findAreaData(i_WorldId, data.areaId) != null) {
					continue;
				}
				switch((GlobalDefine.StageType)data.stageType) {
				case GlobalDefine.StageType.NORMAL:
				case GlobalDefine.StageType.SPECIAL:
					unlockStages.Add(new BattleResultAPI.UnlockStage(i_WorldId, data.areaId, 1));	// NORMALのときはAreaに属する最初のStageは必ず1なので1にしている
					// Each newly opened normal or special area is queued in save data for its
					// new-area effect; event areas are neither unlocked nor queued.
					addNewAreaEffect(data.areaId);
					break;
				case GlobalDefine.StageType.EVENT:
					break;
				}
			}

			if(areaSheet.isLastNormalArea(i_AreaId + 1) == false) {
				return unlockStages.ToArray();
			}
			// worldId already holds the next world's number, so the new world opens at area 1,
			// stage 1.
			if(worldData.isLastWorld(worldId) == false) {
				unlockStages.Add(new BattleResultAPI.UnlockStage(worldId, 1, 1));
				return unlockStages.ToArray();
			}
			// Only this path and an unlisted stage type reach the null return below.
			break;
		case GlobalDefine.StageType.SPECIAL:
			stageId = i_StageId + 1;
			if(clearData.findStageData(i_WorldId, i_AreaId, stageId) == null) {
				unlockStages.Add(new BattleResultAPI.UnlockStage(i_WorldId, i_AreaId, stageId));
				return unlockStages.ToArray();
			}
			return unlockStages.ToArray();
		case GlobalDefine.StageType.EVENT:
			stageId = i_StageId + 1;
			if(clearData.findStageData(i_WorldId, i_AreaId, stageId) == null) {
				unlockStages.Add(new BattleResultAPI.UnlockStage(i_WorldId, i_AreaId, stageId));
				return unlockStages.ToArray();
			}
			return unlockStages.ToArray();
		}

		Debug.Log("Next Stage Data is Nothing");
		return null;
	}

	private void addNewAreaEffect(int i_AreaId)
	{
		// Adds the area to the saved new-area list and saves at once, before the battle-result
		// request is sent.
		QuestPlayData questPlayData = calvonor.SingletonMono<SaveManager>.instance.questPlayData;
		questPlayData.newAreaIdList.Add(i_AreaId);
		questPlayData.isDoneEffect = false;
		calvonor.SingletonMono<SaveManager>.instance.save();
	}

	private void addAchieveReward(int categoryId, int itemId, int count)
	{
		AchievementReward data = new AchievementReward();
		data.categoryId = categoryId;
		data.itemId = itemId;
		data.count = count;
		achievemRewardList.Add(data);
	}

	private void presentAchievementReward(int i_WorldId, int i_AreaId, int i_StageId)
	{
		FixedBattleStageData.Param stageParam = calvonor.SingletonMono<FixedData>.instance.worldData.findFromWorldId(i_WorldId).areaTableEntity.findFromAreaId(i_AreaId).stageTableEntity.findFromStageId(i_StageId);
		presentReward(stageParam.achievement);
	}

	private void presentAchievementAllReward(int i_WorldId, int i_AreaId, int i_StageId)
	{
		FixedBattleStageData.Param stageParam = calvonor.SingletonMono<FixedData>.instance.worldData.findFromWorldId(i_WorldId).areaTableEntity.findFromAreaId(i_AreaId).stageTableEntity.findFromStageId(i_StageId);
		presentReward(stageParam.achievementAll);
	}

	private void presentAchievementAllCompletedReward(int i_WorldId, int i_AreaId, int i_StageId)
	{
		presentReward(BattleDefine.AREA_COMPLETED_REWARD_ID);
	}

	private void presentAchievementStalemate()
	{
		presentReward(BattleDefine.STAGE_STALEMATE_WIN_REWARD_ID);
	}

	/// <summary>
	/// A reward id of 0 means no reward. A slot of the reward row is skipped when its category,
	/// item or count is zero. Gem, seed and item slots become achievement rewards, while card slots
	/// add nothing here.
	/// </summary>
	private void presentReward(int i_RewardId)
	{
		Debug.LogWarning("TODO: remake or remove method");

		if(i_RewardId == 0) {
			return;
		}
			
		FixedMissionRewardData.Param rewardParam = calvonor.SingletonMono<FixedData>.instance.missionRewardData.findFromRewardId(i_RewardId);
		for(int i=0; i<rewardParam.categoryId.Length; i++) {
			if(rewardParam.categoryId[i] == 0) { continue; }
			if(rewardParam.itemId[i] == 0) { continue; }
			if(rewardParam.itemNum[i] == 0) { continue; }

			switch((GlobalDefine.CategoryType)rewardParam.categoryId[i]) {
			case GlobalDefine.CategoryType.CARD:
				break;
			case GlobalDefine.CategoryType.GEM:
			case GlobalDefine.CategoryType.SEED:
			case GlobalDefine.CategoryType.ITEM:
				addAchieveReward(rewardParam.categoryId[i], rewardParam.itemId[i], rewardParam.itemNum[i]);
				break;
			}
		}
	}

	/// <summary>
	/// One reward line gathered from achievements, later merged into the request's item list by
	/// category and item id.
	/// </summary>
	public class AchievementReward
	{
		public int categoryId;
		public int itemId;
		public int count;
	}


	/// <summary>
	/// True only when the all-achievement state is not PRE_CLEARED and the kill-all, kill-king and
	/// capture states are all non-zero.
	/// </summary>
	private bool checkAchievedAll()
	{
		BattleData battleData = calvonor.SingletonMono<BattleData>.instance;
		if(battleData.achievementAll == BattleDefine.AchievementState.PRE_CLEARED) {
			return false;
		}

		if(battleData.achievementKillAll == 0) {
			return false;
		}

		if(battleData.achievementKillKing == 0) {
			return false;
		}

		if(battleData.achievementCapture == 0) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Requires checkAchievedAll to pass, then requires every other stage listed for the area to
	/// have a clear record with all three achievements. The current stage is skipped, since its
	/// states were already checked.
	/// </summary>
	private bool checkCompletedAllAchievementInArea()
	{
		BattleData battleData = calvonor.SingletonMono<BattleData>.instance;
		if(checkAchievedAll() == false) {
			return false;
		}

		FixedBattleStageData.Sheet stageSheet = calvonor.SingletonMono<FixedData>.instance.worldData.findFromWorldId(battleData.worldId).areaTableEntity.findFromAreaId(battleData.areaId).stageTableEntity;
		ClearAreaData clearData = calvonor.SingletonMono<ServerData>.instance.userClearData.findAreaData(battleData.worldId, battleData.areaId);

		foreach(FixedBattleStageData.Param stageParam in stageSheet.list) {
			if(stageParam.stageId == battleData.stageId) {
				continue;
			}
			ClearStageData stageData = clearData.findStageData(stageParam.stageId);
			if(stageData == null) {
				return false;
			}

			if(stageData.isAchievedKillAll == false) {
				return false;
			}

			if(stageData.isAchievedKillKing == false) {
				return false;
			}

			if(stageData.isAchievedCapture == false) {
				return false;
			}
		}

		return true;
	}

	//==========================================================================
	// private variables.
	//==========================================================================
	List<AchievementReward> achievemRewardList;

	//==========================================================================
}
