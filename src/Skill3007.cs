/*
 * Raises the skill cost of the selected cards and of the actor's current attack target. All
 * effects start together, and the last one created decides when the wait ends. The cost change is
 * applied only after the effects are destroyed.
 */
using static GlobalDefine;

using System.Collections.Generic;


/// <summary>
/// 選択したカードと攻撃対象のカードのスキルコストを上昇させる
/// </summary>
public class Skill3007 : SkillBase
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
        var targetList = selector.getTargetList();
        // The attack target is looked up by the deck's targetIndex and is added only while it is
        // alive.
        var attackTarget = battleController.getExistCardData( actor.deck.targetIndex );
        // 攻撃対象のカードを追加
        if(attackTarget.isAlive)
        {
            targetList.Add( attackTarget );
        }

        // エフェクトリスト作成
        var effectList = new List<LWFSkillSimple>();

        for (int i = 0; i < targetList.Count; i++)
        {
            var iconPos = targetList[i].getIconPositon();
            var ef = (Instantiate(m_Effect.gameObject) as UnityEngine.GameObject).GetComponent<LWFSkillSimple>();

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
            // Cards without a native skill are skipped. The list is not checked for duplicates, so
            // a card that is both selected and attacked gets m_AddCost twice.
            if ( targetList[ i ].skillNative == null ) { continue; }
            
            targetList[ i ].addSkillCost( m_AddCost );
        }
    }

    #endregion // Methods
}
