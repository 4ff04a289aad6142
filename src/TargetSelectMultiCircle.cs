/*
 * Collects characters from a 3x3 window centred on a pivot slot, then adjusts the result for the
 * actor and filters it by deck. select clears and rebuilds m_TargetList on each call in a fixed
 * order: the window scan, then the m_IsMine step, then the two side filters.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TargetSelectMultiCircle : TargetSelectBase
{
    // ターゲットを基準に選択するか　false:skill.actor
    public bool m_IsAttackTargetPivot = false;

    // 選択する側
    public bool m_IsActorSide = false;
    public bool m_IsEnemySide = false;

    // 自分を含めるかどうか。
    public bool m_IsMine = false;

    public bool m_IsAlive;

    private int m_TargetIndex;
    private List<BattleChara> m_TargetList;


    protected override void Start()
    {
        base.Start();

        m_TargetList = new List<BattleChara>();

    }


    public override List<BattleChara> getTargetList()
    {
        return m_TargetList;
    }


    public override IEnumerator select()
    {
        m_TargetList.Clear();

        m_TargetIndex = (m_IsAttackTargetPivot)? skill.actor.deck.targetIndex: skill.actor.battlePosId;

        int range_min = 0;
        int range_max = BattleDefine.LINE_CHARA_NUM;

        // type is the pivot's column within its line: at the first column the window's x=0 column
        // is dropped, and at the last column the highest x column is dropped.
        int type = m_TargetIndex % BattleDefine.LINE_CHARA_NUM;
        if (type <= 0)
        {
            range_min++;
        }
        else if (type >= BattleDefine.LINE_CHARA_NUM - 1)
        {
            range_max--;
        }

        for (int y = 0; y < 3; ++y)
        {
            for (int x = range_min; x < range_max; ++x)
            {
                int flag_index  = y * 3 + x;
                // Subtracting 4 centres the window, so flag_index 4 is the pivot itself; for pivot
                // 10, flag 0 gives slot 6 and flag 8 gives slot 14.
                int target_index  = m_TargetIndex + flag_index - 4;
                // Window cells before slot 0, or at FIELD_SIZE and beyond, are skipped.
                if ((target_index < 0) || (BattleDefine.FIELD_SIZE <= target_index)) continue;

                // 生存者のみ
                if (m_IsAlive)
                {
                    if (battleController.getExistCardData(target_index).isAlive)
                    {
                        m_TargetList.Add(battleController.getExistCardData(target_index));
                    }
                }
                else
                {
                    m_TargetList.Add(battleController.getExistCardData(target_index));
                }
            }
        }

        if (m_IsMine)
        {
            if (!m_TargetList.Contains(skill.actor))
            {
                m_TargetList.Add(skill.actor);
            }
        }
        else
        {
            if (m_TargetList.Contains(skill.actor))
            {
                m_TargetList.Remove(skill.actor);
            }
        }

        // These filters run after the actor is added, so with m_IsMine set but m_IsActorSide
        // clear, the actor is removed again here.
        if (!m_IsActorSide)
        {
            m_TargetList.RemoveAll(x => x.deck == skill.actor.deck);
        }

        if (!m_IsEnemySide)
        {
            m_TargetList.RemoveAll(x => x.deck != skill.actor.deck);
        }

        yield break;
    }

}
