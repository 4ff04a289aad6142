/*
 * Spends all of the actor's mana and hits once for each mana point plus one, choosing a target
 * again before every hit.
 */
using System.Collections;

/// <summary>
/// 残存魔力×ダメージ
/// カードがセットされて参照するときは魔力が１増えてるから注意するべし
/// </summary>
public class Skill3006 : SkillOnceDamage
{
    #region MemberVariables

    /// <summary>
    /// Hit count for the current run; it is set back to 0 when the run ends.
    /// </summary>
    private int useMana;  // 魔力消費数確認

    #endregion // MemberVariables

    #region Methods

    protected override void Start()
    {
        useMana = 0;
        base.Start();
    }

    protected override IEnumerator runImpl()
    {
        memoryUseMana();
        yield return StartCoroutine(runUseMana());

        for ( int i = 0; i < useMana; i++ )
        {
            yield return StartCoroutine(runDamage());
        }

        useMana = 0;
    }

    /// <summary>
    /// カードがセットされて参照するときは魔力が１増えてるから注意するべし
    /// 使用魔力確認
    /// </summary>
    private void memoryUseMana()
    {
        // Read before runUseMana sets mana to zero; mana 3 gives 4 hits.
        useMana = actor.deck.mana + 1;
    }

    /// <summary>
    /// 魔力消費
    /// </summary>
    private IEnumerator runUseMana()
    {
        actor.deck.mana = 0;

        yield return StartCoroutine( actor.deck.playManaGauge() );
    }

    /// <summary>
    /// ダメージ
    /// </summary>
    private IEnumerator runDamage( )
    {
        // 対象を選び直し、いなければ終了
        yield return StartCoroutine(selector.select());
        // When no target is found this hit is skipped, but the loop in runImpl still runs to its
        // full count.
        if ( selector.getTarget() == null )
        {
            yield break ;
        }

        yield return StartCoroutine( base.runImpl() );
    }

    #endregion // Methods
}
