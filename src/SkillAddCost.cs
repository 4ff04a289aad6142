using UnityEngine;
using System.Collections;

/// <summary>
/// SkillAddCost クラス.
/// </summary>
public class SkillAddCost : SkillBase
{
	/// <summary>
	/// 加算コスト.
	/// </summary>
	public int m_AddCost = 0;
	
	/// <summary>
	/// Effect.
	/// </summary>
	protected LWFSkillSimple m_Effect;

	/// <summary>
	/// Effects the list.
	/// </summary>
	protected System.Collections.Generic.List<LWFSkillSimple> m_EffectList;

	/// <summary>
	/// ターゲットのリスト.
	/// </summary>
	protected System.Collections.Generic.List<BattleChara> m_TargetList;

	/// <summary>
	/// Start this instance.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		selector.skill = this;
		m_Effect       = loadEffectIndex( effectIndex );
		m_EffectList   = new System.Collections.Generic.List<LWFSkillSimple>();
	}
	
	/// <summary>
	/// Runs the impl.
	/// </summary>
	protected override IEnumerator runImpl()
	{
		m_TargetList  = selector.getTargetList();
		
		// An empty target list, a null entry, or a reduction on targets already at cost 0 each
		// play the ineffective effect instead.
		if(m_TargetList.Count <= 0)
        {
			yield return StartCoroutine(runIneffective());
			yield break;
		}
		
		// A single null entry makes the whole skill ineffective.
		if(checkNull())
        {
			yield return StartCoroutine(runIneffective());
			yield break;
		}
		
		// True only when no target has a cost above 0. Targets without a native skill do not
		// count.
		if(isTargetCostZero() == true && m_AddCost < 0)
		{
			yield return StartCoroutine(runIneffective());
			yield break;
		}
		
		createEffect();
		yield return StartCoroutine(runEffect());
		
		apply();
	}

	/// <summary>
	/// Creates the effect.
	/// </summary>
	protected void createEffect()
    {
		m_EffectList.Clear();
		for(int i=0; i<m_TargetList.Count; i++)
        {
			Vector3     iconPos  = m_TargetList[i].getIconPositon();
			
			LWFSkillSimple	effect	= ((GameObject)Instantiate(m_Effect.gameObject)).GetComponent<LWFSkillSimple>();
			effect.load();
			effect.repositionMoveToLwf(iconPos.x, iconPos.y);
			m_EffectList.Add(effect);
		}
	}
	
	/// <summary>
	/// Runs the effect.
	/// </summary>
	protected IEnumerator runEffect()
    {
		for(int i=0; i<m_EffectList.Count; i++) {
			m_EffectList[i].play();
		}
	    // Only the last effect is polled. All effects start together.
	    while(m_EffectList[m_EffectList.Count - 1].isPlaying) {
	        yield return 0;
	    }
		
		for(int i=0; i<m_EffectList.Count; i++) {
			Destroy(m_EffectList[i].gameObject);
		}
	}
	
	/// <summary>
	/// Apply this instance.
	/// </summary>
	protected void apply()
    {
		for(int i=0; i<m_TargetList.Count; i++)
        {
			BattleChara target = m_TargetList[i];
			
			// A target without a native skill has no cost to change.
			if(null == target.skillNative) {
				continue;
			}

			int cost = addCost(target);

			target.addSkillCost(cost);
		}
	}

	/// <summary>
	/// Determines whether this instance is target cost zero.
	/// </summary>
	/// <returns><c>true</c> if this instance is target cost zero; otherwise, <c>false</c>.</returns>
	protected bool isTargetCostZero()
    {
		for(int i=0; i < m_TargetList.Count; i++)
		{
			if(null == m_TargetList[i].skillNative) {
				continue;
			}
			
			if( m_TargetList[i].skillNative.getManaCost() > 0) {
				return false;
			}
		}

		return true;
	}
	
	/// <summary>
	/// Checks the nulll.
	/// </summary>
	/// <returns><c>true</c>, if nulll was checked, <c>false</c> otherwise.</returns>
	protected bool checkNull()
    {
		for(int i=0; i<m_TargetList.Count; i++)
		{
			if(null == m_TargetList[i]) return true;
		}
		return false;
	}
	
	/// <summary>
	/// Adds the cost.
	/// </summary>
	/// <returns>The cost.</returns>
	/// <param name="chara">Chara.</param>
	protected virtual int addCost(BattleChara chara)
    {
		// コストが0未満にならないようにする
		if (chara.skillNative.getManaCost() + m_AddCost < 0) {
			// Clamps the result at 0. Cost 2 with m_AddCost -5 adds -2.
			return -chara.skillNative.getManaCost();
		}
		
		// 通常は加算コスト
		return m_AddCost;
	}
}
