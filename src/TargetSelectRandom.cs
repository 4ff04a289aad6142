/*
 * Picks one random character from a candidate pool built from the player deck, the enemy deck or
 * both. createList fills and prunes m_TargetList, and the search property draws one entry or null.
 * That choice is stored for getTarget and getTargetList.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TargetSelectRandom : TargetSelectBase
{
    private BattleChara m_SelectChara;
    private List<BattleChara> m_TargetList;

    // 選択する側
    public bool m_IsActorSide       = false;
    public bool m_IsEnemySide       = false;

    // 生存者のみ
    public bool m_IsAlive;

    // 自分を含めるかどうか。
    public bool m_IsMine            = false;

    // リーダー以外
    public bool m_NotLeader         = false;

    // インスタント死回避キャラは含めない
    public bool m_IsAntiInstantDeath = false;



    protected override void Start()
    {
        m_TargetList = new List<BattleChara>();

        base.Start();


    }


    public override IEnumerator select()
    {
        createList();

        m_SelectChara = search;

        yield break;
    }


    public override BattleChara getTarget()
    {
        return m_SelectChara;
    }


    public override List<BattleChara> getTargetList()
    {
        List<BattleChara> list = new List<BattleChara>();

        // With no candidate, the result is an empty list rather than one holding null.
        if(m_SelectChara == null)
        {
            return list;
        }

        list.Add(m_SelectChara);

        return list;
    }


    // 戦場に存在する、出場の生存者を検索する
    private BattleChara search
    {
        get
        {
            // An empty pool yields null, which getTargetList turns into an empty list.
            if (m_TargetList.Count <= 0)
            {
                return null;
            }
            
            int index   = RandomWrapper.Range(0, m_TargetList.Count);
            return m_TargetList[index];
        }
    }


    private void createList()
    {
        m_TargetList.Clear();

        if(m_IsActorSide)
        {
            // m_IsAlive chooses between the deck's alive list and its existing list; the sides map
            // to fixed decks, not to the actor's side.
            m_TargetList.AddRange(m_IsAlive ? playerDeck.aliveList : playerDeck.existList);
        }

        if(m_IsEnemySide)
        {
            m_TargetList.AddRange(m_IsAlive ? enemyDeck.aliveList : enemyDeck.existList);
        }

        if (m_NotLeader)
        {
            // Each leader is removed only when its deck was included.
            if (m_IsActorSide && m_TargetList.Contains(playerDeck.leader))
            {
                m_TargetList.Remove(playerDeck.leader);
            }

            if (m_IsEnemySide && m_TargetList.Contains(enemyDeck.leader))
            {
                m_TargetList.Remove(enemyDeck.leader);

            }

        }

        if (!m_IsMine && m_IsActorSide)
        {
            // Removes the skill's actor whenever the player deck is included and m_IsMine is
            // clear; List.Remove does nothing when the actor is absent.
            m_TargetList.Remove(skill.actor);
        }

        if (m_IsAntiInstantDeath)
        {
            // Iterates backward so that RemoveAt does not shift entries not yet visited;
            // characters whose antibody has the 0x2 bit set are dropped.
            for(int i = m_TargetList.Count -1; i >= 0; --i)
            {
                BattleChara chara = m_TargetList[i];
                if ((chara.cardEntity.antibody & 2) != 0)
                {
                    m_TargetList.RemoveAt(i);
                }
            }
        }
    }
}
