/// <summary>
/// 所持魔力＋１に比例したダメージを与える
/// </summary>
public class Skill3003 : SkillOnceDamage
{
    #region Methods

    /// <summary>
    /// 所持魔力に比例したダメージを出す
    /// </summary>
    protected override int skillDamage(BattleChara target)
    {
        // Mana is offset by one, so zero mana still deals attack × rate. Attack 100, rate 0.5 and
        // mana 2 give 150, which is then capped at ATTACK_MAX.
        int dmg = (int)( actor.attack * m_DamageRate * ( actor.deck.mana + 1 ) );
        return UnityEngine.Mathf.Min(BattleDefine.ATTACK_MAX, dmg);
    } 

    #endregion // Methods
}
