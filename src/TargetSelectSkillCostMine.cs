/*
 * Selects targets by comparing each candidate's skill mana cost with the cost of the skill user's
 * own skill. select rebuilds the list from the chosen sides, then keeps those on the wanted side
 * of that cost, and getTargetList returns the stored list itself.
 */
using UnityEngine;
using System.Collections;

public class TargetSelectSkillCostMine : TargetSelectBase
{
	public bool m_IsActorSide = false;
	public bool m_IsEnemySide = false;
	public bool m_IsAlive = false;
	/// <summary>
	/// true keeps candidates whose cost is at least the user's, false keeps those at most the
	/// user's. An equal cost passes in both modes.
	/// </summary>
	public bool isMore = false;
	
	/// <summary>
	/// Created in Start and cleared at each createList, so select must not run before Start.
	/// </summary>
	private System.Collections.Generic.List<BattleChara> m_TargetList = null;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	protected override void Start() {
		base.Start();
		m_TargetList = new System.Collections.Generic.List<BattleChara>();
	}
	
	/// <summary>
	/// Selects the target.
	/// </summary>
	public override IEnumerator select() {
		createList();
		yield break;
	}

	/// <summary>
	/// ターゲットリストを返す.
	/// </summary>
	/// <returns>The target list.</returns>
	public override System.Collections.Generic.List<BattleChara> getTargetList()
	{
		return m_TargetList;
	}
	
	/// <summary>
	/// Creates the list.
	/// </summary>
	public void createList()
	{
		/// 対象を格納するリスト.
		m_TargetList.Clear();
	
		/// 元になるリスト.
		System.Collections.Generic.List<BattleChara> targetList = new System.Collections.Generic.List<BattleChara>();
	
		/// 味方側のターゲットにチェック.
		if(m_IsActorSide) {

		/// 生存している人だけを返す.
		if (m_IsAlive) {
				// With m_IsAlive the deck's aliveList is taken as-is; otherwise existList is used
				// with inactive members skipped.
				targetList.AddRange(playerDeck.aliveList);
		}
		else {
			for (int i = 0; i < playerDeck.existList.Count; i++) {
		/// 非アクティブの人を除外.
		if (false == playerDeck.existList[i].isActive) continue;
					targetList.Add(playerDeck.existList[i]);
				}
			}
		}
	
		/// 敵側のターゲットにチェック.
		if(m_IsEnemySide) {

		/// 生存している人だけを返す.
		if (m_IsAlive) {
				targetList.AddRange(enemyDeck.aliveList);
		}
		else {
			for (int i = 0; i < enemyDeck.existList.Count; i++) {
		/// 非アクティブの人を除外.
		if (false == enemyDeck.existList[i].isActive) continue;
					targetList.Add(enemyDeck.existList[i]);
				}
			}
		}
	
		// If the user has no skill there is nothing to compare against, so the list stays empty
		// after the Clear above.
		if (null == skill.actor.skillNative) {
			return;
		}
		int skillCost = skill.actor.skillNative.getManaCost();
	
		for(int i=0; i<targetList.Count; i++) {
	    // Candidates without a skill are never selected.
	    if (null == targetList[i].skillNative) {
			continue;
		}
	
		int cost = targetList[i].skillNative.getManaCost();
	
		// E.g. with user cost 5, a cost-7 target is kept only when isMore is true and a cost-3
		// target only when it is false.
		if(isMore) {
			if(!(skillCost <= cost))	continue;
			
			m_TargetList.Add(targetList[i]);	
		}
		else {
			if(!(skillCost >= cost))	continue;
			
			m_TargetList.Add(targetList[i]);	
		}
		
		}
	}
}
