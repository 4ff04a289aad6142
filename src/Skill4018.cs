/*
 * Attacks the target cell, then each further cell reached by stepping BattleDefine.LINE_CHARA_NUM
 * indices at a time, downward for the player and upward for the enemy, until the index leaves the
 * field. Each cell gets its own circle selection and base single-damage run, which is skipped when
 * that selection is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// ニコラス
public class Skill4018 : SkillOnceDamage 
{
	protected override IEnumerator runImpl()
	{
		int index = actor.deck.targetIndex;
		int moveIndex = 0;
		List<BattleCharaIndex> attack_idx_list = new List<BattleCharaIndex>();
		attack_idx_list.Add(new BattleCharaIndex(index));
		if(actor.isPlayer)
		{
			while(true)
			{
				moveIndex -= BattleDefine.LINE_CHARA_NUM;
				// E.g. with a step of 4, target 9 on the player side yields cells 9, 5 and 1, and
				// -3 then stops the loop.
				if(outOfIndex(moveIndex+index))
				{
					break;
				}
				attack_idx_list.Add(new BattleCharaIndex(moveIndex+index));
			}
		}
		else
		{
			while(true)
			{
				moveIndex += BattleDefine.LINE_CHARA_NUM;
				if(outOfIndex(moveIndex+index))
				{
					break;
				}
				attack_idx_list.Add(new BattleCharaIndex(moveIndex+index));
			}
		}

		for(int i=0;i < attack_idx_list.Count;i++)
		{
			yield return StartCoroutine(runAttack(attack_idx_list[i]));
		}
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
	private bool outOfIndex(int index)
	{
		return (index < 0 || !(index < BattleDefine.FIELD_SIZE));
	}
}
