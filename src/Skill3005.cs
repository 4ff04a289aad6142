/*
 * Moves the selected character to a random empty field position. isSelectIndex picks the
 * destination and decides whether the skill fires. runImpl then plays an effect over the target
 * that hides it at the effect's hide point. Only after that effect ends does it play a second
 * effect over the destination, whose hide point shows the target again and starts playMove.
 * playMove slides the target over, swaps it with the character the controller reports at the
 * destination and updates both position ids. runImpl does not wait for the slide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 対象のキャラを、ランダムで他の空きスペースに移動させます
/// </summary>
public class Skill3005 : SkillBase
{
    #region MemberVariables

    private LWFSkillSimple m_Effect;
    private BattleChara m_TargetChara;

    /// <summary>
    /// Set by isSelectIndex and read by the destination effect and by playMove, so isSelectIndex
    /// must run first on every use.
    /// </summary>
    private int m_NewTargetPosId;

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

        // 移動できるスペースが無い場合、不発
        if ( m_TargetChara == null || !isSelectIndex() )
        {
            yield return StartCoroutine(runIneffective());
            yield break;
        }

        //*** 対象の演出 ***
        var iconPos = m_TargetChara.getIconPositon();
        var targetEffect = ( Instantiate( m_Effect.gameObject ) as GameObject ).GetComponent< LWFSkillHideCallBack >();
        
        targetEffect.load();
        targetEffect.repositionMoveToLwf( iconPos.x, iconPos.y );
        // LWFが消えた時に真下のキャラを消す
        targetEffect.hideIconCallback = () => 
        { 
            m_TargetChara.gameObject.SetActive(false);          // 対象のキャラを消す
        };
        
        //*** キャラが入れ替わった先の演出 ***
        iconPos = battleController.getExistCardData( m_NewTargetPosId ).getIconPositon();
        // The second effect is placed at the icon of the character getExistCardData returns for
        // the destination id, so that call has to find a character there.
        var posEffect = ( Instantiate( m_Effect.gameObject ) as GameObject ).GetComponent< LWFSkillHideCallBack >();

        posEffect.load();
        posEffect.repositionMoveToLwf( iconPos.x, iconPos.y );
        // LWFが消えた時に入れ替わった先のキャラを出す
        posEffect.hideIconCallback = () => 
        { 
            m_TargetChara.gameObject.SetActive(true);
            StartCoroutine( playMove() );                       // 現在地と座標入れ替わり先キャラを入れ替える
        };
        
        //*** 演出再生 ***
        targetEffect.play();
        // The two effects play one after the other, not together.
        while ( targetEffect.isPlaying ) { yield return 0; }
        posEffect.play();
        while ( posEffect.isPlaying ) { yield return 0; }

        Destroy( targetEffect.gameObject );
        Destroy( posEffect.gameObject );
    }

    /// <summary>
    /// 空きスペースがあるか
    /// </summary>
    private bool isSelectIndex()
    {
        var freePosIdList = new List<int>();

        // カードの無い座標IDをリストに追加
        for (int i = 0; i < BattleDefine.FIELD_SIZE; i++)
        {
            // A slot counts as free when getCardData returns null for it.
            if (battleController.getCardData(i) == null)
            {
                freePosIdList.Add(i);
            }
        }

        // 対象のキャラが死んでいたら除外する
        if ( !m_TargetChara.isAlive ) { freePosIdList.Remove( m_TargetChara.battlePosId ); }

        // 空きスペースが無い
        if (freePosIdList.Count == 0)
        {
            return false;
        }

        // A dead target's own id was removed from the list above, so it is never picked as its own
        // destination.
        m_NewTargetPosId = freePosIdList[ RandomWrapper.Range(0, freePosIdList.Count) ];
        return true;
    }

    /// <summary>
    /// 位置を入れ替える
    /// </summary>
    private IEnumerator playMove()
    {
        var pos = battleController.cardPos[ m_NewTargetPosId ];                                       // 座標入れ替え先の座標 
        var basePos = new Vector3( m_TargetChara.transform.localPosition.x, m_TargetChara.transform.localPosition.y );  // 現在地の座標 

        float rate = 1;    // 比率測定用

        while ( rate > 0.01f )
        {
            rate *= Mathf.Pow( m_LerpRate , Time.deltaTime * 30 );   // 100%→1%まで減っていく割合を求める
            // Here 1 - rate runs from 0 to 1, moving the target from its current spot toward the
            // destination.
            m_TargetChara.transform.localPosition = Vector3.Slerp( basePos, pos, 1 - rate );     // 求めた割合を元に、処理優先度の低い座標と高い座標をSlerpで取得し、新座標に追加
            yield return 0;
        }
        
        // 位置の入れ変え
        BattleChara changeChara = battleController.getExistCardData( m_NewTargetPosId );
        m_TargetChara.transform.localPosition = pos;
        // The character found at the destination moves straight to the target's old spot, without
        // any animation.
        changeChara.transform.localPosition = basePos;

        // 座標idを交換
        changeChara.battlePosId = m_TargetChara.battlePosId;
        // The ids are exchanged: the destination character takes the target's old id, and the
        // target takes m_NewTargetPosId.
        m_TargetChara.battlePosId = m_NewTargetPosId;

        battleController.moveCharaList.Add( m_TargetChara );
    }
    #endregion // Methods

}
