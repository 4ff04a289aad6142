/*
 * Picks the single character whose skill mana cost is lowest among the candidates from the chosen
 * sides. select stores the result in m_Target, and getTarget and getTargetList read it afterwards.
 * Ties are broken at random. When no candidate exists and m_IsHpZeroTarget is set, a fallback
 * character is used instead.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ターゲットセレクト.
/// 現在場に出ているキャラクターのなかから指定されたパラメータでソートして最も小さな値を持つターゲットを1匹選択する.
/// </summary>
public class TargetSelectSmallSkillCost : TargetSelectBase
{
	/// <summary>
	/// 味方ターゲット.
	/// </summary>
	public bool m_IsActorSide = false;
	
	/// <summary>
	/// 敵ターゲット.
	/// </summary>
	public bool m_IsEnemySide = false;
	
	/// <summary>
	/// 生存しているキャラのみ対象.
	/// </summary>
	public bool m_IsAlive = false;
	
	/// <summary>
	/// 対象がいない場合にキャラを返す.
	/// </summary>
	public bool m_IsHpZeroTarget = false;
	
	/// <summary>
	/// ターゲット.
	/// </summary>
	private BattleChara m_Target = null;
	
	/// <summary>
	/// ターゲットを選択する.
	/// </summary>
	public override IEnumerator select() {
		selectTarget();
		yield break;
	}

	/// <summary>
	/// Gets the target list.
	/// </summary>
	/// <returns>The target list.</returns>
	public override System.Collections.Generic.List<BattleChara> getTargetList()
    {
		System.Collections.Generic.List<BattleChara> targets = new System.Collections.Generic.List<BattleChara>();
		
		// A fresh list is built on each call; it is empty rather than holding null when nothing
		// was selected.
		if(null == m_Target) return targets;
		
		targets.Add(m_Target);
		
		return targets;
	}
	
	/// <summary>
	/// Gets the target.
	/// </summary>
	/// <returns>The target.</returns>
	public override BattleChara getTarget()
    {
		return m_Target;
	}
	
	/// <summary>
	/// Selects the target.
	/// </summary>
	private void selectTarget()
    {
		System.Collections.Generic.List<BattleChara> targetList = new System.Collections.Generic.List<BattleChara>();
		
		//味方側のターゲットにチェック
		if (m_IsActorSide) {
			// With m_IsAlive the deck's aliveList is used directly; otherwise existList is used,
			// skipping characters whose isActive is false.
			if(m_IsAlive) {
				targetList.AddRange(playerDeck.aliveList);
			}
			else {
				for(int i=0; i<playerDeck.existList.Count; i++)
                {
					BattleChara target = playerDeck.existList[i];
					if (false == target.isActive) continue;
					targetList.Add(target);
				}
			}
		}
		
		//敵側のターゲットにチェック
		if(m_IsEnemySide) {
			if(m_IsAlive) {
				targetList.AddRange(enemyDeck.aliveList);
			}
			else {
				for(int i=0; i<enemyDeck.existList.Count; i++) {
					BattleChara target = enemyDeck.existList[i];
					if (false == target.isActive) continue;
					targetList.Add(target);
				}
			}
		}

		// Holds every candidate sharing the current lowest cost. It is reset whenever a strictly
		// lower cost appears.
		System.Collections.Generic.List<BattleChara> ties = new System.Collections.Generic.List<BattleChara>();
		BattleChara target1 = null;
		
		// E.g. costs A=3, B=1, C=1: A starts the run, B is lower so ties becomes [B], C equals B
		// so ties becomes [B, C], and one of those two is picked at random.
		for(int i=0; i<targetList.Count; i++)
        {
			BattleChara target2 = targetList[i];
			
			if(null == target1)
            {
				target1 = target2;
				
				ties.Add(target2);
			}
			else
            {
				int value1 = getCost(target1);
				int value2 = getCost(target2);
				
				if(value1 == value2)
                {
					ties.Add(target2);
				}
				else if (value2 < value1)
                {
					ties.Clear();
					target1 = target2;
					ties.Add(target1);
				}
			}
		}
		
		if(1 < ties.Count)
        {
            int tieNum = RandomWrapper.Range(0, ties.Count);
            target1 = ties[tieNum];
		}
		
		//対象がいない場合
		if(null == target1 && m_IsHpZeroTarget == true)
        {
			// If both sides are enabled, the enemy fallback below runs second and replaces this
			// one.
			if (m_IsActorSide == true) {
				target1 = skill.actor;
			}
			if (m_IsEnemySide == true) {
				target1 = battleController.getExistCardData(skill.actor.deck.targetIndex);
			}
		}
		
		m_Target = target1;
	}

	private int getCost(BattleChara chara)
    {
		// A character with no skill counts as cost 0, so it ties with or beats any character whose
		// cost is above 0.
		if (null == chara.skillNative) {
			return 0;
		}
		
		return chara.skillNative.getManaCost();
	}
}
