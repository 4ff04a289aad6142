/*
 * Demotes the selected card and replaces its base moves with the configured pattern. The change is
 * applied when the effect shows its icon, and the effect is destroyed after it stops playing.
 */
using System.Collections;

/// <summary>
/// みずくさい
/// 指定したカードを『原本』にして、基本形に戻す
/// </summary>
public class Skill3000 : SkillBase
{
    #region MemberVariables

    private LWFSkillSimple m_Effect;

    /// <summary>
    /// Nine flags, used in this order when the actor is an enemy and in reverse order when the
    /// actor is a player.
    /// </summary>
    public bool[] m_ChangeMoves = new bool[9];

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
        BattleChara targetChara = selector.getTarget();

        // 陣営によって配置が異なる
        var moves = new bool[m_ChangeMoves.Length];
        if (actor.isPlayer)
        {
            for (int i = 0; i < m_ChangeMoves.Length; i++)
            {
                // The reversal maps index 0 to 8, 1 to 7 and so on, and index 4 stays in place.
                moves[i] = m_ChangeMoves[m_ChangeMoves.Length - i - 1];
            }
        } 
        else
        {
            moves = m_ChangeMoves;
        }

        var iconPos = targetChara.getIconPositon();
        var ef = ( Instantiate( m_Effect.gameObject ) as UnityEngine.GameObject ).GetComponent< LWFSkillShowCallBack >();
        
        ef.load();
		ef.repositionMoveToLwf( iconPos.x, iconPos.y );
        
        ef.showIconCallback = () =>
        { 
            targetChara.isPromoted = false;
            // A fresh copy is passed, so the target never receives the serialized field or the
            // local reversed array itself.
            targetChara.setBaseMoves((bool[])moves.Clone());
        };
		
		ef.play();
		
		while ( true )
		{
			if ( !ef.isPlaying ) { break; }
			yield return 0;
		}
		
		Destroy( ef.gameObject );
    }
    #endregion // Methods
}
