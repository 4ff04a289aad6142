/// <summary>
/// This mirrors the row-based damage with the sides reversed: a non-player actor counts rows up
/// from 0, and a player actor counts down from LINE_CHARA_NUM. The special case for position 0
/// gives the same value as the formula. Example: row 1, rate 0.5 and attack 200 give 200.
/// </summary>
public class Skill1018 : SkillOnceDamage
{
	protected override int skillDamage(BattleChara target)
	{
		int row = 0;
		if (this.actor.isPlayer)
		{
			if (target.battlePosId == 0)
			{
				return (int)((BattleDefine.LINE_CHARA_NUM + 1) * this.m_DamageRate * this.actor.attack);
			}
			row = BattleDefine.LINE_CHARA_NUM - target.battlePosId / BattleDefine.LINE_CHARA_NUM;
		}
		else
		{
			if (target.battlePosId == 0)
			{
				return (int)(this.m_DamageRate * this.actor.attack);
			}
			row = target.battlePosId / BattleDefine.LINE_CHARA_NUM;
		}
		float rate = row * this.m_DamageRate + this.m_DamageRate;
		return (int)(rate * this.actor.attack);
	}
}
