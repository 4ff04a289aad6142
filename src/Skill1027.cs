/*
 * An attack-up whose bonus shrinks as the mana cost of characters picked by m_CalcSelector grows.
 * The selector runs before the inherited attack-up so that skillNum can read its list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skill1027 : SkillATUp
{
	public float m_BaseRate;

	public TargetSelectBase m_CalcSelector;

	protected override void Start()
	{
		base.Start();
		this.m_CalcSelector.skill = this;
	}

	protected override IEnumerator runImpl()
	{
		yield return base.StartCoroutine(this.m_CalcSelector.select());
		yield return base.StartCoroutine(base.runImpl());
		yield break;
	}

	protected override int skillNum
	{
		get
		{
			List<BattleChara> targetList = this.m_CalcSelector.getTargetList();
			// A missing list yields no bonus.
			if (targetList == null)
			{
				return 0;
			}
			int manaTotal = 0;
			for (int i = 0; i < targetList.Count; i++)
			{
				BattleChara battleChara = targetList[i];
				if (battleChara.skillNative != null)
				{
					manaTotal += battleChara.skillNative.getManaCost();
				}
			}
			// Adding 1 keeps the divisor positive when no selected character has a native skill,
			// and the next check covers a negative sum. Example: costs 2 and 3 give 6, so
			// m_BaseRate 3 and attack 200 give a bonus of 100.
			manaTotal++;
			if (manaTotal <= 0)
			{
				manaTotal = 1;
			}
			float rate = this.m_BaseRate / manaTotal;
			int bonus = (int)(this.actor.attack * rate);
			return Mathf.Min(BattleDefine.ATTACK_MAX, bonus);
		}
	}
}
