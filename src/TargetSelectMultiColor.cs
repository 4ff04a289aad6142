/*
 * Selects alive characters whose card type matches a colour bit mask. select builds the mask and
 * gathers alive lists from the player deck, the enemy deck or both, as the two flags ask. It then
 * keeps each character whose type bit is set in the mask.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TargetSelectMultiColor : TargetSelectBase
{
    public bool m_IsActorSide = false;
    public bool m_IsEnemySide = false;

    public enum eColor
    {
        /// <summary>
        /// Each colour is the bit 1 &lt;&lt; type, so YELLOW 0x02 matches type 1 and BLACK 0x40
        /// matches type 6; the lowest bit instead asks for the actor's own type.
        /// </summary>
        ACTOR_COLOR = 0x0001,
        YELLOW      = 0x0002,
        BLUE        = 0x0004,
        GREEN       = 0x0008,
        RED         = 0x0010,
        WHITE       = 0x0020,
        BLACK       = 0x0040,
    }

    public eColor m_SelectColor;

    private List<BattleChara> m_TargetList;

    private int targetColor;


    public override List<BattleChara> getTargetList()
    {
        return m_TargetList;
    }


    protected override void Start()
    {
        base.Start();

        m_TargetList = new List<BattleChara>();
        
    }


    public override IEnumerator select()
    {
        targetColor = (int)m_SelectColor;

        // アクターの色を含める
        if ((m_SelectColor & eColor.ACTOR_COLOR) != (eColor)0)
        {
            // Example: BLUE | ACTOR_COLOR is 0x05, and for an actor of type 4 this adds 0x10, so
            // types 2 and 4 both match.
            targetColor |= (1 << skill.actor.cardEntity.type);
        }

        List<BattleChara> alive = new List<BattleChara>();
        // Sides here are fixed decks: the actor side always reads the player deck and the enemy
        // side the enemy deck, whichever side the actor is on.
        if (m_IsActorSide)
        {
            alive.AddRange(playerDeck.aliveList);
        }

        if (m_IsEnemySide)
        {
            alive.AddRange(enemyDeck.aliveList);
        }

        m_TargetList.Clear();
        for (int i = 0; i < alive.Count; ++i)
        {
            if ((targetColor & (1 << alive[i].cardEntity.type)) != 0)
            {
                Debug.Log(alive[i].name + " : " + (eColor)(1 << alive[i].cardEntity.type));
                m_TargetList.Add(alive[i]);
            }
        }

        yield break;
    }
}
