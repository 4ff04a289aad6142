using UnityEngine;
using System.Collections;


/// <summary>
/// ターゲットセレクト.
/// 現在場に出ているキャラクターのなかから指定されたパラメータでソートして最も小さな値を持つターゲットを1匹選択する.
/// </summary>
public class TargetSelectSmallHp : TargetSelectBase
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
	/// 全員死亡の場合にも対象を返す.
	/// </summary>
	public bool m_IsHpZeroTarget = false;
	
	/// <summary>
	/// ターゲットのリスト.
	/// </summary>
	private System.Collections.Generic.List<BattleChara> m_TargetList = null;
	
	/// <summary>
	/// 選択したキャラ.
	/// </summary>
	private BattleChara m_SelectChara = null;
	
	/// <summary>
	/// ターゲットを選択する.
	/// </summary>
	public override IEnumerator select() {
		createList();
		m_SelectChara = search;
		yield break;
	}
	
	/// <summary>
	/// ターゲットを返す.
	/// </summary>
	/// <returns>The target.</returns>
	public override BattleChara getTarget() {
		return m_SelectChara;
	}

	/// <summary>
	/// ターゲットリストを返す.
	/// </summary>
	/// <returns>The target list.</returns>
	public override System.Collections.Generic.List<BattleChara> getTargetList() {
		// Always returns one element, which may be null.
		System.Collections.Generic.List<BattleChara> target = new System.Collections.Generic.List<BattleChara>();
		target.Add(m_SelectChara);
		return target;
	}

	/// <summary>
	/// Creates the list.
	/// </summary>
	private void createList() {
		m_TargetList = new System.Collections.Generic.List<BattleChara>();
		//味方側のターゲットにチェック
		if (m_IsActorSide) {
			m_TargetList.AddRange(playerDeck.existList);
		}
		//敵側のターゲットにチェック
		if(m_IsEnemySide) {
			m_TargetList.AddRange(enemyDeck.existList);
		}
	}

	/// <summary>
	/// 探索.
	/// </summary>
	/// <value>The search.</value>
	private BattleChara search {
		get {
			BattleChara ret = null;
			System.Collections.Generic.List<BattleChara> ties = new System.Collections.Generic.List<BattleChara>();
			
			// Characters with hp 0 or below are always skipped. There is no flag to include them.
			for(int i = 0; i < m_TargetList.Count; i++) {
				//死亡
				if (m_TargetList[i].hp <= 0) continue;
				
				if(ret == null) {
					ret = m_TargetList[i];
					ties.Add(ret);
				}
				else if (m_TargetList[i].hp == ret.hp) {
					ties.Add(m_TargetList[i]);
				}
				else if (m_TargetList[i].hp < ret.hp) {
					ties.Clear();
					ret = m_TargetList[i];
					ties.Add(ret);
				}
			}
			
			// Equal lowest hp is broken at random among the tied characters.
			if(1 < ties.Count) {
				ret = ties[RandomWrapper.Range(0, ties.Count)];
			}
			
			//全員死亡の場合
			if(ret == null && m_IsHpZeroTarget == true) {
				// Reached only when nobody has hp above 0. Falls back to the existing card at the
				// actor deck's targetIndex.
				ret = battleController.getExistCardData(skill.actor.deck.targetIndex);
			}
			
			return ret;
		}
	}
}
