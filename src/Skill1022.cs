/*
 * Single damage equal to the summed attack of characters chosen by a separate selector. That
 * selector runs before the inherited damage step so that skillDamage can read its list.
 */
using System.Collections;
using System.Collections.Generic;

public class Skill1022 : SkillOnceDamage
{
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

	protected override int skillDamage(BattleChara target)
	{
		List<BattleChara> targetList = this.m_CalcSelector.getTargetList();
		// A missing or empty list gives 0 damage. Example: attacks of 120 and 80 give 200, and no
		// cap is applied.
		if (targetList == null)
		{
			return 0;
		}
		if (targetList.Count == 0)
		{
			return 0;
		}
		int attackTotal = 0;
		for (int i = 0; i < targetList.Count; i++)
		{
			attackTotal += targetList[i].attack;
		}
		return attackTotal;
	}
}
