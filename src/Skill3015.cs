/*
 * Removes one random eligible move from the target's moves. The target is demoted when the side's
 * battle table marks the removed index. Mana is then charged unless the target's deck is already
 * full. The new moves are built before the effect plays and applied from its show callback, while
 * demotion takes effect at once.
 */
using System.Collections;
using System.Collections.Generic;

// 身代わり用 動きをランダムに１つ消して魔力チャージ
public class Skill3015 : SkillBase
{
    #region MemberVariables
    private LWFSkillSimple m_Effect;
    public SkillManaCharge m_ManaCharge;
    #endregion // MemberVariables

    #region Methods
    protected override void Start()
    {
		base.Start();

        m_ManaCharge.actor = actor;
        m_ManaCharge.skillEntity = skillEntity;
        selector.skill = this;
        m_Effect = loadEffectIndex(effectIndex);
    }

    protected override IEnumerator runImpl()
    {
        BattleChara target = selector.getTarget();

        // With no removable move the skill is ineffective and no mana is charged.
        int[] dir = moveDirIndex( target );
        if ( dir.Length <= 0 )
        {
            yield return StartCoroutine(runIneffective());
            yield break;
        }

        var ef = ( Instantiate( m_Effect.gameObject ) as UnityEngine.GameObject ).GetComponent< LWFSkillShowCallBack >();
        ef.load();
        var iconPos = target.getIconPositon();
		ef.repositionMoveToLwf(iconPos.x, iconPos.y);
        
        // The copy starts from the current moves, not baseMoves. An index that is eligible only
        // through baseMoves is already false here, so setBaseMoves then just copies the current
        // moves.
        bool[] moves = (bool[])target.moves.Clone();
        int resultIndex = dir[ RandomWrapper.Range( 0, dir.Length ) ];
        moves[ resultIndex ] = false;
        if ( target.isPlayer )
        {
            // Whether the card is demoted is decided by the table for the target's own side.
            if( BattleDefine.BATTLE_CHANGE_MOVES[ resultIndex ] ) { target.isPromoted = false; }
        }
        else
        {
            if( BattleDefine.BATTLE_CHANGE_MOVES_ENEMY[ resultIndex ] ) { target.isPromoted = false; }
        }
        ef.showIconCallback = () =>
        { 
            target.setBaseMoves((bool[])moves.Clone());
        };
		
		ef.play();
		
		while ( ef.isPlaying )
		{
			yield return 0;
		}
		
		Destroy( ef.gameObject );

        // The mana check uses the target's deck, not the actor's.
        if ( target.deck.mana >= BattleDefine.MANA_MAX ) { yield break; }

        yield return StartCoroutine( m_ManaCharge.selector.select() );
        yield return StartCoroutine( m_ManaCharge.subrogate() );
    }

    // 消すことのできる動きのインデックスを配列で返す
    private int[] moveDirIndex( BattleChara chara )
    {
        var resultList = new List<int>();

        // 攻撃対象の方向のインデックス。posIDとの差に4を足して補正している
        int temp = chara.deck.targetIndex - chara.battlePosId + 4;

        // The attack direction is excluded, along with indices 1 and 7. For example, targetIndex 5
        // with battlePosId 4 gives 5, so index 5 is skipped.
        for ( int i = 0; i < chara.moves.Length; i++ )
        {
            if( i == 1 || i == 7 ) { continue; } // 基本の配置から外れる座標
            if( i == temp ) { continue; } // 攻撃対象の方向は除外
            // An index qualifies when either the current moves or the base moves have it.
            if ( chara.moves[ i ] || chara.baseMoves[ i ])
            {
                resultList.Add( i );
            }
        }

        return resultList.ToArray();
    }
    #endregion // Methods
}
