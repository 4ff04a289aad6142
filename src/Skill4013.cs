/*
 * Gives one random active target a double-attack stack with count 3. A target must be on the side
 * whose turn it is. If none qualify, the ineffective path runs. A target that already has a
 * double-attack stack has its count reset to 3 rather than getting a second one.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Skill4013 : SkillBase {
	private LWFSkillSimple m_Effect;
	public SkillStackDoubleAttack m_Stack;

	protected override void Start() {
		base.Start();
		m_Effect = this.loadEffectIndex(this.effectIndex);
		this.selector.skill = this;
	}

	public override bool isUsablePassive() {
		// The passive check always passes, so the turn and liveness filters in runImpl decide
		// whether anything happens.
		return true;
	}

	protected override IEnumerator runImpl() {
		// The list is filtered from the end backwards, so RemoveAt never shifts entries that are
		// not yet visited.
		List<BattleChara> targets = this.selector.getTargetList();
		// デッドとターンプレイヤーではない NPC は除く
		for(int i = targets.Count - 1; i >= 0; i--) {
			// A target is removed if it is inactive or not on the turn player's side.
			if(!targets[i].isActive) { targets.RemoveAt(i); continue; }
			if(targets[i].isPlayer == battleController.isTurnPlayer) { continue; }
			targets.RemoveAt(i);
		}
		if(targets.Count <= 0) {
			yield return StartCoroutine(runIneffective());
			yield break;
		}

		int index = 0;
		// With a single target, the random draw is skipped.
		if(targets.Count != 1) {
			index = RandomWrapper.Range(0, targets.Count);
		}
		BattleChara target = targets[index];
		yield return this.StartCoroutine(this.runEffect(target));

		// Any existing double-attack stack is reused, whoever cast it. Refreshing sets its count
		// to 3 and does not add to it.
		SkillStackDoubleAttack current = target.getStackSkill<SkillStackDoubleAttack>();
		if(current == null) {
			SkillStackDoubleAttack stack = Instantiate(m_Stack) as SkillStackDoubleAttack;
			stack.actor = this.actor;
			stack.count = 3;
			target.stackSkillList.Add(stack);
			target.attachStackSkill(stack);
		} else {
			current.count = 3;
			current.attach();
		}

	}

	private IEnumerator runEffect(BattleChara target) {
		Vector3 iconPos = target.getIconPositon();
		var effect = (Instantiate(m_Effect.gameObject) as GameObject).GetComponent<LWFSkillSimple>();
		effect.load();
		effect.repositionMoveToLwf(iconPos.x, iconPos.y);
		effect.play();
		while(effect.isPlaying) {
			yield return 0;
		}
		Destroy(effect.gameObject);
	}
}
