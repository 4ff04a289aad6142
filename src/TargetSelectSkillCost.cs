using UnityEngine;
using System.Collections;
using calvonor;

/// <summary>
/// SkillTargetSelect_cost スキルコストの範囲で対象を選択クラス.
/// </summary>
public class TargetSelectSkillCost : TargetSelectBase
{
    /// <summary>
    /// コストの上限.
    /// </summary>
    public int m_Top = 0;

    /// <summary>
    /// コストの下限.
    /// </summary>
    public int m_Bottom = 0;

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
	/// ターゲットリスト.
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
		// Selection finishes at once. The coroutine only matches the base signature and ends on
		// its first step.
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
		if (m_IsActorSide) {

		/// 生存している人だけを返す.
		if (m_IsAlive) {
				// When both sides are enabled, player characters come first in the list, then
				// enemies.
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

		// A character with no native skill has no cost to compare and is never selected.
		for(int i=0; i<targetList.Count; i++) {
	    if (null == targetList[i].skillNative) {
			continue;
		}

		int cost = targetList[i].skillNative.getManaCost();
		
		// Both bounds are inclusive. With m_Bottom 2 and m_Top 4, costs 2, 3 and 4 pass. If
		// m_Bottom is greater than m_Top, nothing passes.
		if(!(m_Bottom <= cost && cost <= m_Top))	continue;
		
		m_TargetList.Add(targetList[i]);
		}
	}
}
