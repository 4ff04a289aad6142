using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 爆弾をセットするスキル.
/// </summary>
public class SkillAddBomb : SkillBase
{
	/// <summary>
	/// 爆弾のスタック.
	/// </summary>
	public SkillStackBomb m_Stack = null;
	
	/// <summary>
	/// カウント.
	/// </summary>
	public int m_Count = 0;
	
	/// <summary>
	/// ダメージの方向.
	/// </summary>
	public bool[] m_Dir = null;

	/// <summary>
	/// ダメージid.
	/// </summary>
	public int m_DamageEffectId = 0;

	/// <summary>
	/// 事前エフェクトid.
	/// </summary>
	public int m_PreviousEffectId = 0;

	/// <summary>
	/// 中心ダメージ.
	/// </summary>
	public int m_PivotDamage = 0;
	
	/// <summary>
	/// 周辺ダメージ.
	/// </summary>
	public int m_OutSideDamage = 0;
	
	public bool m_IsAliveDamage = false;
	
	public bool m_IsAdd = false;
	
	private LWFSkillSimple        m_Effect ;
	private List<LWFSkillSimple>  m_EffectList;
	/// <summary>
	/// ターゲットのリスト.
	/// </summary>
	private List<BattleChara> m_TargetList = null;
	
	/// <summary>
	/// Count this instance.
	/// </summary>
	public int count {
		get {
			return m_Count;
		}
		set {
			m_Count = value;
		}
	}
	
	/// <summary>
	/// Dirs this instance.
	/// </summary>
	public bool[] dir {
		get {
			return m_Dir;
		}
		set {
			m_Dir = value;
		}
	}
	
	/// <summary>
	/// Damages the effect identifier.
	/// </summary>
	public int damageEffectId {
		get {
			return m_DamageEffectId;
		}
		set {
			m_DamageEffectId = value;
		}
	}
	
	/// <summary>
	/// Previouss the effect identifier.
	/// </summary>
	/// <value>The previous effect identifier.</value>
	public int previousEffectId {
		get {
			return m_PreviousEffectId;
		}
		set {
			m_PreviousEffectId = value;
		}
	}
	
	/// <summary>
	/// Pivots the damage.
	/// </summary>
	/// <value>The pivot damage.</value>
	public int pivotDamage {
		get {
			return m_PivotDamage;
		}
		set {
			m_PivotDamage = value;
		}
	}
	
	/// <summary>
	/// Outs the side damage.
	/// </summary>
	/// <value>The out side damage.</value>
	public int outSideDamage {
		get {
			return m_OutSideDamage;
		}
		set {
			m_OutSideDamage = value;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="SkillAddBomb"/> is alive damage.
	/// </summary>
	/// <value><c>true</c> if this instance is alive damage; otherwise, <c>false</c>.</value>
	private bool isAliveDamage {
		get {
			return m_IsAliveDamage;
		}
		set {
			m_IsAliveDamage = value;
		}
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		m_Effect = loadEffectIndex(effectIndex);
		m_EffectList = new List<LWFSkillSimple>();
	}
	
	/// <summary>
	/// 発動する.
	/// </summary>
	protected override IEnumerator runImpl()
	{
		// The effect finishes before bombs are attached.
		yield return StartCoroutine(runEffect());
		
		apply();
	}

	/// <summary>
	/// Runs the effect.
	/// </summary>
	/// <returns>The effect.</returns>
	protected virtual IEnumerator runEffect()
	{
		// The selector list is fetched on each pass. Inactive targets are skipped here and in
		// apply alike.
		for(int i=0; i<selector.getTargetList().Count; i++) {
			BattleChara chara = selector.getTargetList()[i];
      if(chara.isActive == false) continue;
			
			Vector3     iconPos  = chara.getIconPositon();
			
			LWFSkillSimple	effect	= ((GameObject)Instantiate(m_Effect.gameObject)).GetComponent<LWFSkillSimple>();
			effect.load();
			effect.repositionMoveToLwf(iconPos.x, iconPos.y);
			m_EffectList.Add(effect);
	    }
		
		/// 生成していない時.
		if(m_EffectList.Count <= 0) yield break;
		
		// Reached only with at least one effect, which the poll on index 0 relies on.
		for(int i=0; i<m_EffectList.Count; i++) {
			m_EffectList[i].play();
		}
	    while(m_EffectList[0].isPlaying) {
	        yield return 0;
	    }
		
        for (int i = 0; i < m_EffectList.Count; i++)
        {
            Destroy(m_EffectList[i].gameObject);
        }
        m_EffectList.Clear();
	}
	
    /// <summary>
    /// 結果セット処理.
    /// </summary>
	protected virtual void apply()
    {
		for(int i=0; i<selector.getTargetList().Count; i++) {
			BattleChara chara = selector.getTargetList()[i];
			if(chara.isActive == false) continue;
			
			SkillStackBomb[]	skills = chara.getStackSkills<SkillStackBomb>();
			
			SkillStackBomb skill = null;
			
			// Only a bomb planted by the same actor, matched by battleId, is merged into. Bombs
			// from other actors stay separate.
			for(int j=0; j<skills.Length; j++) {
				if(skills[j].actor.battleId == actor.battleId) {
					skill = skills[j];
					
					break;
				}
			}
			
			//見つからなかった時
			//または追加指定の場合
			if(skill == null || m_IsAdd == true) {
				// A new stack is created when there is no matching bomb or when m_IsAdd is set.
				// Each stack carries its own count and damage values.
				SkillStackBomb t_skill = Instantiate(m_Stack) as SkillStackBomb;
				t_skill.actor = actor;
				t_skill.count = count;
				t_skill.damageDir = m_Dir;
				t_skill.damageEffectId = damageEffectId;
				t_skill.previousEffectId = previousEffectId;
				t_skill.outSideDamage = outSideDamage;
				t_skill.pivotDamage = pivotDamage;
				t_skill.isAliveDamage = isAliveDamage;
				chara.stackSkillList.Add(t_skill);
				chara.attachStackSkill(t_skill);
			}
			else {
				// Merging resets the count but accumulates damage. A pivot damage of 10 then 15
				// gives 25.
				skill.count = count;
				skill.outSideDamage += outSideDamage;
				skill.pivotDamage += pivotDamage;
				skill.attach();
			}
			
		}
		
		// Icons are synced only after every target's stacks are updated.
		for(int i=0; i<selector.getTargetList().Count; i++) {
			BattleChara chara = selector.getTargetList()[i];
			if(chara.isActive == false) continue;
			
			chara.thumImage.charaThumbImage.statusInfo.stateIcon.synchro();
			
		}
	}
}
