/// <summary>
/// Damage is the target card's rarity times m_DamageRate times the actor's attack, truncated.
/// </summary>
public class Skill1020 : SkillOnceDamage
{
	protected override int skillDamage(BattleChara target)
	{
		return (int)((float)target.cardEntity.rare * this.m_DamageRate * (float)this.actor.attack);
	}
}
