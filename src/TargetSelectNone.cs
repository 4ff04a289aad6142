/*
 * select passes null to setupAction and finishes at once, picking no target itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TargetSelectNone : TargetSelectBase
{
    public override IEnumerator select()
    {
        // ターゲットを配列から登録する
        setupAction(null);

        yield break;
    }
}
