/// <summary>
/// The attack bonus is the actor's maximum HP times m_UpRate, truncated toward zero.
/// </summary>
public class Skill1007 : SkillATUp
{
	protected override int skillNum
	{
		get
		{
			return (int)((float)this.actor.maxHp * this.m_UpRate);
		}
	}
}
