/*
 * Attempts an instant kill through the embedded SkillInstantDeath. Only when that hit something
 * and did not fail does it swap the actor with this skill's own target and give the turn player's
 * actor to that target. Both checks stop silently, without runIneffective. runMove plays an effect
 * on each character, and the target effect's hide callback performs the swap at once, queuing both
 * characters in moveCharaList.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 身代わり
/// 瞬間消滅に成功したら対象と位置を入れ替える
/// </summary>
public class Skill3012 : SkillBase
{
    #region MemberVariables

    private LWFSkillSimple m_Effect;
    private BattleChara m_TargetChara;

    public SkillInstantDeath m_InstantDeath;

    #endregion // MemberVariables

    #region Methods

    protected override void Start()
    {
        // The embedded skill receives this skill's entity before base.Start runs; its actor is
        // assigned only at run time, in playDestroyEffect.
        m_InstantDeath.skillEntity = skillEntity;
        base.Start();
        selector.skill = this;
        m_Effect = loadEffectIndex(effectIndex);
    }

    protected override IEnumerator runImpl()
    {
		yield return StartCoroutine( playDestroyEffect() );     // 演出有り瞬間消滅

        // When the instant-death selector found nobody, nothing further happens.
        if( m_InstantDeath.selector.getTargetList().Count <= 0 )
        {
            yield break;
        }

        // 消滅させれない場合スキル発動せず
        if ( m_InstantDeath.isFailed )
        {
            yield break;
        }

		// 演出有り瞬間消滅に成功していたら身代わり発動
		m_TargetChara = selector.getTarget( );
		
		yield return StartCoroutine( runMove() );
    }

	/// <summary>
	/// 演出有り瞬間消滅
	/// </summary>
	private IEnumerator playDestroyEffect() 
	{
        m_InstantDeath.actor = actor;
        yield return StartCoroutine( m_InstantDeath.selector.select() );
		// subrogate runs the embedded skill; runImpl reads its isFailed flag afterwards.
		yield return StartCoroutine( m_InstantDeath.subrogate() );
	}

	/// <summary>
    /// 身代わりスキル
    /// </summary>
    private IEnumerator runMove()
    {
        //*** 対象の演出 ***
        var iconPos = m_TargetChara.getIconPositon();
        var targetEffect = ( Instantiate( m_Effect.gameObject ) as GameObject ).GetComponent< LWFSkillHideCallBack >();
        
        targetEffect.load();
        targetEffect.repositionMoveToLwf( iconPos.x, iconPos.y );
        // No timed slide here: the swap happens in one step when the target's icon hides.
        targetEffect.hideIconCallback = playMove;
        
        //*** 発動者の演出 ***
        iconPos = actor.getIconPositon();
        var actorEffect = ( Instantiate( m_Effect.gameObject ) as GameObject ).GetComponent< LWFSkillSimple >();

        actorEffect.load();
        actorEffect.repositionMoveToLwf( iconPos.x, iconPos.y );
        
        //*** 演出再生 ***
        targetEffect.play();
        actorEffect.play();

        while ( targetEffect.isPlaying || actorEffect.isPlaying ) { yield return 0; }

        Destroy( targetEffect.gameObject );
        Destroy( actorEffect.gameObject );

        // ターンのプレイヤーを対象に入れ替え
        battleController.turnPlayer.actor = m_TargetChara;
    }

    /// <summary>
    /// 位置を入れ替える
    /// </summary>
    private void playMove()
    {
        // Both positions are read before either one is written, and they are rebuilt with z at 0.
        var basePos = new Vector3( actor.transform.localPosition.x, actor.transform.localPosition.y );
        var targetPos = new Vector3( m_TargetChara.transform.localPosition.x, m_TargetChara.transform.localPosition.y );

        actor.transform.localPosition = targetPos;
        m_TargetChara.transform.localPosition = basePos;

        // 座標idを交換
        int index = actor.battlePosId;
        // The battlePosId values are swapped in the same way, so positions and ids stay paired.
        actor.battlePosId = m_TargetChara.battlePosId;
        m_TargetChara.battlePosId = index;

        battleController.moveCharaList.Add( m_TargetChara );
        battleController.moveCharaList.Add( m_Actor );
    }

    #endregion // Methods
}
