/*
 * Builds a target list of whole decks, chosen relative to the skill's actor: its own deck, the
 * opposing deck, or both. select rebuilds the list on each call, and getDeck decides per deck
 * whether alive or merely active characters count.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TargetSelectMultiByAll : TargetSelectBase
{
    protected List<BattleChara> m_TargetList;


    public List<BattleChara> targetList
    {
        get
        {
            return m_TargetList;
        }
        set
        {
            m_TargetList = value;
        }
    }

    // 選択側
    public bool m_IsSelectActorSide = false;
    public bool m_IsSelectEnemySide = false;

    // 生存者のみ
    public bool m_IsSelectAlive;

    public override IEnumerator select()
    {
        createList();

        yield break;
    }


    public override List<BattleChara> getTargetList()
    {
        return targetList;
    }


    private void createList()
    {
        targetList = new List<BattleChara>();

        if(m_IsSelectActorSide)
        {
            targetList.AddRange(getDeck(skill.actor.deck));
        }

        if(m_IsSelectEnemySide)
        {
            // The opposing deck is picked from the actor's side, so for an enemy actor it is the
            // player deck.
            if(skill.actor.isPlayer)
            {
                targetList.AddRange(getDeck(battleController.enemyDeck));
            }
            else
            {
                targetList.AddRange(getDeck(battleController.playerDeck));
            }
        }
    }


    protected List<BattleChara> getDeck(BattleDeck deck)
    {
        if(m_IsSelectAlive)
        {
            // Alive mode takes the deck's alive list as it is. Otherwise existing characters are
            // filtered by isActive only, so inactive ones are skipped but aliveness is not
            // checked.
            return deck.aliveList;
        }
        else
        {
			List<BattleChara> list = new List<BattleChara>();
			for (int i = 0; (i < deck.existList.Count); i++)
			{
				if (deck.existList[i].isActive == false)
				{
					continue;
				}
				list.Add(deck.existList[i]);
			}
			return (list);
        }
    }
}
