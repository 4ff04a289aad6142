/*
 * Runs the embedded mana charge first, then the inherited cost increase, one after the other.
 */
using System.Collections;

/// <summary>
/// 身代わり 魔力チャージとコスト上昇
/// </summary>
public class Skill3014 : SkillAddCost
{
    #region MemberVariables
    public SkillManaCharge m_ManaCharge;
    #endregion // MemberVariables

    #region Methods
    protected override void Start()
    {
        base.Start();

        // The embedded charge gets this skill's actor and entity after base.Start, so it acts for
        // the same owner.
        m_ManaCharge.actor = actor;
        m_ManaCharge.skillEntity = skillEntity;
        selector.skill = this;
        m_Effect = loadEffectIndex(effectIndex);
    }

    protected override IEnumerator runImpl()
    {
        yield return StartCoroutine( m_ManaCharge.selector.select() );
        yield return StartCoroutine( m_ManaCharge.subrogate() );
        yield return StartCoroutine( base.runImpl() );
    }
    #endregion // Methods
}
