using UnityEngine;
using System.Collections;

/// <summary>
/// ターゲットセレクト.
/// 現在場に出ているキャラクターのなかから指定されたパラメータでソートして最も小さな値を持つターゲットを1匹選択する
/// </summary>
public class TargetSelectSmallAT : TargetSelectBase
{
    /// <summary>
    /// 味方ターゲット
    /// </summary>
    public bool m_IsActorSide = false;
    
    /// <summary>
    /// 敵ターゲット.
    /// </summary>
    public bool m_IsEnemySide = false;
    
    /// <summary>
    /// 自分を含む.
    /// </summary>
    public bool m_IsMine = false;
    
    /// <summary>
    /// 生存しているキャラのみ対象.
    /// </summary>
    public bool m_IsAlive = false;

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
		// Always returns one element, and that element is null when search found no one.
		System.Collections.Generic.List<BattleChara> target = new System.Collections.Generic.List<BattleChara>();
		target.Add(m_SelectChara);
		return target;
	}

	/// <summary>
	/// Creates the list.
	/// </summary>
	private void createList() {
		// Rebuilt on every select from every existing character. Unlike the cost pickers, no
		// isActive filter is applied.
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
			
			// Dead characters are skipped only when m_IsAlive is set. The caster is skipped unless
			// m_IsMine is set.
			foreach (BattleChara chara in m_TargetList) {
				//死亡.
				if (m_IsAlive && chara.hp <= 0) continue;
				//自分.除外
				if (m_IsMine != true && chara.battleId == skill.actor.battleId) continue;
				
				// The first candidate seeds the minimum. Equal attack joins the tie list, and a
				// lower attack restarts it.
				if(ret == null) {
					ret = chara;
					ties.Add(ret);
				}
				else if (chara.attack == ret.attack) {
					ties.Add(chara);
				}
				else if (chara.attack < ret.attack) {
					ties.Clear();
					ret = chara;
					ties.Add(ret);
				}
			}
			// Ties are broken at random. With attacks 5, 5 and 8, each 5 has a one-in-two chance.
			if(1 < ties.Count) {
				ret = ties[RandomWrapper.Range(0, ties.Count)];
			}
			
			// Null when every character was filtered out.
			return ret;
		}
	}
}
