/*
 * Picks one random target from the slots directly beside a pivot slot, to its left and right
 * within its line. select first fixes the pivot index. addTarget then filters each neighbour by
 * activity and side into m_SelectList. Finally one entry is drawn at random into m_Target, which
 * getTarget and getTargetList both read afterwards.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TargetSelectLeftOrRight : TargetSelectBase
{
    public bool m_IsAttackTargetPivot = false;

    private int m_TargetIndex;

    // ターゲットに選ばれるチャラ
    public bool m_IsActor;
    public bool m_IsEnemy = false;

    // ターゲットに選ばれる状態
    public bool m_IsActive = false;

    private List<BattleChara> m_SelectList = null;
    private BattleChara m_Target = null;

    
    public override IEnumerator select()
    {
        setTargetIndex();

        m_SelectList    = new List<BattleChara>();
        m_Target        = null;

        // A pivot in column 2 of its line gets only its left neighbour, and one in column 0 only
        // its right neighbour; any other column tries both sides.
        if (m_TargetIndex % BattleDefine.LINE_CHARA_NUM == 2)
        {
            addTarget(battleController.getExistCardData(m_TargetIndex - 1));
        }
        else if(m_TargetIndex % BattleDefine.LINE_CHARA_NUM == 0)
        {
            addTarget(battleController.getExistCardData(m_TargetIndex + 1));
        }
        else
        {
            addTarget(battleController.getExistCardData(m_TargetIndex - 1));
            addTarget(battleController.getExistCardData(m_TargetIndex + 1));
        }

        // With no candidate, select ends early and m_Target stays null from the reset above.
        if (m_SelectList.Count <= 0)
        {
            yield break;
        }

        m_Target = (m_SelectList.Count == 1) ? (m_SelectList[0]) : (m_SelectList[RandomWrapper.Range(0, m_SelectList.Count)]);
    }


    public override List<BattleChara> getTargetList()
    {
        List<BattleChara> list = new List<BattleChara>();
        // The list always holds exactly one entry, and that entry is null when select found no
        // candidate.
        list.Add(m_Target);

        return list;
    }


    public override BattleChara getTarget()
    {
        return m_Target;
    }



    private void setTargetIndex()
    {
        if (m_IsAttackTargetPivot)
        {
            // m_IsAttackTargetPivot pivots on the deck's current target slot instead of on the
            // actor's own battle position.
            m_TargetIndex = skill.actor.deck.targetIndex;
        }
        else
        {
            m_TargetIndex = skill.actor.battlePosId;
        }
    }


    private void addTarget(BattleChara target)
    {
        if (m_IsActive)
        {
            // ターゲットが選択状態でない場合
            if (target.isActive == false)
            {
                return;
            }
        }

        // ターゲットが選択条件に合っているかどうか
        if (target.isPlayer == battleController.isTurnPlayer)
        {
            if (m_IsActor)
            {
                m_SelectList.Add(target);            
            }
        }
        else
        {
            if (m_IsEnemy)
            {
                m_SelectList.Add(target);
            }                
        }      
    }



    private bool checkIndexOutRange(int i_Offset)
    {
        return (((m_TargetIndex + i_Offset) < 0) || ((m_TargetIndex + i_Offset) >= BattleDefine.FIELD_SIZE));
    }
    
}
