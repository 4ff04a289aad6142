public class Skill1018 : SkillOnceDamage
{
	protected override int skillDamage(BattleChara target)
	{
		int num = 0;
		if (this.actor.isPlayer)
		{
			// The same cell formula as the other side of Skill1017, with player and enemy swapped.
			if (target.battlePosId == 0)
			{
				return (int)((float)(BattleDefine.LINE_CHARA_NUM + 1) * this.m_DamageRate * (float)this.actor.attack);
			}
			num = BattleDefine.LINE_CHARA_NUM - target.battlePosId / BattleDefine.LINE_CHARA_NUM;
		}
		else
		{
			if (target.battlePosId == 0)
			{
				return (int)(this.m_DamageRate * (float)this.actor.attack);
			}
			num = target.battlePosId / BattleDefine.LINE_CHARA_NUM;
		}
		float num2 = (float)num * this.m_DamageRate + this.m_DamageRate;
		return (int)(num2 * (float)this.actor.attack);
	}
}
