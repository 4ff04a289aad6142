/*
 * Kills one target instantly, then deals that target's pre-death HP as damage to this skill's own
 * target. The instant-death component shares this skill's actor and skill entity. If it fails, or
 * if no damage target is selected, the skill ends early.
 */
using System.Collections;

public class Skill1010 : SkillOnceDamage
{
	public SkillInstantDeath m_InstantDeath;

	private int m_DamageNum;

	protected override void Start()
	{
		this.m_InstantDeath.actor = this.actor;
		this.m_InstantDeath.skillEntity = this.skillEntity;
		base.Start();
	}

	protected override IEnumerator runImpl()
	{
		yield return base.StartCoroutine(this.playDestroyEffect());
		if (this.m_InstantDeath.isFailed)
		{
			yield break;
		}
		if (this.selector.getTarget() == null)
		{
			yield break;
		}
		yield return base.StartCoroutine(base.runImpl());
		yield break;
	}

	private IEnumerator playDestroyEffect()
	{
		yield return base.StartCoroutine(this.m_InstantDeath.selector.select());
		// HP is read before subrogate, so the damage equals what the killed target had left.
		this.m_DamageNum = this.m_InstantDeath.selector.getTarget().hp;
		yield return base.StartCoroutine(this.m_InstantDeath.subrogate());
		yield break;
	}

	protected override int skillDamage(BattleChara target)
	{
		return this.m_DamageNum;
	}
}
