/*
 * Selects characters whose card type equals any entry of m_SelectColor, drawn from the player deck
 * and the enemy deck as the two side flags ask. With m_IsAlive set, the decks' alive lists are
 * used as they are. Otherwise getActiveList narrows the same alive lists to active characters
 * before the colour check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TargetSelectMultiColorRange : TargetSelectBase
{
    public bool m_IsActorSide   = false;
    public bool m_IsEnemySide   = false;
    public bool m_IsAlive       = false;

    public enum eColor
    {
        /// <summary>
        /// These values equal card types directly, starting at 1; no bit mask is involved.
        /// </summary>
        YELLOW  = 1,
        BLUE,
        GREEN,
        RED,
        WHITE,
        BLACK
    }

    public eColor[] m_SelectColor;
    private List<BattleChara> m_TargetList;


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
        List<BattleChara> alive = new List<BattleChara>();
        if(m_IsAlive)
        {
            if (m_IsActorSide)
            {
                alive.AddRange(playerDeck.aliveList);
            }

            if (m_IsEnemySide)
            {
                alive.AddRange(enemyDeck.aliveList);
            }
        }
        else
        {
            // In this branch, a false m_IsAlive does not admit characters that are not alive; it
            // adds the isActive requirement instead.
            if(m_IsActorSide)
            {
                alive.AddRange(getActiveList(true));  
            }

            if(m_IsEnemySide)
            {
                alive.AddRange(getActiveList(false));

            }
        }

        m_TargetList.Clear();
        for (int i = 0; i < alive.Count; ++i)
        {
            if(isTargetColor(alive[i].cardEntity.type))
            {
                m_TargetList.Add(alive[i]);
            }
        }

        yield break;
    }

    private bool isTargetColor(int i_Color)
    {
        // A linear scan over the chosen colours; an empty array matches nothing, so the result is
        // empty.
        for(int i = 0; i < m_SelectColor.Length; ++i)
        {
            if(i_Color == (int)m_SelectColor[i])
            {
                return true;
            }
        }

        return false;
    }


    // アクティブ状態のリストを返す
    private List<BattleChara> getActiveList(bool i_IsActorSide)
    {
        List<BattleChara> list = new List<BattleChara>();

        // true reads the player deck and false the enemy deck; both start from aliveList, so only
        // characters that are alive and active pass.
        if(i_IsActorSide)
        {
            for (int i = 0; i < playerDeck.aliveList.Count; i++)
            {
                if (playerDeck.aliveList[i].isActive == false)
                {
                    continue;
                }
                list.Add(playerDeck.aliveList[i]);
            }
        }
        else
        {
            for (int i = 0; i < enemyDeck.aliveList.Count; i++)
            {
                if (enemyDeck.aliveList[i].isActive == false)
                {
                    continue;
                }
                list.Add(enemyDeck.aliveList[i]);
            }
        }
      
        return list;
    }
}
