/*
 * Passive HP-down, usable on its own side's turn only when its deck's mana does not exceed the
 * opponent's and the selector has targets. The amount is the actor's attack times m_DownRate.
 */
using UnityEngine;
using System;

// アガルタ
public class Skill6015 : SkillHPDown
{
	public override bool isUsablePassive()
	{
		if(m_Actor.isPlayer != battleController.isTurnPlayer)
		{
			return false;
		}

		if(m_Actor.isPlayer)
		{
			if(m_Actor.deck.mana > battleController.enemyDeck.mana)
			{
				return false;
			}
		}
		else
		{
			if(m_Actor.deck.mana > battleController.playerDeck.mana)
			{
				return false;
			}
		}
		if(selector.getTargetList() == null)
		{
			return false;
		}
		if(selector.getTargetList().Count <= 0)
		{
			return false;
		}
		return true;
	}

	public override int downNum(BattleChara chara)
	{
		return (int)(actor.attack * m_DownRate);
	}
}
