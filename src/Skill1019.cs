/*
 * First lowers attack through an attached attack-down component, then reselects this skill's own
 * targets and applies the inherited attack-up. The component gets its actor and skill entity after
 * base.Start.
 */
using System.Collections;

public class Skill1019 : SkillATUp
{
	public SkillATDown m_ATDown;

	protected override void Start()
	{
		base.Start();
		this.m_ATDown.skillEntity = this.skillEntity;
		this.m_ATDown.actor = this.actor;
	}

	protected override IEnumerator runImpl()
	{
		yield return base.StartCoroutine(this.m_ATDown.selector.select());
		yield return base.StartCoroutine(this.m_ATDown.subrogate());
		yield return base.StartCoroutine(this.selector.select());
		yield return base.StartCoroutine(base.runImpl());
		yield break;
	}
}
