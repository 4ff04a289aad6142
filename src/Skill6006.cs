/*
 * Adds the actor to the HP-down target list before the base run, so it hurts itself too, and shows
 * the number with the HP-down display.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// A X E（72）+ トゥーウォード（81）
public class Skill6006 : SkillHPDown
{
	protected override IEnumerator runImpl()
	{
		// 自分も含む
		m_TargetList.Add(actor);
		yield return StartCoroutine(base.runImpl());
	}
	protected override BattleEffectSimple setNum(LWFSkillSimple ef,int value)
	{
		BattleEffectSimple num = battleController.battleNum.HpDown.getBattleNum(value);
		ef.setHpDownNum(num);
		return num;
	}
}
