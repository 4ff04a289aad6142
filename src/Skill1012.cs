/*
 * A passive resurrection that runs an instant-death component and then revives the selected target
 * at half its maximum HP. isUsablePassive stores the target that revivalHp and runImpl read, so it
 * must be called before them. A dead actor cannot use the skill.
 */
using System.Collections;

public class Skill1012 : SkillResurrection
{
	public SkillInstantDeath m_InstantDeath;

	private BattleChara m_TargetChara;

	protected override void Start()
	{
		this.m_InstantDeath.actor = this.actor;
		this.m_InstantDeath.skillEntity = this.skillEntity;
		base.Start();
	}

	public override bool isUsablePassive()
	{
		if (this.m_Actor.condition == BattleDefine.Condition.DEAD)
		{
			return false;
		}
		this.m_TargetChara = this.selector.getTarget();
		return !(this.m_TargetChara == null);
	}

	public override int revivalHp
	{
		get
		{
			// Example: a maximum HP of 301 gives 150.
			return (int)((float)this.m_TargetChara.maxHp * 0.5f);
		}
	}

	protected override IEnumerator runImpl()
	{
		// The target is removed from the pending-condition and dead lists before the instant-death
		// and revival steps run.
		this.battleController.conditionActors.Remove(this.m_TargetChara);
		this.battleController.deadCharaList.Remove(this.m_TargetChara);
		yield return base.StartCoroutine(this.m_InstantDeath.selector.select());
		yield return base.StartCoroutine(this.m_InstantDeath.subrogate());
		yield return base.StartCoroutine(base.runImpl());
		yield break;
	}
}
