/*
 * Repeats the inherited single-hit damage up to m_Count times. It prefers the target chosen by
 * m_FirstSelector and falls back to the regular selector when that target is missing or dead.
 */
using System.Collections;


/// <summary>
/// 指定カードを複数回攻撃する
/// </summary>
public class Skill1999 : SkillOnceDamage
{
    #region MemberVariables

    public TargetSelectBase m_FirstSelector;

    public int m_Count;

    #endregion // MemberVariables

    #region Methods

    protected override void Start()
    {
        base.Start();
        m_FirstSelector.skill = this;
    }

    protected override IEnumerator runImpl()
    {
        yield return StartCoroutine(m_FirstSelector.select());
        var target = m_FirstSelector.getTarget();
        // 対象が死んでいる場合、通常の対象に切り替える
        if ( target == null || !target.isAlive )
        {
            target = selector.getTarget();
        }

        // m_Count回
        for( int i = 0; i < m_Count; ++i )
        {
            // ターゲットがいなかったら終了
            if( target == null ) { yield break; }
            // target が死んでいるかどうかチェック,死んでいたら終了
            if( !target.isAlive ) { yield break; }

            // The local target only decides whether the loop continues. When a hit kills it, the
            // regular selector runs again and the loop goes on with that choice, and it ends once
            // no live target remains.
            yield return StartCoroutine(base.runImpl());
            // target が死んでいるかどうかチェック,死んでいたら再検索
            if( !target.isAlive )
            {
                yield return StartCoroutine(selector.select());
                target = selector.getTarget();
            }
        }

    }
    #endregion // Methods
}
