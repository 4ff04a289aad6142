/*
 * Promotes every selected card and gives it the leader's move pattern. Start reads that pattern
 * once from the fixed move data. runImpl creates an effect clone at the origin, plays it until it
 * stops and then destroys it. The change itself happens in apply, which the clone calls through
 * showIconCallback while it plays, so targets change in the middle of the effect rather than after
 * it.
 */
using static GlobalDefine;

using System.Collections;
using System.Collections.Generic;

using calvonor;

/// <summary>
/// 対象カードをリーダーの動きにして昇格させる
/// </summary>
public class Skill3001 : SkillBase
{
    #region MemberVariables

	private LWFSkillShowCallBack m_Effect;
    private LWFSkillShowCallBack m_EffectClone;

    private bool[] m_Moves;

    #endregion // MemberVariables

    #region Methods

    protected override void Start()
    {
        base.Start();
        selector.skill = this;
        m_Effect = loadEffectIndex(effectIndex) as LWFSkillShowCallBack;

		var data = SingletonMono< FixedData >.instance.moveData;
		// Read once per instance and reused on every run, which is why apply gives each target a
		// copy.
		m_Moves = data.findFromMoveId( LEADER_CHARA_MOVE_ID ).value;
    }

    protected override IEnumerator runImpl()
    {
        createEffect();
        yield return StartCoroutine(runEffect());
        deleteEffectObj();
        yield return 0;
    }

    /// <summary>
    /// スキル効果を適用する
    /// </summary>
    public void apply()
    {
        var list = selector.getTargetList();
        foreach (var target in list)
        {
            target.isPromoted = true;
            // Each target gets its own copy, so no two characters share the m_Moves array.
            target.setBaseMoves((bool[])m_Moves.Clone());
        }
    }

    /// <summary>
    /// LWFエフェクトのクローンを作成する
    /// </summary>
    private void createEffect()
    {
        var go = ( Instantiate( m_Effect.gameObject ) as UnityEngine.GameObject );
        m_EffectClone = go.GetComponent< LWFSkillShowCallBack >();
        m_EffectClone.load();
        m_EffectClone.repositionMoveToLwf( 0f, 0f );
        m_EffectClone.showIconCallback = apply;
    }


    /// <summary>
    /// エフェクト実行
    /// </summary>
    private IEnumerator runEffect()
    {
        m_EffectClone.play();

        while ( m_EffectClone.isPlaying )
        {
            yield return 0;
        }
    }


    /// <summary>
    /// エフェクトオブジェクトの削除
    /// </summary>
    private void deleteEffectObj()
    {
        Destroy(m_EffectClone.gameObject);
        m_EffectClone = null;
    }

    #endregion // Methods
}
