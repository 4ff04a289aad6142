/*
 * Selects alive characters from the player deck, the enemy deck or both whose hpRate lies within
 * the inclusive range m_Bottom to m_Top. select clears and rebuilds m_TargetList on each call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TargetSelectMultiHpRate : TargetSelectBase
{
    // 選択範囲
    public float m_Top      = 1f;
    public float m_Bottom   = 0f;

    // 選択する側
    public bool m_IsActorSide = false;
    public bool m_IsEnemySide = false;

    private List<BattleChara> m_TargetList;



    protected override void Start()
    {
        base.Start();

        m_TargetList = new List<BattleChara>();
    }


    public override IEnumerator select()
    {
        createList();

        yield break;
    }


    public override List<BattleChara> getTargetList()
    {
        return m_TargetList;
    }


    private void createList()
    {
        m_TargetList.Clear();

        // 選択候補
        List<BattleChara> selectList = new List<BattleChara>();

        // 味方
        if (m_IsActorSide)
        {
            selectList.AddRange(playerDeck.aliveList);
        }

        // 敵方
        if (m_IsEnemySide)
        {
            selectList.AddRange(enemyDeck.aliveList);
        }


        for (int i = 0; i < selectList.Count; ++i)
        {
            float hpRate = selectList[i].hpRate;
            // Both ends are inclusive: with m_Bottom 0 and m_Top 0.5, a character at exactly 0.5
            // is kept, and if m_Bottom exceeds m_Top nothing passes.
            if ((m_Bottom <= hpRate) && 
                (hpRate <= m_Top))
            {
                m_TargetList.Add(selectList[i]);
            }
        }
    }
}
