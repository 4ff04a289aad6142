/*
 * Grants each selected target one more direction in its base moves, chosen at random. Only targets
 * with some false moves entry, not counting index 4, qualify. If none qualify, the ineffective
 * path runs. One effect plays per target. The first effect's show-icon callback applies every
 * change at once, and runImpl waits for that effect to end before destroying them all.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Skill3023 : SkillBase {
	private List<BattleChara> m_TargetList;
	private List<LWFSkillShowCallBack> m_EffectList;
	private LWFSkillSimple m_Effect;

	protected override void Start() {
		base.Start();
		m_Effect = this.loadEffectIndex(this.effectIndex);
		this.selector.skill = this;
		m_TargetList = new List<BattleChara>();
		m_EffectList = new List<LWFSkillShowCallBack>();
	}

	public override bool isUsablePassive() {
		// This passive is allowed only on the actor's own turn.
		if(m_Actor.isPlayer != this.battleController.isTurnPlayer) {
			return false;
		}
		return true;
	}

	protected override IEnumerator runImpl() {
		this.selectTarget();
		if(m_TargetList.Count <= 0) {
			yield return StartCoroutine(runIneffective());
			yield break;
		}
		this.createEffect();
		yield return StartCoroutine(runEffect());
	}

	private void createEffect() {
		m_EffectList.Clear();
		for(int i = 0; i < m_TargetList.Count; i ++) {
			var effect = (Instantiate(m_Effect.gameObject) as GameObject).GetComponent<LWFSkillShowCallBack>();
			effect.load();
			Vector3 iconPos = m_TargetList[i].getIconPositon();
			effect.repositionMoveToLwf(iconPos.x, iconPos.y);
			m_EffectList.Add(effect);
		}
		// Index 0 exists here because runImpl returns early when the target list is empty.
		m_EffectList[0].showIconCallback = this.setMoves;

	}

	private IEnumerator runEffect() {
		for(int i = 0; i < m_EffectList.Count; i ++) {
			m_EffectList[i].play();
		}
		while(m_EffectList[0].isPlaying) {
			yield return 0;
		}
		for(int i = 0; i < m_EffectList.Count; i ++) {
			Destroy(m_EffectList[i].gameObject);
		}
	}

	private void setMoves() {
		for(int i = 0; i < m_TargetList.Count; i ++) {
			// Example: if moves is false only at 1 and 7, one of those two is picked and set true
			// in a copy of baseMoves.
			int[] indexs = this.notMoveDirIndex(m_TargetList[i]);
			int index = indexs[RandomWrapper.Range(0, indexs.Length)];
			// A clone is changed and passed to setBaseMoves, so the current array is not written
			// in place.
			bool[] moves = (bool[])m_TargetList[i].baseMoves.Clone();
			moves[index] = true;
			m_TargetList[i].setBaseMoves(moves);
		}
	}

	private int[] notMoveDirIndex(BattleChara chara) {
		List<int> indexs = new List<int>();

		for(int i = 0; i < chara.moves.Length; i ++) {
			// Index 4 is never offered, matching the skip in isExpansion.
			if(i == 4) {
				continue;
			}
			if(!chara.moves[i]) {
				indexs.Add(i);
			}
		}
		return indexs.ToArray();
	}

	private void selectTarget() {
		m_TargetList.Clear();
		List<BattleChara> targetList = this.selector.getTargetList();
		for(int i = 0; i < targetList.Count; i ++) {
			if(isExpansion(targetList[i])) {
				m_TargetList.Add(targetList[i]);
			}
		}
	}

	private bool isExpansion(BattleChara chara) {
		for(int i = 0; i < chara.moves.Length; i ++) {
			if(i == 4) {
				continue;
			}
			if(!chara.moves[i]) {
				return true;
			}
		}
		return false;
	}
}
