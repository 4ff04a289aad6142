/*
 * Gathers the living deck members whose card id is in m_PumpkinIds and sums their levels. It
 * counts how many distinct pumpkin kinds other than m_AGiantCardId are present. That count, capped
 * at 4, chooses the selector. When the count reaches m_OnlyEnemySideNum, damage stops hitting the
 * actor's own side. Damage scales with the summed level, and once the total reaches
 * m_BombAddTotalLv a bomb with pivot and outer damages is added through m_AddBomb.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

// ジャック・オ・ランタン
public class Skill4026 : SkillOnceDamage
{
	public SelectorSelectBase m_SelectorSelect;
	public SkillAddBomb m_AddBomb;

	public int m_AGiantCardId;

	public List<int> m_PumpkinIds;

	public int m_BombAddTotalLv;

	public int m_OnlyEnemySideNum;

	public int m_BombDamageDivide;

	public int m_BombDamageCount;
	public bool[] m_BombDir;
	public int m_BombDamageEffectIdIndex;

	public int m_PreviousEffectIndex;
	LWFSkillSimple m_PreviousEffect;

	public float m_MinimumRate;
	public float m_OutSideRate;
	public float m_PivotRate;

	/// <summary>
	/// Filled by listUp on each run; getPumpkinTypeNum and getIsCardId read it, so listUp must run
	/// before them.
	/// </summary>
	List<BattleChara> m_TargetList;
	int m_TotalLevel;

	protected override void Start()
	{
		base.Start();
		m_SelectorSelect.initialize(actor);
		m_TargetList = new List<BattleChara>();
		m_AddBomb.actor = actor;
		m_AddBomb.skillEntity = skillEntity;
		m_PreviousEffect = loadEffectIndex(m_PreviousEffectIndex);
	}
	
	protected override IEnumerator runImpl()
	{
		listUp();
		selectSelector();
		yield return StartCoroutine(selector.select());
		yield return StartCoroutine(runPrevious());
		// By default the skill also damages the actor's side and plays empty effects; only enough
		// pumpkin kinds turn both off.
		m_IsActorSideDamage = true;
		m_IsEmptyEffect = true;
		if(m_OnlyEnemySideNum <= getPumpkinTypeNum())
		{
			m_IsActorSideDamage = false;
			m_IsEmptyEffect = false;
		}
		yield return StartCoroutine(base.runImpl());
		if(m_TotalLevel >= m_BombAddTotalLv)
		{
			yield return StartCoroutine(addBomb());
		}
	}

	private void selectSelector()
	{
		int num = getPumpkinTypeNum();
		num = Mathf.Min(4,num);
		selector = m_SelectorSelect.select(num);
	}

	private int getPumpkinTypeNum()
	{
		List<int> cardIdList = new List<int>();
		// Seeding the list with m_AGiantCardId keeps that card out of the count, and a repeated
		// card id counts once. E.g. ids A, B, B and the giant give 2.
		cardIdList.Add(m_AGiantCardId);
		int ret = 0;
		for(int i = 0;i < m_TargetList.Count; i ++)
		{
			int cardId = m_TargetList[i].cardEntity.cardId;
			if(!m_PumpkinIds.Contains(cardId))
			{
				continue;
			}
			if(cardIdList.Contains(cardId))
			{
				continue;
			}
			cardIdList.Add(cardId);
			ret ++;
		}
		return ret;
	}
	private void listUp()
	{
		m_TargetList.Clear();
		m_TotalLevel = 0;
		for(int i = 0;i < actor.deck.aliveList.Count;i ++)
		{
			BattleChara chara = actor.deck.aliveList[i];
			int cardId = chara.cardEntity.cardId;
			if(!m_PumpkinIds.Contains(cardId))
			{
				continue;
			}
			m_TotalLevel += chara.cardData.lv;
			m_TargetList.Add(chara);
		}
	}
	private bool getIsCardId(int i_CardId)
	{
		for(int i = 0;i < m_TargetList.Count; i ++)
		{
			if(m_TargetList[i].cardEntity.cardId == i_CardId)
			{
				return true;
			}
		}
		return false;
	}
	private IEnumerator runPrevious()
	{
		Vector3 iconPos = battleController.getExistCardData(actor.deck.targetIndex).getIconPositon();
		LWFSkillSimple ef = null;
		ef = (Instantiate(m_PreviousEffect.gameObject) as GameObject).GetComponent<LWFSkillSimple>();
		ef.load();
		ef.repositionMoveToLwf(iconPos.x,iconPos.y);

		ef.play();
		while(ef.isPlaying)
		{
			yield return 0;
		}
		UnityEngine.Object.Destroy(ef.gameObject);
	}
	private IEnumerator addBomb()
	{
		m_AddBomb.selector = selector;
		m_AddBomb.count = m_BombDamageCount;
		m_AddBomb.pivotDamage = bombDamage(true);
		m_AddBomb.outSideDamage = bombDamage(false);
		m_AddBomb.dir = m_BombDir;
		m_AddBomb.damageEffectId = skillEntity.effect[m_BombDamageEffectIdIndex];
		yield return StartCoroutine(m_AddBomb.subrogate());
	}

	protected override int skillDamage (BattleChara target)
	{
		if(m_TotalLevel == 0)
		{
			return 0;
		}
		// The level is an int divided by a float rate. E.g. attack 100, level 12 and rate 4 give
		// 100 * 3 = 300.
		return (int)(actor.attack * (m_TotalLevel / m_DamageRate));
	}
	private int bombDamage(bool isPivot)
	{
		float rate = m_MinimumRate;
		if(m_TotalLevel == 0)
		{
			float moveRate = 0;
			moveRate = isPivot ? m_PivotRate : m_OutSideRate;
			return (int)(actor.attack * m_MinimumRate * moveRate);
		}
		// E.g. minimum 1, total level 6 and divide 3 give rate 3. With attack 100 and pivot rate
		// 1.5 the result is 450.
		rate += (float)m_TotalLevel / (float)m_BombDamageDivide;
		return isPivot ? (int)(rate * actor.attack * m_PivotRate) : (int)(rate * actor.attack * m_OutSideRate);
	}
}
