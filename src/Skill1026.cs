/*
 * Repeats the inherited single damage m_DamageNum times, reselecting a target each round; a round
 * with no target is skipped, and later rounds still run.
 */
using System.Collections;

public class Skill1026 : SkillOnceDamage
{
	public int m_DamageNum;

	protected override IEnumerator runImpl()
	{
		for (int i = 0; i < this.m_DamageNum; i++)
		{
			yield return base.StartCoroutine(this.runDamage());
		}
		yield break;
	}

	private IEnumerator runDamage()
	{
		yield return base.StartCoroutine(this.selector.select());
		if (this.selector.getTarget() == null)
		{
			yield break;
		}
		yield return base.StartCoroutine(base.runImpl());
		yield break;
	}
}
