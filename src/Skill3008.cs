/*
 * Attacks a number of times derived from the move counts of the actor's living cards, and chooses
 * a target again before each hit.
 */
using System.Collections;

/// <summary>
/// 手札の動きに比例して攻撃回数決定
/// </summary>
public class Skill3008 : SkillOnceDamage
{
    #region MemberVariables
    private int count;
    public int denominator;
    #endregion // MemberVariables

    #region Methods
    protected override IEnumerator runImpl()
    {
        count = getMoveCountDivision();
        for ( int i = 0; i < count; i++ )
        {
            // 毎回対象を選び直して攻撃していく
            yield return StartCoroutine(runDamage());
        }
    }

    private int getMoveCountDivision()
    {
        int sum = 0;
        var list = actor.deck.aliveList;
        for ( int i = 0; i < list.Count; i++ )
        {
            sum += list[ i ].getMoveCount();
        }
        // Integer division: moves totalling 7 with denominator 3 give 2 hits. The denominator must
        // not be 0.
        return sum / denominator;
    }
    private IEnumerator runDamage( )
    {
        yield return StartCoroutine(selector.select());
        yield return StartCoroutine( base.runImpl() );
    }
    #endregion // Methods
}
