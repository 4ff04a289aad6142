/*
 * Sets the target's attack to the sum of the attacks of two characters picked by separate
 * selectors, after an effect plays on the target. If the actor's deck has one living member or
 * none, the skill ends as ineffective.
 */
using System.Collections;
using UnityEngine;

public class Skill1024 : SkillBase
{
	private LWFSkillSimple m_Effect;

	public TargetSelectBase m_LargeATSelector;

	public TargetSelectBase m_SmallATSelector;

	protected override void Start()
	{
		base.Start();
		this.selector.skill = this;
		this.m_LargeATSelector.skill = this;
		this.m_SmallATSelector.skill = this;
		this.m_Effect = this.loadEffectIndex(this.effectIndex);
	}

	protected override IEnumerator runImpl()
	{
		// This checks the actor's own deck, not the target's.
		if (this.actor.deck.aliveList.Count <= 1)
		{
			yield return base.StartCoroutine(this.runIneffective());
			yield break;
		}
		BattleChara targetChara = this.selector.getTarget();
		yield return base.StartCoroutine(this.m_LargeATSelector.select());
		BattleChara largeATChara = this.m_LargeATSelector.getTarget();
		yield return base.StartCoroutine(this.m_SmallATSelector.select());
		BattleChara smallATChara = this.m_SmallATSelector.getTarget();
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
		// Example: picks with attack 300 and 100 set the target to 400; the target's previous
		// attack is discarded.
		int attack = largeATChara.attack + smallATChara.attack;
		targetChara.setAttack(attack);
		yield break;
	}
}
