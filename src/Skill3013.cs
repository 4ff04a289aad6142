/*
 * Allows the passive mana charge only on its owner's turn, and only while some living card in the
 * owner's deck costs at least m_NeedCost. For example, a need of 3 with costs 1, 2 and 4 passes.
 */
using UnityEngine;

/// <summary>
/// 身代わり 自分が指定したコストが魔法発動に必要
/// </summary>
public class Skill3013 : SkillManaCharge
{
    #region MemberVariables
    public int m_NeedCost;
    #endregion // MemberVariables


    #region Methods
    public override bool isUsablePassive()
    {
        if( m_Actor.isPlayer != battleController.isTurnPlayer ) { return false; }
        foreach ( var chara in m_Actor.deck.aliveList )
        {
            if( chara.cardEntity.cost >= m_NeedCost ) { return true; }
        }
        return false;
    }
    #endregion // Methods
}
