/*
 * A passive counter that, on the opposing side's turn, hits back every living opponent recorded in
 * the actor's damagedActors. listUp merges entries for the same opponent by battleId, and
 * applyRate scales each total by m_Rate. Each result is shown with a damage effect and applied
 * through damageTo, and runEffect then plays the effects, animates the HP bars and destroys the
 * effects. If no living opponent remains, the skill takes its ineffective path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skill1021 : SkillBase
{
	/// <summary>
	/// A working copy of the damage per opponent; its entries are new objects, so scaling them
	/// leaves actor.damagedActors unchanged.
	/// </summary>
	private List<BattleChara.DamagedActors> m_DamagedActors;

	private List<LWFSkillSimple> m_EffectList;

	private LWFSkillSimple m_Effect;

	public float m_Rate;

	protected override void Start()
	{
		base.Start();
		this.m_EffectList = new List<LWFSkillSimple>();
		this.m_DamagedActors = new List<BattleChara.DamagedActors>();
		this.m_Effect = this.loadEffectIndex(this.effectIndex);
	}

	public override bool isUsablePassive()
	{
		// Usable only while the other side is acting and at least one opposing attacker is
		// recorded, alive or not; liveness is checked later, in listUp.
		return this.battleController.isTurnPlayer != this.actor.isPlayer && this.getIsDamagedActor();
	}

	protected override IEnumerator runImpl()
	{
		this.listUp();
		// Every recorded opponent may have died, which leaves nothing to hit back.
		if (this.m_DamagedActors.Count <= 0)
		{
			yield return base.StartCoroutine(this.runIneffective());
			yield break;
		}
		this.applyRate();
		this.m_EffectList.Clear();
		for (int i = 0; i < this.m_DamagedActors.Count; i++)
		{
			int damage = this.calcDamage(this.m_DamagedActors[i].damage, this.m_DamagedActors[i].actor);
			this.createEffect(this.m_DamagedActors[i].actor, damage);
			this.applyDamage(this.m_DamagedActors[i].actor, damage);
		}
		yield return base.StartCoroutine(this.runEffect());
		yield break;
	}

	private void listUp()
	{
		this.m_DamagedActors.Clear();
		for (int i = 0; i < this.actor.damagedActors.Count; i++)
		{
			if (this.actor.damagedActors[i].actor.isAlive)
			{
				if (this.actor.damagedActors[i].actor.isPlayer != this.actor.isPlayer)
				{
					// isExistList adds a repeated opponent's damage into that opponent's existing
					// entry, so each opponent appears once. Example: hits of 30 and 20 from one
					// opponent make a single entry of 50.
					if (!this.isExistList(this.actor.damagedActors[i]))
					{
						this.m_DamagedActors.Add(new BattleChara.DamagedActors(this.actor.damagedActors[i].actor, this.actor.damagedActors[i].damage));
					}
				}
			}
		}
	}

	private bool getIsDamagedActor()
	{
		for (int i = 0; i < this.actor.damagedActors.Count; i++)
		{
			if (this.actor.damagedActors[i].actor.isPlayer != this.actor.isPlayer)
			{
				return true;
			}
		}
		return false;
	}

	private void applyRate()
	{
		for (int i = 0; i < this.m_DamagedActors.Count; i++)
		{
			// Example: a merged 50 with m_Rate 1.5 becomes 75; fractions are truncated.
			this.m_DamagedActors[i].damage = (int)((float)this.m_DamagedActors[i].damage * this.m_Rate);
		}
	}

	private bool isExistList(BattleChara.DamagedActors damagedActors)
	{
		for (int i = 0; i < this.m_DamagedActors.Count; i++)
		{
			if (this.m_DamagedActors[i].actor.battleId == damagedActors.actor.battleId)
			{
				this.m_DamagedActors[i].damage += damagedActors.damage;
				return true;
			}
		}
		return false;
	}

	private void createEffect(BattleChara target, int damage)
	{
		// An inactive target gets no effect here but still takes damage in applyDamage.
		if (!target.isActive)
		{
			return;
		}
		Vector3 iconPositon = target.getIconPositon();
		LWFSkillSimple lwfeffect = UnityEngine.Object.Instantiate<GameObject>(this.m_Effect.gameObject).GetComponent<LWFSkillSimple>();
		lwfeffect.load();
		lwfeffect.repositionMoveToLwf(iconPositon.x, iconPositon.y);
		if (target.isActive)
		{
			BattleEffectSimple battleNum = this.battleController.battleNum.Damage.getBattleNum(damage);
			lwfeffect.setDamage(battleNum);
			battleNum.repositionMoveToLwf(iconPositon.x, iconPositon.y);
		}
		this.m_EffectList.Add(lwfeffect);
	}

	private void applyDamage(BattleChara target, int damage)
	{
		BattleDefine.Condition condition = target.damageTo(this.actor, damage);
		// Targets that gain a condition from the damage are queued in conditionActors.
		if (condition != BattleDefine.Condition.NONE)
		{
			this.battleController.conditionActors.Add(target);
		}
	}

	private IEnumerator runEffect()
	{
		for (int i = 0; i < this.m_EffectList.Count; i++)
		{
			this.m_EffectList[i].play();
		}
		// Waits on the first effect only; the count check covers the case where every target was
		// inactive and no effect was created.
		while (this.m_EffectList.Count > 0 && this.m_EffectList[0].isPlaying)
		{
			yield return null;
		}
		for (int i = 0; i < this.m_DamagedActors.Count; i++)
		{
			// HP bars animate in parallel, and the wait below follows only the first opponent's
			// bar.
			StartCoroutine(this.m_DamagedActors[i].actor.playHpBar());
		}
		while (!this.m_DamagedActors[0].actor.isFinishHpBarAnim)
		{
			yield return 0;
		}
		for (int i = 0; i < this.m_EffectList.Count; i++)
		{
			UnityEngine.Object.Destroy(this.m_EffectList[i].gameObject);
		}
	}
}
