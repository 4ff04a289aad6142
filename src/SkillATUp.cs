/*
 * Raises the attack of every active target chosen by the attached selector, with an effect and an
 * "up" number over each target's icon. runImpl creates the effects, plays them and waits, applies
 * the increase, then destroys them. The amount is either a value set from outside through
 * attackValue or a share of the actor's attack, capped in both cases. targetList queries the
 * selector again on every access, so the creation and apply steps each work from a fresh list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 攻撃力アップスキル.
/// </summary>
public class SkillATUp : SkillBase
{
	/// <summary>
	/// Template effect loaded in Start; createEffect clones it once per target.
	/// </summary>
	private LWFSkillSimple m_Effect ;
	private List<LWFSkillSimple> m_EffectList;
    
    public float m_UpRate = 0.0f;
    /// <summary>
    /// When true, targetList keeps inactive characters.
    /// </summary>
    public bool m_IsEmpty = false;
	
    /// <summary>
    /// 攻撃力上昇値.
    /// 0の場合、使用者の攻撃力から計算する.
    /// </summary>
	private int m_AttackValue = 0;

	/// <summary>
	/// Start this instance.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		selector.skill = this;
		m_Effect = loadEffectIndex(effectIndex);
	}
	
	/// <summary>
	/// ターゲットリストを取得.
	/// </summary>
	/// <value>The target list.</value>
	private List<BattleChara> targetList
    {
		get
        {
			// A new query runs on each property read. If the selector's state changes between
			// createEffect and apply, the two steps may see different targets.
			List<BattleChara> ret = selector.getTargetList();
			
			if(m_IsEmpty == false)
            {
                //死んでいる対象かどうか
				ret.RemoveAll(x => x.isActive == false );
            }
			
			return ret;
		}
	}

	/// <summary>
	/// isActive
	/// </summary>
	/// <returns>isActive.</returns>
	/// <param name="chara">Chara.</param>
	private bool isActive(BattleChara chara) {
		return chara.isActive;
	}
	
    /// <summary>
    /// attackValue
    /// </summary>
	public int attackValue {
		get {
			return m_AttackValue;
		}
		set {
			m_AttackValue = value;
		}
	}
	
	/// <summary>
	/// 実行処理.
	/// </summary>
	protected override IEnumerator runImpl()
	{
		// Uses the filtered list, so having only inactive targets also leads to the ineffective
		// effect.
		if(targetList.Count == 0)
        {
			yield return StartCoroutine(runIneffective());
			yield break;
		}
		
		createEffect();
		
		yield return StartCoroutine(playEffect());
		
		apply();
		
		deleteEffect();
        
        // Clearing the override means a value set through attackValue applies to this run only;
        // later runs fall back to the rate-based amount.
        attackValue = 0;
	}
	
    /// <summary>
    /// エフェクト生成.
    /// </summary>
	private void createEffect()
	{
		m_EffectList = new List<LWFSkillSimple>();
		
        foreach (BattleChara target in targetList)
        {
            Vector3 iconPos = target.getIconPositon();
            LWFSkillSimple effect = ((GameObject)Instantiate(m_Effect.gameObject)).GetComponent<LWFSkillSimple>();

            effect.load();
            effect.repositionMoveToLwf(iconPos.x, iconPos.y);
			// The same skillNum value is shown over every target, because the amount does not
			// depend on the target.
			BattleEffectSimple numEf = battleController.battleNum.Up.getBattleNum(skillNum);
            numEf.repositionMoveToLwf(iconPos.x, iconPos.y);
            
            effect.setUpNum(numEf);
            
            m_EffectList.Add(effect);
        }
	}
	
	/// <summary>
	/// Plaies the effect.
	/// </summary>
	/// <returns>The effect.</returns>
	private IEnumerator playEffect()
	{
        foreach (LWFSkillSimple effect in m_EffectList)
        {
            effect.play();
        }
	    // Waits only on the first clone; createEffect added at least one, because runImpl already
	    // returned when the list was empty.
	    while(m_EffectList[0].isPlaying) {
	        yield return 0;
	    }
	}

	/// <summary>
	/// 攻撃力を上昇させる.
	/// </summary>
	private void apply()
	{
		// Read once so every target gets an identical increase.
		int num = skillNum;
        foreach (BattleChara target in targetList)
        {
            target.attackUp(num);
        }
	}
	
	/// <summary>
	/// エフェクト削除.
	/// </summary>
	private void deleteEffect()
	{
        foreach (LWFSkillSimple effect in m_EffectList)
        {
            Destroy(effect.gameObject);
        }
        m_EffectList.Clear();
	}

    protected virtual int skillNum
    {
        get
        {
            // Zero selects the rate path, e.g. attack 800 with rate 0.3 gives (int)240.0 = 240.
            // Any non-zero override is used as-is.
            if (attackValue == 0)
            {
                int num = (int)(actor.attack * m_UpRate);
                // Both paths are capped at BattleDefine.ATTACK_MAX, so a large rate or override
                // cannot exceed it.
                return Mathf.Min(BattleDefine.ATTACK_MAX, num);
            }
            else
            {
                return Mathf.Min(BattleDefine.ATTACK_MAX, attackValue);
            }
        }
    }
}
