/*
 * Deals the inherited single damage, then lets an attack-up component select its own targets and
 * apply its boost; the component shares this skill's actor and skill entity.
 */
using System.Collections;

public class Skill1013 : SkillOnceDamage
{
	public SkillATUp m_ATUp;

	private int m_ActorHp;

	private BattleChara m_TargetChara;

	protected override void Start()
	{
		this.m_ATUp.actor = this.actor;
		this.m_ATUp.skillEntity = this.skillEntity;
		base.Start();
	}

	protected override IEnumerator runImpl()
	{
		yield return base.StartCoroutine(base.runImpl());
		yield return base.StartCoroutine(this.m_ATUp.selector.select());
		yield return base.StartCoroutine(this.m_ATUp.subrogate());
		yield break;
	}
}
