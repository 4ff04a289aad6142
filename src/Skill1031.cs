/*
 * Lowers attack by an amount taken from the actor's maximum HP, and plays the ineffective sequence
 * when the selector has no targets yet.
 */
using System.Collections;

/// <summary>
/// 発動者の最大体力×割合で攻撃力ダウン
/// </summary>
public class Skill1031 : SkillATDown
{
    #region Methods
    protected override IEnumerator runImpl()
    {
        // 対象がまだいない場合
        if (selector.getTargetList().Count <= 0)
        {
            yield return StartCoroutine(runIneffective());
            yield break;
        }
        yield return StartCoroutine(base.runImpl());
    }

    protected override int skillNum (BattleChara chara)
    {
        // 発動者の最大体力が０以下か
        if ( actor.maxHp <= 0 ) 
        {
            return 0;
        }
        // The result is truncated toward zero and is the same for every target: maxHp 1200 with
        // m_DownRate 0.1 gives 120.
        return (int)( actor.maxHp * m_DownRate );
    }
    #endregion //Methods
}
