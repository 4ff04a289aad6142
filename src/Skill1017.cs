public class Skill1017 : SkillOnceDamage
{
	protected override int skillDamage(BattleChara target)
	{
		int num = 0;
		if (this.actor.isPlayer)
		{
			// Cell 0 is handled apart from the row formula.
			if (target.battlePosId == 0)
			{
				return (int)(this.m_DamageRate * (float)this.actor.attack);
			}
			// Player: multiplier is rate times (row + 1), e.g. row 2 gives 3 * rate.
			num = target.battlePosId / BattleDefine.LINE_CHARA_NUM;
		}
		else
		{
			if (target.battlePosId == 0)
			{
				return (int)((float)(BattleDefine.LINE_CHARA_NUM + 1) * this.m_DamageRate * (float)this.actor.attack);
			}
			// Enemy side counts rows the other way, from LINE_CHARA_NUM.
			num = BattleDefine.LINE_CHARA_NUM - target.battlePosId / BattleDefine.LINE_CHARA_NUM;
		}
		float num2 = (float)num * this.m_DamageRate + this.m_DamageRate;
		return (int)(num2 * (float)this.actor.attack);
	}
}
