/*
 * Counts turns toward a stalemate penalty and plays escalating effects. countDown raises the count
 * only when the user level is above USER_LEVEL_PENALTY. play shows the alert and warning effects
 * at their exact turns. From PENALTY_TURN on, penalty damages every living character on both sides
 * by a share of one random character's max HP.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattlePenalty : MonoBehaviour {
	public BattleEffectPenalty[] effect;

	public BattleFieldController battleController;

	private int count;

	public int penaltyCount {
		get { return count; }
		set { count = value; }
	}

	/// <summary>
	/// Maps the count to 0 below ALERT_TURN, 1 below WARNING_TURN, 2 below PENALTY_TURN and 3 from
	/// then on.
	/// </summary>
	public int state {
		get {
			if (count < BattleDefine.ALERT_TURN) return 0;
			if (count < BattleDefine.WARNING_TURN) return 1;
			if (count < BattleDefine.PENALTY_TURN) return 2;
			return 3;
		}
	}

	/// <summary>
	/// The work lists and the user level are set here, so play must not run before Start.
	/// </summary>
	void Start() {
		battleController = BattleFieldController.getComponent();
		m_AudioPlayer = AudioPlayer.findComponent();
		countReset();
		userLv = calvonor.SingletonMono<ServerData>.instance.userData.lv;
		aliveList = new List<BattleChara>();
		numList = new List<BattleEffectSimple>();
	}
	
	public void countReset() {
		count = 0;
	}

	public void countDown() {
		if (userLv > BattleDefine.USER_LEVEL_PENALTY) count++;
	}

	private List<BattleChara> aliveList;
	private List<BattleEffectSimple> numList;
	private int userLv;
	private AudioPlayer m_AudioPlayer;

	/// <summary>
	/// Only exact counts trigger the first three stages. Past PENALTY_TURN, the count is pulled
	/// back by INTERVAL_TURN whenever it reaches PENALTY_TURN + INTERVAL_TURN, so the penalty
	/// repeats every INTERVAL_TURN turns. With PENALTY_TURN 10 and INTERVAL_TURN 3, for example,
	/// count 10 penalises, 11 and 12 do nothing, and 13 becomes 10 and penalises again.
	/// </summary>
	public IEnumerator play() {
		if(count < BattleDefine.ALERT_TURN) yield break;
		if(count == BattleDefine.ALERT_TURN) {
			yield return StartCoroutine(alert());
		} else if(count == BattleDefine.WARNING_TURN) {
			yield return StartCoroutine(warning());
		} else if(count == BattleDefine.PENALTY_TURN) {
			yield return StartCoroutine(penalty());
		} else if (count >= BattleDefine.PENALTY_TURN + BattleDefine.INTERVAL_TURN) {
			count -= BattleDefine.INTERVAL_TURN;
			yield return StartCoroutine(penalty());
		}		
	}

	public bool isPenalty {
		get { return count >= BattleDefine.PENALTY_TURN; }
	}
	
	private IEnumerator alert() {
		effect[0].play();
		m_AudioPlayer.playSE("se_battle_ineffective", false);
		while (effect[0].isPlaying) yield return 0;
	}

	private IEnumerator warning() {
		effect[1].play();
		m_AudioPlayer.playSE("se_battle_ineffective", false);
		while (effect[1].isPlaying) yield return 0;
	}
	
	private IEnumerator penalty() {

		//ペナルティの対象は生きてさえいれば長官でも構わない
		aliveList.Clear();
		aliveList.AddRange(battleController.playerDeck.aliveList);
		aliveList.AddRange(battleController.enemyDeck.aliveList);

		// The target is used only to size the damage; all living characters receive it.
		var target = aliveList[RandomWrapper.Range(0, aliveList.Count)];

		// The rate is a percentage divided by 100 and the damage is truncated; for example, maxHp
		// 250 at rate 0.2 gives 50, applied equally to everyone.
		var rate = RandomWrapper.Range(BattleDefine.PENALTY_RATE_MIN, BattleDefine.PENALTY_RATE_MAX) / 100f;
		var damage = (int)(target.maxHp * rate);

		// Each character gets a number at its icon, but the numbers start only when the penalty
		// movie fires PlayBattleNumA. Characters whose damageTo returns a condition other than
		// NONE are queued in conditionActors.
		numList.Clear();
		foreach (var chara in aliveList) {
			var iconPos = chara.getIconPositon();
			var ef = battleController.battleNum.Damage.getBattleNum(damage);
			ef.repositionMoveToLwf(iconPos.x, iconPos.y);
			numList.Add(ef);

			var ret = chara.damageTo(damage);
			if(ret != BattleDefine.Condition.NONE) battleController.conditionActors.Add(chara);
		}

		m_AudioPlayer.playSE("ji_battle_penalty", false);
		// The callback is set before play so the movie event can start the numbers.
		effect[2].playNumCallBack = playNum;
		effect[2].play();
		while(effect[2].isPlaying) yield return 0;

		// All HP bars start together, but the wait checks only the first character's bar
		// animation.
		for (int i = 0; i < aliveList.Count; i++) {
			StartCoroutine(aliveList[i].playHpBar());
		}
		while (!aliveList[0].isFinishHpBarAnim) yield return 0;
		// The number objects are clones made by getBattleNum and are destroyed here once the bars
		// are done.
		for (int i = 0; i < numList.Count; i++) {
			Destroy(numList[i].gameObject);
		}

		// Condition effects play only when at least one actor was queued; this method does not
		// clear conditionActors.
		if (battleController.conditionActors.Count == 0) yield break;
		yield return StartCoroutine(battleController.playCondition(battleController.conditionActors));
		
	}

	/// <summary>
	/// Invoked from the penalty movie's event to start every prepared damage number at the same
	/// moment.
	/// </summary>
	private void playNum() {
		for (int a = 0; a < numList.Count; a++) {
			numList[a].play();
		}
	}

}
