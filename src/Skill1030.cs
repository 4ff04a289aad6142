/*
 * Grants each active target a damage-mitigation stack skill, after playing one effect over each
 * target's icon. runImpl gets the selector's targets, falls back to runIneffective when the list
 * is null or empty, waits for runEffect, then calls apply on the targets that are still active.
 * apply creates a stack from the m_Stack prefab only when the character has none, and otherwise
 * overwrites the one it already has.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 原本のダメージを緩和生存術
/// </summary>
public class Skill1030 : SkillBase
{
    #region MemberVariables

    private LWFSkillSimple m_Effect;
    private List<LWFSkillSimple> m_EffectList;

    /// <summary>
    /// Prefab that apply copies once per character; count, rate and actor are set on each copy,
    /// never on this asset.
    /// </summary>
    public SkillStackDamageMitigation m_Stack;

    public float m_Rate;
    public int m_Count;

    #endregion // MemberVariables

    #region Methods

    protected override void Start()
    {
        base.Start();
        m_Effect = loadEffectIndex(effectIndex);
        m_EffectList = new List<LWFSkillSimple>();
        selector.skill = this;
    }

    protected override IEnumerator runImpl()
    {
        var targetList = selector.getTargetList();

        // スキル発動できない場合の処理
        if (targetList == null)
        {
            yield return StartCoroutine(runIneffective());
            yield break;
        }
        if (targetList.Count <= 0)
        {
            yield return StartCoroutine(runIneffective());
            yield break;
        }

        yield return StartCoroutine(runEffect(targetList));

        for (int i = 0; i < targetList.Count; i++)
        {
            // Characters that became inactive while the effect played get no stack, matching
            // runEffect, which also skips inactive ones.
            if (!targetList[i].isActive) { continue; }

            apply(targetList[i]);
        }
    }


    /// <summary>
    /// 効果実行
    /// </summary>
    private void apply(BattleChara chara)
    {
        var skill = chara.getStackSkill<SkillStackDamageMitigation>();

        // キャラがスキルをもっていなければ生成
        if (skill == null)
        {
            var stackSkill = Instantiate( m_Stack ) as SkillStackDamageMitigation;
            stackSkill.actor = actor;
            // The stored count is one more than m_Count, so m_Count 2 gives a stack with count 3;
            // the refresh branch uses the same offset.
            stackSkill.count = m_Count + 1;
            stackSkill.rate = m_Rate;
            
            chara.stackSkillList.Add(stackSkill);
            chara.attachStackSkill(stackSkill);
        }
        else
        {
            // A refresh replaces count, rate and actor instead of adding to them, then attaches
            // the existing stack again.
            skill.count = m_Count + 1;
            skill.rate  = m_Rate;
            skill.actor = actor;
            skill.attach();
        }

    }


    /// <summary>
    /// 演出あり実行
    /// </summary>
    private IEnumerator runEffect(List<BattleChara> list)
    {
        // m_EffectList is a field reused on every run, so it is emptied before the new clones are
        // added.
        m_EffectList.Clear();

        for (int i = 0; i < list.Count; i++)
        {
            if (!list[i].isActive) { continue; }
            var iconPos = list[i].getIconPositon();
            var ef = (Instantiate(m_Effect.gameObject) as GameObject).GetComponent<LWFSkillSimple>();

            ef.load();
            ef.repositionMoveToLwf(iconPos.x, iconPos.y);

            m_EffectList.Add(ef);
        }

        // All clones start together, but only the first clone decides when the wait ends; every
        // clone is destroyed once it stops.
        foreach (var ef in m_EffectList)
        {
            ef.play();
        }

        // エフェクトがなければ終了
        if (m_EffectList.Count <= 0) { yield break; }

        // 終了待ち
        while (m_EffectList[0].isPlaying)
        {
            yield return 0;
        }

        foreach (var ef in m_EffectList)
        {
            Destroy(ef.gameObject);
        }
    }

    #endregion // Methods
}
