/// <summary>
/// Damage is the total maximum HP of the actor's living deck members divided by m_Denominator, with
/// integer division, or 0 when that total is not positive.
/// </summary>
public class Skill1016 : SkillOnceDamage
{
	public int m_Denominator;

	protected override int skillDamage(BattleChara target)
	{
		int num = 0;
		for (int i = 0; i < this.actor.deck.aliveList.Count; i++)
		{
			num += this.actor.deck.aliveList[i].maxHp;
		}
		if (num <= 0)
		{
			return 0;
		}
		return num / this.m_Denominator;
	}
}
