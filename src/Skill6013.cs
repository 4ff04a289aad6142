/*
 * Passive skill usable only on its own side's turn and only while the selector's target is alive.
 */
using UnityEngine;

// スライム
public class Skill6013 : SkillOnceDamage 
{
	public override bool isUsablePassive()
	{
		if(m_Actor.isPlayer != battleController.isTurnPlayer)
		{
			return false;
		}
		if(!selector.getTarget().isAlive)
		{
			return false;
		}
		return true;
	}
}
