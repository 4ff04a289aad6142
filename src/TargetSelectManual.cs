/*
 * Holds targets assigned from outside through the write-only targetList and target properties.
 * select only hands null to setupAction and finishes in one step, while getTargetList and
 * getTarget return whatever was last assigned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TargetSelectManual : TargetSelectBase
{
    private List<BattleChara> m_TargetList;
    private BattleChara m_Target;


    public List<BattleChara> targetList
    {
        set {
            m_TargetList = value;
        }
    }


    public BattleChara target
    {
        set {
            m_Target = value;
        }
    }


    protected override void Start()
    {
        base.Start();

        // Replaces any list assigned through targetList before Start runs with an empty one.
        m_TargetList = new List<BattleChara>();
    }


    // ターゲットリスト
    public override List<BattleChara> getTargetList()
    {
        return m_TargetList;
    }



    // セレクトターゲットを返却
    public override BattleChara getTarget()
    {
        return m_Target;
    }


    public override IEnumerator select()
    {
        // ターゲットを配列から登録する
        setupAction(null);

        yield break;
    }
}
