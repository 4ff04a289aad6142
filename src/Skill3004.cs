/*
 * Swaps the actor's position with the selected target, then hands the turn player's actor over to
 * that target. runImpl plays one effect over each of the two characters. The target's effect
 * starts the sliding playMove coroutine from its hide callback, and runImpl waits only for the two
 * effects, not for the slide. playMove moves both characters, exchanges their battlePosId values
 * and queues the target in moveCharaList.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 位置入れ替え
/// </summary>
/// 
public class Skill3004 : SkillBase
{
    #region MemberVariables

    private LWFSkillSimple m_Effect;
    private BattleChara m_TargetChara;

    /// <summary>
    /// Decay factor applied per frame at 30 fps; it must be below 1 for the slide loop to end.
    /// </summary>
    public float m_LerpRate;

    #endregion // MemberVariables

    #region Methods

    protected override void Start()
    {
        base.Start();
        selector.skill = this;
        m_Effect = loadEffectIndex(effectIndex);
    }

    protected override IEnumerator runImpl()
    {
        m_TargetChara = selector.getTarget( );

        // 不発
        if ( m_TargetChara == null )
        {
            yield return StartCoroutine(runIneffective());
            yield break;
        }

        //*** 対象の演出 ***
        var iconPos = m_TargetChara.getIconPositon();
        var targetEffect = ( Instantiate( m_Effect.gameObject ) as GameObject ).GetComponent< LWFSkillHideCallBack >();
        
        targetEffect.load();
        targetEffect.repositionMoveToLwf( iconPos.x, iconPos.y );
        targetEffect.hideIconCallback = () => { StartCoroutine( playMove() ); };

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
    private IEnumerator playMove()
    {
        // Positions are rebuilt from x and y only, so both characters end with z equal to 0.
        var basePos = new Vector3( actor.transform.localPosition.x, actor.transform.localPosition.y );
        var targetPos = new Vector3( m_TargetChara.transform.localPosition.x, m_TargetChara.transform.localPosition.y );

        float rate = 1;    // 比率測定用

        while ( rate > 0.01f )
        {
            // Raising the factor to the power deltaTime × 30 keeps the speed independent of frame
            // rate. With m_LerpRate 0.8, rate is 0.8 after 1/30 s and drops below 0.01 after about
            // 21 such steps, roughly 0.7 s.
            rate *= Mathf.Pow( m_LerpRate , Time.deltaTime * 30 );   // 100%→1%まで減っていく割合を求める
            m_Actor.transform.localPosition = Vector3.Lerp( basePos, targetPos, 1 - rate );       // 求めた割合を元に、処理優先度の低い座標と高い座標をLerpで取得し、新座標に追加
            // Here rate runs from 1 down to 0, so the target travels from its own spot to the
            // actor's spot.
            m_TargetChara.transform.localPosition = Vector3.Slerp( basePos, targetPos, rate );     // 求めた割合を元に、処理優先度の低い座標と高い座標をSlerpで取得し、新座標に追加
            yield return 0;
        }
        
        // Both characters snap to their exact end positions because the loop stops with 1% of the
        // distance left.
        actor.transform.localPosition = targetPos;
        m_TargetChara.transform.localPosition = basePos;

        // 座標idを交換
        int index = actor.battlePosId;
        actor.battlePosId = m_TargetChara.battlePosId;
        m_TargetChara.battlePosId = index;

        battleController.moveCharaList.Add( m_TargetChara );
    }
    #endregion // Methods
}
