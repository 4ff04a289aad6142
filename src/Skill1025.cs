/*
 * Sets the target's attack to that of a character picked by m_SmallATSelector, after an effect
 * plays on the target, unless the target's deck has at most one living member.
 */
using System.Collections;
using UnityEngine;

public class Skill1025 : SkillBase
{
	private LWFSkillSimple m_Effect;

	public TargetSelectBase m_SmallATSelector;

	protected override void Start()
	{
		base.Start();
		this.selector.skill = this;
		this.m_SmallATSelector.skill = this;
		this.m_Effect = this.loadEffectIndex(this.effectIndex);
	}

	protected override IEnumerator runImpl()
	{
		BattleChara targetChara = this.selector.getTarget();
		// The copy source is selected before the living-member check, so selection runs even when
		// the skill ends as ineffective.
		yield return base.StartCoroutine(this.m_SmallATSelector.select());
		BattleChara copyChara = this.m_SmallATSelector.getTarget();
		if (targetChara.deck.aliveList.Count <= 1)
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
		// No equal-attack check is made, so the effect plays even when the value stays the same.
		targetChara.setAttack(copyChara.attack);
		yield break;
	}
}
