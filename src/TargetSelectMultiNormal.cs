/*
 * Selects every alive character except the leader from decks chosen relative to the skill's actor.
 * select turns the actor-relative flags into player and enemy deck choices. setCardList then
 * appends each chosen deck's alive members, skipping the leader.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TargetSelectMultiNormal : TargetSelectBase
{
    public bool m_IsActorSide   = false;
    public bool m_IsEnemySide   = false;
    public bool m_IsSelectAlive = false;

    private List<BattleChara> m_TargetList = new List<BattleChara>();
    

    public override List<BattleChara> getTargetList()
    {
        return m_TargetList;
    }


    public override IEnumerator select()
    {
        m_TargetList.Clear();

        bool player = false;
        bool enemy = false;

        // For an enemy actor the flags swap: its own side is the enemy deck, and the opposing side
        // is the player deck.
        if (skill.actor.isPlayer)
        {
            if (m_IsActorSide)
            {
                player = true;
            }

            if (m_IsEnemySide)
            {
                enemy = true;
            }
        }
        else
        {
            if (m_IsActorSide)
            {
                enemy = true;
            }

            if (m_IsEnemySide)
            {
                player = true;
            }
        }

        if (player)
        {
            setCardList(battleController.playerDeck.aliveList, battleController.playerDeck.leader.battleId);
        }

        if (enemy)
        {
            setCardList(battleController.enemyDeck.aliveList, battleController.enemyDeck.leader.battleId);
        }

        yield break;
    }


    private void setCardList(List<BattleChara> charaList, int leaderId)
    {
        for (int i = 0; i < charaList.Count; ++i)
        {

            // リーダーかどうか
            if (charaList[i].battleId == leaderId)
            {
                continue;
            }

            m_TargetList.Add(charaList[i]);
        }
    }
}
