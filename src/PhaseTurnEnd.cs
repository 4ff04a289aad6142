/*
 * Closes a turn: runs end-of-action passives, the characters' stacked skills and pending
 * conditions. updateResult then decides whether a leader fell, an endline was reached or the turn
 * limit ran out. If the battle has not ended, characters recorded in moveCharaList play a
 * promotion effect, and a side with no movable cards loses. Otherwise per-turn damage and death
 * lists are cleared, the turn passes to the other side and a new turn starts; any ending goes to
 * the result phase instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PhaseTurnEnd : BattlePhase
{
	//==========================================================================
	// public methods.
	//==========================================================================

	public override void initializePhase()
	{
		base.initializePhase();

		m_TurnStart = GetComponent<PhaseTurnStart>();
		m_Result = GetComponent<PhaseGameResult>();
		m_EffectList = new List<BattleEffectPromoted>();
		m_AudioPlayer = AudioPlayer.findComponent();
		return;
	}

	//==========================================================================
	// protected methods.
	//==========================================================================

	protected override IEnumerator run()
	{
		// passive skill
		yield return StartCoroutine(battleController.runPassiveSkill(BattleDefine.SKILL_TIMING_END_ACTION));

		// skill stack
		yield return StartCoroutine(runStack());

		// condition
		yield return StartCoroutine(battleController.playCondition(battleController.conditionActors));

		// リザルト更新
		yield return StartCoroutine(updateResult());

		// 立ち上がり演出
		// リザルト更新で終了の可能性もある
		if (battleController.isEndBattle()) {
			changeNext( m_Result );
			yield break;
		}

		m_EffectList.Clear();
		// Only alive, not yet promoted characters that moved are checked. Player characters at
		// battlePosId below 3 and enemy characters above 8 get an effect, and the enemy's effect
		// is rotated by 180.
		foreach(BattleChara chara in battleController.moveCharaList) {
			if(!chara.isAlive) { continue; }
			if(chara.isPromoted) { continue; }

			if(chara.isPlayer) {
				if(chara.battlePosId < 3) {
					BattleEffectPromoted effect = battleController.cloneAndLoadCharaPromoted();
					effect.setChara(chara);
					m_EffectList.Add(effect);
				}
			} else {
				if(chara.battlePosId > 8) {
					BattleEffectPromoted effect = battleController.cloneAndLoadCharaPromoted();
					effect.Rotate(180.0f);
					effect.setChara(chara);
					m_EffectList.Add(effect);
				}
			}
		}

		if(m_EffectList.Count > 0) {
			m_AudioPlayer.playSE("se_battle_promoted");
			yield return StartCoroutine(promoted());
		}

		// リザルト確定
		if(!playerDeck.getIsCanMove()) {
			if(!enemyDeck.getIsCanMove()) {
				// 動けるカードがないのでドロー
				battleController.result = (battleController.isTurnPlayer) ? BattleDefine.Result.LOSE : BattleDefine.Result.WIN;
				changeNext(m_Result);
				yield break;
			} else {
				// プレイヤーだけがスポンジなら敵の勝ち
				battleController.result = BattleDefine.Result.LOSE;
				changeNext(m_Result);
				yield break;
			}
		}

		if(!enemyDeck.getIsCanMove()) {
			// 敵だいるぜんいんスポンジ、味方は動けるのでプレイヤーの勝ち
			battleController.result = BattleDefine.Result.WIN;
			// Only this outcome records the stalemate achievement.
			calvonor.SingletonMono<BattleData>.instance.achieveStalemate();
			changeNext(m_Result);
			yield break;
		}

		for(int i=0; i<battleController.charaList.Count; i++) {
			battleController.charaList[i].damagedActors.Clear();
		}
		battleController.deadCharaList.Clear();

		// The turn icon's frame-out is started without waiting, so the next turn begins while it
		// plays.
		StartCoroutine(turnPlayer.turnIcon.playFrameOut());
		battleController.isTurnPlayer = !battleController.isTurnPlayer;
		changeNext(m_TurnStart);
	}

	//==========================================================================
	// private methods.
	//==========================================================================

	private IEnumerator promoted()
	{
		for(int i=0; i<m_EffectList.Count; i++) {
			m_EffectList[i].play();
		}

		// Waits on the first effect only; promoted is called only with a non-empty list, so index
		// 0 exists.
		while(m_EffectList[0].isPlaying) {
			yield return 0;
		}

		for(int i=0; i<m_EffectList.Count; i++) {
			Destroy(m_EffectList[i].gameObject);
		}
	}

	//==========================================================================
	private IEnumerator runStack()
	{
		// Characters on the side whose turn it is come first, so their stacks resolve before the
		// other side's.
		List<BattleChara> checkList = new List<BattleChara>();
		if(battleController.isTurnPlayer) {
			checkList.AddRange(playerDeck.aliveList);
			checkList.AddRange(enemyDeck.aliveList);
		} else {
			checkList.AddRange(enemyDeck.aliveList);
			checkList.AddRange(playerDeck.aliveList);
		}

		foreach(BattleChara chara in checkList) {
			foreach(SkillStackBase stack in chara.stackSkillList) {
				if(stack.isFinished) {
					continue;
				}

				// All-run stacks receive the whole check list; a stack already marked finished is
				// skipped.
				if(stack.isAllRun) {
					yield return StartCoroutine(stack.runTurnEndAll(checkList));
				} else {
					yield return StartCoroutine(stack.runTurnEnd());
				}
			}

			// Stacks whose count reached zero are removed from the end backwards, so a removal
			// never shifts an index still to be visited.
			for(int i=chara.stackSkillList.Count-1; i>=0; i--) {
				if(chara.stackSkillList[i].count == 0) {
					yield return StartCoroutine(chara.removeStackSkill(chara.stackSkillList[i]));
				}
			}
		}

		// Clears isFinished on every all-run stack so it can run again at the next turn end.
		foreach(BattleChara chara in checkList) {
			foreach(SkillStackBase stack in chara.stackSkillList) {
				if(!stack.isAllRun) {
					continue;
				}
				stack.isFinished = false;
			}
		}
	}

	//==========================================================================
	public IEnumerator updateResult()
	{
		// Leader deaths decide first. A dead player leader gives DRAW if the enemy leader is dead
		// too, else LOSE. A dead enemy leader alone gives WIN: kill-king while other enemies live,
		// kill-all otherwise.
		bool isPlayerAlive = playerDeck.leader.isAlive;
		bool isEnemyAlive = enemyDeck.leader.isAlive;

		BattleData battleData = calvonor.SingletonMono<BattleData>.instance;

		if(isPlayerAlive == false) {	// プレイヤー負け
			if(isEnemyAlive == false) {	// 敵も負け=引き分け
				battleController.result = BattleDefine.Result.DRAW;
			} else {
				battleController.result = BattleDefine.Result.LOSE;
			}
			yield break;
		}
		
		if(isEnemyAlive == false) {	// プレイヤー勝ち
			battleController.result = BattleDefine.Result.WIN;
			if(battleController.enemyDeck.isAlive()) { // キル撃破
				battleData.achieveKillKing();
			}else{// キルオール
				battleData.achieveKillAll();
			}
			yield break;	// プレイヤー又は敵が全滅した場合はここで完了
		}

		BattleEffectSimple effect = null;

		// With no fallen leader, endlines decide. On the player's turn an enemy leader at
		// battlePosId above 8 means LOSE; on the enemy's turn a player leader below 3 means WIN
		// with the capture achievement.
		if(battleController.isTurnPlayer) {
			if(battleController.enemyDeck.leader.battlePosId > 8) {
				battleController.result = BattleDefine.Result.LOSE;
				effect = battleController.effectEndlinePlayer;
			}
		} else if(battleController.playerDeck.leader.battlePosId < 3) {
			battleController.result = BattleDefine.Result.WIN;
			battleData.achieveCapture();
			effect = battleController.effectEndlineEnemy;
		}

		// プレイヤーターンの場合かつターン数が限界数を超えていた場合、敗北となる
		if(battleController.isTurnPlayer) {
			// The turn limit counts down at every player-turn end that gets this far, and sets
			// LOSE over any earlier result once the call returns true.
			if(((BattleDeckPlayer)playerDeck).countDownAndCheckTurnLimit()) {
				battleController.result = BattleDefine.Result.LOSE;
			}
		}

		if(effect == null) {
			yield break;
		}
		effect.load();
		effect.moveToCenter();
		effect.play();
		m_AudioPlayer.playSE("se_battle_endline");
		while(effect.isPlaying) {
			yield return 0;
		}
	}

	//==========================================================================
	// private variables.
	//==========================================================================

	private PhaseTurnStart m_TurnStart;
	private PhaseGameResult m_Result;
	private List<BattleEffectPromoted> m_EffectList;
	private AudioPlayer m_AudioPlayer;

	//==========================================================================
}
