/*
 * Runs the inherited single-damage attack, then an attached attack-up skill as a follow-up that
 * acts for the same actor and skill entity.
 */
using System.Collections;

public class Skill1005 : SkillOnceDamage
{
	public SkillATUp m_SkillATUp;

	protected override void Start()
	{
		this.m_SkillATUp.actor = this.actor;
		this.m_SkillATUp.skillEntity = this.skillEntity;
		base.Start();
	}

	protected override IEnumerator runImpl()
	{
		yield return base.StartCoroutine(base.runImpl());
		yield return base.StartCoroutine(this.runATUp());
		yield break;
	}

	private IEnumerator runATUp()
	{
		// The attack-up component picks its own targets first, and subrogate then applies the
		// boost.
		yield return base.StartCoroutine(this.m_SkillATUp.selector.select());
		yield return base.StartCoroutine(this.m_SkillATUp.subrogate());
		yield break;
	}
}
