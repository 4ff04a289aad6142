/*
 * Raises the skill cost of the one card the selector picks, and plays the ineffective sequence
 * when it picks none. The effect list only ever holds that single card, so waiting on its last
 * entry means waiting on that card's effect.
 */
using System.Collections;

/// <summary>
/// 現在トリガー権を発動中の攻勢スキルの対象を上昇
/// </summary>
public class Skill3010 : SkillBase
{
    #region MemberVariables
    public int m_AddCost;
    private LWFSkillSimple m_Effect;

    #endregion // MemberVariables

    #region Methods

    protected override void Start()
    {
        base.Start();
        selector.skill = this;
        m_Effect = loadEffectIndex(effectIndex);
    }

    protected override System.Collections.IEnumerator runImpl()
    {
        var targetList = new System.Collections.Generic.List<BattleChara>();
        // 攻勢カードがあるかどうか
        if ( selector.getTarget() != null )
        {
            targetList.Add( selector.getTarget() );
        }

        // 攻勢カードを持っていなかった場合終了
        if ( targetList.Count <= 0 )
        {
            // With no target, no effect clones are created.
            yield return StartCoroutine( runIneffective() ); // 対象がいないので不発
            yield break;
        }             

        // エフェクトリスト作成
        var effectList = new System.Collections.Generic.List<LWFSkillSimple>();

        for (int i = 0; i < targetList.Count; i++)
        {
            var iconPos = targetList[i].getIconPositon();
            var ef = (UnityEngine.Object.Instantiate(m_Effect.gameObject) as UnityEngine.GameObject).GetComponent<LWFSkillSimple>();

            ef.load();
            ef.repositionMoveToLwf(iconPos.x, iconPos.y);

            effectList.Add(ef);
        }

        // 各エフェクト実行
        foreach (var ef in effectList)
        {
            ef.play();
        }

        while (effectList[effectList.Count - 1].isPlaying)
        {
            yield return 0;
        }

        foreach (var ef in effectList)
        {
            UnityEngine.Object.Destroy(ef.gameObject);
        }

        for ( int i = 0; i < targetList.Count; i++ )
        {
            // A card without a native skill still shows the effect, but its cost stays unchanged.
            if ( targetList[ i ].skillNative == null ) { continue; }
            
            targetList[ i ].addSkillCost( m_AddCost );
        }
    }

    #endregion // Methods
}
