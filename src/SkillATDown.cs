/*
 * Applies an attack-down debuff to every target chosen by the attached selector. Start clones the
 * configured effect prefab once as a template. runImpl makes one effect per target at that
 * target's icon, each carrying a "down" number. It plays them all and waits, then lowers each
 * target's attack and destroys the clones. When there are no targets, the shared ineffective
 * effect plays instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 全体攻撃ダウンスキル.
/// </summary>
public class SkillATDown : SkillBase
{
	/// <summary>
	/// Template effect loaded in Start; runImpl instantiates copies of it and never plays this
	/// instance directly.
	/// </summary>
	private LWFSkillSimple        m_Effect;
	private List<LWFSkillSimple>  m_EffectList;
	public float                  m_DownRate = 0.0f;
	/// <summary>
	/// When true, inactive targets are not filtered out and still receive the debuff.
	/// </summary>
	public bool                   m_IsEmpty = false;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		selector.skill = this;
		m_Effect       = loadEffectIndex(effectIndex);
		m_EffectList   = new List<LWFSkillSimple>();
	}

    /// <summary>
    /// runImpl
    /// </summary>
	protected override IEnumerator runImpl()
	{
		List<BattleChara> targetList = selector.getTargetList();
		
		if(m_IsEmpty == false)
		{
			// 非アクティブな対象を除外
			targetList.RemoveAll(x => x.isActive == false );
		}
		
		// Reached with zero targets when the selector found none, or when every target was
		// inactive and filtered out.
		if(targetList.Count == 0)
		{
			yield return StartCoroutine(runIneffective());
			yield break;
		}
		
		m_EffectList.Clear();
		
		for(int i=0; i<targetList.Count; i++)
		{
			Vector3     iconPos  = targetList[i].getIconPositon();
			
			// Each clone is loaded and moved to the target's icon, and a down-number effect placed
			// at the same spot is attached to it.
			LWFSkillSimple	ef	= ((GameObject)Instantiate(m_Effect.gameObject)).GetComponent<LWFSkillSimple>();
			ef.load();
			ef.repositionMoveToLwf(iconPos.x, iconPos.y);
			BattleEffectSimple numEf = battleController.battleNum.Down.getBattleNum(skillNum(targetList[i]));
			numEf.repositionMoveToLwf(iconPos.x, iconPos.y);
			
			ef.setDownNum(numEf);
			
			m_EffectList.Add(ef);
		}
		// The debuff is applied only after the animation finishes, so the displayed numbers appear
		// before the stats change.
		yield return StartCoroutine(playEffect());
		
		for(int i=0; i<targetList.Count; i++)
		{
			targetList[i].attackDown(skillNum(targetList[i]));
		}
		
		for(int i=0; i<m_EffectList.Count; i++)
		{
			Destroy(m_EffectList[i].gameObject);
		}
	}
	
	/// <summary>
	/// Plaies the effect.
	/// </summary>
	/// <returns>The effect.</returns>
	private IEnumerator playEffect() 
	{
		for(int i=0; i<m_EffectList.Count; i++)
		{
			m_EffectList[i].play();
		}
	    // Only the first effect's isPlaying is polled; the list is non-empty here because the
	    // zero-target case returned earlier.
	    while(m_EffectList[0].isPlaying) {
	        yield return 0;
	    }
	}

    /// <summary>
    /// skillNum
    /// </summary>
    /// <returns>skillNum.</returns>
    /// <param name="chara">Chara.</param>
	protected virtual int skillNum(BattleChara chara)
	{
		// Ignores chara, so every target loses the same amount: attack 1000 with rate 0.25 gives
		// (int)250.0 = 250.
		return (int)(actor.attack * m_DownRate);
	}
}
