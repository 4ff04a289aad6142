/*
 * Sets the selected target's attack to that of a second character picked by m_CopyBaseSelector,
 * after an effect plays on the target. The skill ends as ineffective when the target's deck has at
 * most one living member, or when the two attacks already match.
 */
using System.Collections;
using UnityEngine;

public class Skill1023 : SkillBase
{
	private LWFSkillSimple m_Effect;

	public TargetSelectBase m_CopyBaseSelector;

	protected override void Start()
	{
		base.Start();
		this.selector.skill = this;
		this.m_CopyBaseSelector.skill = this;
		this.m_Effect = this.loadEffectIndex(this.effectIndex);
	}

	protected override IEnumerator runImpl()
	{
		// The main selector is not run here; its current target is used.
		BattleChara targetChara = this.selector.getTarget();
		if (targetChara.deck.aliveList.Count <= 1)
		{
			yield return base.StartCoroutine(this.runIneffective());
			yield break;
		}
		yield return base.StartCoroutine(this.m_CopyBaseSelector.select());
		BattleChara copyChara = this.m_CopyBaseSelector.getTarget();
		if (targetChara.attack == copyChara.attack)
		{
			yield return base.StartCoroutine(this.runIneffective());
			yield break;
		}
		Vector3 iconPos = targetChara.getIconPositon();
		LWFSkillSimple ef = UnityEngine.Object.Instantiate<GameObject>(this.m_Effect.gameObject).GetComponent<LWFSkillSimple>();
		ef.load();
		ef.repositionMoveToLwf(iconPos.x, iconPos.y);
		ef.play();
		while (ef.isPlaying)
		{
			yield return null;
		}
		UnityEngine.Object.Destroy(ef.gameObject);
		// The attack changes only after the animation has finished and been destroyed.
		targetChara.setAttack(copyChara.attack);
		yield break;
	}
}
