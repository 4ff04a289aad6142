/*
 * Spends all of the deck's mana. It stores the amount, zeros the gauge, then performs one first
 * attack plus one more attack per spent mana point. Each attack picks a target, plays the
 * preliminary effect on it, records its position as the pivot, and runs a circle selection around
 * it through the base single-damage routine. skillDamage gives the pivot cell m_PivotRate and the
 * surrounding cells m_CircleRate, capped at BattleDefine.ATTACK_MAX.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

// ダージボルゾィゴイ
public class Skill4022 : SkillOnceDamage
{
	/// <summary>
	/// Position id of the current attack's centre. skillDamage compares each target against it, so
	/// it is set before each runAttack.
	/// </summary>
	int m_PivotBattlePosId;
	int m_UseMana;

	public TargetSelectBase m_PivotSelector;

	public float m_PivotRate;
	public float m_CircleRate;

	LWFSkillSimple m_PreviousEffect;
	public int m_PreviousEffectIndex;

	public TargetSelectBase m_FirstAttackTarget;
	
	protected override void Start()
	{
		base.Start();
		m_UseMana = 0;
		m_PivotBattlePosId = 0;
		m_PivotSelector.skill = this;
		m_PreviousEffect = loadEffectIndex(m_PreviousEffectIndex);
		m_FirstAttackTarget.skill = this;
	}

	protected override IEnumerator runImpl()
	{
		// Mana is read before runUseMana clears it; in the reverse order the loop count would be
		// zero.
		memoryUseMana();
		yield return StartCoroutine(runUseMana());
		yield return StartCoroutine(firstAttack());
		// E.g. 3 mana gives the first attack plus three pivot attacks, four in all.
		for(int i = 0;i < m_UseMana; i ++)
		{
			yield return StartCoroutine(m_PivotSelector.select());
			BattleChara chara = m_PivotSelector.getTarget();
			if(chara == null)
			{
				// Stops the remaining attacks as soon as no pivot target is found.
				yield break;
			}
			BattleCharaIndex index = new BattleCharaIndex(chara.battlePosId);
			m_PivotBattlePosId = chara.battlePosId;
			yield return StartCoroutine(runPrevious(chara));
			yield return StartCoroutine(runAttack(index));
		}
		m_UseMana = 0;
	}
	private void memoryUseMana()
	{
		m_UseMana = actor.deck.mana;
	}
	private IEnumerator runUseMana()
	{
		actor.deck.mana = 0;
		yield return StartCoroutine(actor.deck.playManaGauge());
	}
	private IEnumerator runAttack(BattleCharaIndex index)
	{
		TargetSelectIndexMultiCircleSelect multiSelector = selector as TargetSelectIndexMultiCircleSelect;
		yield return StartCoroutine(multiSelector.select(index));
		if(multiSelector.getTargetList().Count > 0)
		{
			yield return StartCoroutine(base.runImpl());
		}
	}
	private IEnumerator runPrevious(BattleChara chara)
	{
		Vector3 iconPos = chara.getIconPositon();
		LWFSkillSimple ef = null;
		ef = (Instantiate(m_PreviousEffect.gameObject) as GameObject).GetComponent<LWFSkillSimple>();
		ef.load();
		ef.repositionMoveToLwf(iconPos.x,iconPos.y);

		ef.play();
		while(ef.isPlaying)
		{
			yield return 0;
		}
		UnityEngine.Object.Destroy(ef.gameObject);
	}
	private IEnumerator firstAttack()
	{
		yield return StartCoroutine(m_FirstAttackTarget.select());
		BattleChara firstTarget = m_FirstAttackTarget.getTarget();
		BattleCharaIndex firstIndex = new BattleCharaIndex(firstTarget.battlePosId);
		m_PivotBattlePosId = firstTarget.battlePosId;
		yield return StartCoroutine(runPrevious(firstTarget));
		yield return StartCoroutine(runAttack(firstIndex));
	}
	protected override int skillDamage(BattleChara target)
	{
		float rate = m_CircleRate;
		if(target.battlePosId == m_PivotBattlePosId)
		{
			rate = m_PivotRate;
		}
		// E.g. attack 1000 with rate 1.5 gives 1500, unless ATTACK_MAX is lower.
		return Mathf.Min(BattleDefine.ATTACK_MAX,(int)(actor.attack  * rate));
	}
}
