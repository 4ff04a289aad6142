/*
 * Builds a cross-shaped target set through a pivot slot: its vertical line, its horizontal line,
 * or both. createList resets the list, fixes the pivot, and appends the vertical cells before the
 * horizontal ones. The horizontal pass then skips anything already collected.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TargetSelectMultiOfCross : TargetSelectBase
{
    // 選択範囲
    public bool m_IsVertical    = false;
    public bool m_IsHorizontal  = false;

    // 基準
    public bool m_IsAttackTargetPivot = false;

    private int m_TargetIndex;
    private List<BattleChara> m_TargetList;


    public override IEnumerator select()
    {
        createList();

        yield break;
    }


    /// <summary>
    /// Returns null until select has run once, because the list is only created in createList.
    /// </summary>
    public override List<BattleChara> getTargetList()
    {
        return m_TargetList;
    }


    // 対象を追加していく
    private void createList()
    {
        setTargetIndex();

        // 対象リスト初期化
        m_TargetList = new List<BattleChara>();

        if(m_IsVertical)
        {
            // The vertical pass runs first so that the horizontal pass can skip cells already in
            // m_TargetList, such as the pivot.
            m_TargetList.AddRange(getVerticalTarget());
        }

        if(m_IsHorizontal)
        {
            m_TargetList.AddRange(getHorizontalTarget());
        }
      
    }


    // 縦列の対象
    private List<BattleChara> getVerticalTarget()
    {
        List<BattleChara> list = new List<BattleChara>();
        BattleChara target  = null;
     
        // 上方向
        for (int i = 0; true; i -= BattleDefine.LINE_CHARA_NUM)
        {
            if (checkIndexOutRange(i))
            {
                break;
            }

            target = battleController.getExistCardData(m_TargetIndex + i);
            if (!m_TargetList.Contains(target))
            {
                list.Add(target);
            }
        }

        // 下方向
        for(int i = 3; true; i += BattleDefine.LINE_CHARA_NUM)
        {
            if (checkIndexOutRange(i))
            {
                break;
            }

            target = battleController.getExistCardData(m_TargetIndex + i);
            if (!m_TargetList.Contains(target))
            {
                list.Add(target);
            }
        }

        return list;
    }

    // 横列の対象
    private List<BattleChara> getHorizontalTarget()
    {
        List<BattleChara> list  = new List<BattleChara>();
        int width               = m_TargetIndex%BattleDefine.LINE_CHARA_NUM;
        // Subtracting the pivot's column from the pivot gives its line's first slot, and the loop
        // covers LINE_CHARA_NUM slots from there.
        int checkIndex          = m_TargetIndex - width;
        BattleChara target      = null;

        for (int i = 0; i < BattleDefine.LINE_CHARA_NUM; ++i)
        {         
            target = battleController.getExistCardData(checkIndex + i);
            if (m_TargetList.Contains(target))
            {
                continue;
            }

            list.Add(target);
        }
       
        return list;
    }


    private void setTargetIndex()
    {
        if (m_IsAttackTargetPivot)
        {
            m_TargetIndex = skill.actor.deck.targetIndex;
        }
        else
        {
            m_TargetIndex = skill.actor.battlePosId;
        }
    }


    private bool checkIndexOutRange(int i_Offset)
    {
        // Returns true when the pivot plus the offset falls below 0 or at or beyond FIELD_SIZE,
        // which ends each vertical loop.
        return (((m_TargetIndex + i_Offset) < 0) || ((m_TargetIndex + i_Offset) >= BattleDefine.FIELD_SIZE));
    }
}
