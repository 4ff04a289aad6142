/*
 * Picks up to m_Range distinct random characters from a 3x3 window scan around a pivot slot.
 * listUp builds the candidate list, and select may rebuild it without the alive filter. select
 * then either keeps every candidate or draws m_Range of them, leaving the result in m_TargetList
 * for getTargetList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TargetSelectMultiCircleRandom : TargetSelectBase
{
    public int m_Range;

    public bool m_IsAttackTargetPivot = false;
    public bool m_IsActorSide = false;
    public bool m_IsEnemySide = false;

    public bool m_IsMine;
    public bool m_IsAlive;

    public bool m_IsHpZeroTarget;

    private int m_TargetIndex;
    private List<BattleChara> m_TargetList;

    protected override void Start()
    {
        base.Start();
        this.m_TargetList = new List<BattleChara>();
    }

    public override List<BattleChara> getTargetList()
    {
        return this.m_TargetList;
    }

    public override IEnumerator select()
    {
        this.listUp();

        // When alive-only candidates fall short of m_Range and m_IsHpZeroTarget is set, the list
        // is rebuilt with the alive filter off. m_IsAlive is then put back to true, so the setting
        // stays as configured.
        if (this.m_IsAlive && this.m_IsHpZeroTarget && this.m_Range > this.m_TargetList.Count)
        {
            this.m_IsAlive = false;
            this.listUp();
            this.m_IsAlive = true;
        }

        //ターゲットアンダー？
        if (this.isTargetMin())
        {
            yield break;
        }

        List<BattleChara> list = new List<BattleChara>();
        // Each pick is removed from the pool, so no character is drawn twice; with 5 candidates
        // and m_Range 2, two distinct characters are kept and the rest are discarded.
        for (int i = 0; i < this.m_Range; ++i)
        {
            BattleChara target = this.m_TargetList[RandomWrapper.Range(0, this.m_TargetList.Count)];
            list.Add(target);
            this.m_TargetList.Remove(target);
        }
        this.m_TargetList = list;
    }

    private bool isTargetMin()
    {
        if (this.m_TargetList.Count == 0)
        {
            return true;
        }

        // Having no more candidates than m_Range makes every candidate a target, so select stops
        // and keeps the list whole; for example, 2 candidates with m_Range 3 yields both.
        if (this.m_TargetList.Count <= this.m_Range)
        {
            return true;
        }

        return false;
    }

    public void listUp()
    {
        m_TargetList.Clear();

        m_TargetIndex = (m_IsAttackTargetPivot) ? skill.actor.deck.targetIndex : skill.actor.battlePosId;

        int range_min = 0;
        int range_max = BattleDefine.LINE_CHARA_NUM;

        int type = this.m_TargetIndex % BattleDefine.LINE_CHARA_NUM;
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
                int flag_index = y * 3 + x;
                int target_index = this.m_TargetIndex + flag_index - 4;
                if ((target_index < 0) || (BattleDefine.FIELD_SIZE <= target_index)) continue;

                if (this.m_IsAlive)
                {
                    if (this.battleController.getExistCardData(target_index).isAlive)
                    {
                        this.m_TargetList.Add(this.battleController.getExistCardData(target_index));
                    }
                }
                else
                {
					// Outside alive mode only inactive characters are skipped, so characters that
					// are not alive still qualify if they are active.
					BattleChara chara = this.battleController.getExistCardData(target_index);
					if (chara.isActive == false)
					{
						continue;
					}
                    this.m_TargetList.Add(chara);
                }
            }
        }

        if (this.m_IsMine)
        {
            if (!this.m_TargetList.Contains(this.skill.actor))
            {
                this.m_TargetList.Add(this.skill.actor);
            }
        }
        else if (this.m_TargetList.Contains(this.skill.actor))
        {
            this.m_TargetList.Remove(this.skill.actor);
        }

        // Side filters run after the m_IsMine step, so the actor survives only when m_IsActorSide
        // is also set.
        if (!this.m_IsActorSide)
        {
            this.m_TargetList.RemoveAll(x => (x.deck == this.skill.actor.deck));
        }

        if (!this.m_IsEnemySide)
        {
            this.m_TargetList.RemoveAll(x => (x.deck != this.skill.actor.deck));
        }
    }
}
