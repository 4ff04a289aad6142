/*
 * Runs the actor's normal attack only when its HP is the lowest among living deck members;
 * otherwise it plays the ineffective result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Skill4015 : SkillBase
{
	protected override IEnumerator runImpl()
	{
		if(!isMinHp)
		{
			yield return StartCoroutine(runIneffective());
			yield break;
		}
		yield return StartCoroutine(actor.runAttack());
	}
	private bool isMinHp
	{
		get
		{
			int ohter_hp = -1;
			if(actor.deck.aliveList.Count <= 1)
			{
				return true;
			}
			for(int i = 0;i < actor.deck.aliveList.Count;i++)
			{
				BattleChara chara = actor.deck.aliveList[i];
				if(chara.battleId == actor.battleId)
				{
					continue;
				}
				if(ohter_hp == -1)
				{
					ohter_hp = chara.hp;
				}
				else
				{
					if(chara.hp < ohter_hp)
					{
						ohter_hp = chara.hp;
					}
				}
			}
			// Ties count as lowest. E.g. the actor at 30 HP and others at 30 and 50 gives 30 >=
			// 30, so true. An actor alone in the alive list returns true earlier.
			return ohter_hp >= actor.hp;
		}
	}
}
