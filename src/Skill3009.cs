/*
 * Shuffles the positions of the selected characters, leaving out the actor. runImpl needs at least
 * two such characters. It builds a shuffled list of their current position ids and plays an effect
 * over each. When the last effect hides its icon, it starts one slide per character toward that
 * character's new slot. After that effect ends, it writes the new battlePosId values and queues
 * every moved character. m_TargetList and m_NewPosId are index-aligned, so entry i of one belongs
 * to entry i of the other.
 */
using static GlobalDefine;

using System.Collections;
using System.Collections.Generic; 
using UnityEngine;
using calvonor;

/// <summary>
/// シャッフル
/// </summary>
public class Skill3009 : SkillBase
{
    #region MemberVariables
    public float m_LerpRate;

    private LWFSkillSimple m_Effect;

    private List<LWFSkillHideCallBack> m_EffectList;  // 対象ごとにあるので、リストにして管理
    private List<BattleChara> m_TargetList;
    private List<int> m_NewPosId;   // 入れ替え先の座標
    #endregion // MemberVariables

    #region Methods

    protected override void Start()
    {
        base.Start();
        selector.skill = this;
        m_Effect = loadEffectIndex(effectIndex);
        m_EffectList = new List<LWFSkillHideCallBack>();
        m_NewPosId = new List<int>();
    }

    protected override IEnumerator runImpl()
    {
        m_TargetList = selector.getTargetList();
        // The actor is never shuffled; once it is removed, fewer than two characters leave nothing
        // to swap.
        m_TargetList.Remove( actor );
        if ( m_TargetList.Count <= 1 )
        {
            yield return StartCoroutine( runIneffective() ); // 入れ替える対象が足りないので不発
            yield break;
        }

        // 入れ替え先のリスト生成 & シャッフル
        setAndShufflePosId();

        m_EffectList.Clear();
        //*** 対象の演出 ***
        for ( int i = 0; i < m_TargetList.Count; i++ )
        {
            var iconPos = m_TargetList[ i ].getIconPositon();
            var ef = ( Instantiate( m_Effect.gameObject ) as GameObject ).GetComponent< LWFSkillHideCallBack >();
            
            ef.load();
            ef.repositionMoveToLwf( iconPos.x, iconPos.y );
            
            m_EffectList.Add( ef );
        }

        // Only the last effect gets the callback, and the end of that effect is what runImpl waits
        // on.
        var effect = m_EffectList[ m_EffectList.Count - 1 ];
        
        // 一番最後のLWFが消えた時に、動作を起こす
        effect.hideIconCallback = () => 
        { 
            for ( int i = 0; i < m_TargetList.Count; i++ )
            {
                // The slides run as independent coroutines; runImpl does not wait for them before
                // it updates the ids.
                StartCoroutine( playMove( m_TargetList[ i ], battleController.cardPos[ m_NewPosId[ i ] ] ) );
            }
        };

        //*** 演出再生 ***
        for ( int i = 0; i < m_TargetList.Count; i++ )
        {
            m_EffectList[ i ].play();
        }

        while ( effect.isPlaying ) { yield return 0; }

        for ( int i = 0; i < m_TargetList.Count; i++ )
        {
            Destroy( m_EffectList[ i ].gameObject );
        }

        // 変更したposIdを反映
        for ( int i = 0; i < m_TargetList.Count; i++ )
        {
            m_TargetList[ i ].battlePosId = m_NewPosId[ i ];
            battleController.moveCharaList.Add( m_TargetList[ i ] );
        }

        yield break;
    }

    /// <summary>
    /// posIDに変化を与える
    /// </summary>
    private void setAndShufflePosId()
    {
        m_NewPosId.Clear();
        for ( int i = 0; i < m_TargetList.Count; i++ )
        {
            // 変化後のposIdが入っているリスト
            m_NewPosId.Add( m_TargetList[ i ].battlePosId );
        }

        //  シャッフル(フィッシャーイェーツ式)
        int rest = m_NewPosId.Count;
        // Fisher–Yates pass from the end of the list. For three ids the loop runs twice, with rest
        // at 2 and then 1. Any id may end where it started, so a character can keep its own slot.
        while ( rest > 1 ) 
        {
            rest--;
            int index = RandomWrapper.Range( 0, rest + 1 );
            int temp = m_NewPosId[ index ];
            m_NewPosId[ index ] = m_NewPosId[ rest ];
            m_NewPosId[ rest ] = temp;
        }
    }

    /// <summary>
    /// 位置を入れ替える
    /// </summary>
    private IEnumerator playMove( BattleChara chara, Vector3 targetPos )
    {
        // The two-argument Vector3 sets z to 0, so the character ends at z 0.
        var basePos = new Vector3( chara.transform.localPosition.x, chara.transform.localPosition.y );
        
        float rate = 1;    // 比率測定用

        while ( rate > 0.01f )
        {
            // Uses the same frame-rate-independent decay; m_LerpRate must be below 1 or this loop
            // never ends.
            rate *= Mathf.Pow( m_LerpRate , Time.deltaTime * 30 );   // 100%→1%まで減っていく割合を求める
            chara.transform.localPosition = Vector3.Lerp( basePos, targetPos, 1 - rate );       // 求めた割合を元に、処理優先度の低い座標と高い座標をLerpで取得し、新座標に追加
            yield return 0;
        }

        // 入り変え後設定
        chara.transform.localPosition = targetPos;
    }
    #endregion // Methods

}
