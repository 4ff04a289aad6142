/*
 * Reports the recovery slot cap from ServerData's user data as the held count. capCheck returns
 * true once that cap is at or above GlobalDefine.RECOVERY_MAX_SLOT_CAP, so equal values already
 * count as reached.
 */
using UnityEngine;

public class Item0400 : ItemBase {

    /// <summary>
    /// アイテムを追加する
    /// </summary>
    /// <param name="i_Num"></param>
    public override void addItem(int i_Num,bool i_IsBuy=false) {
        Debug.LogWarning("TODO: remove or remake method");
    }


    //======================================================================
    //プロパティ
    //======================================================================

    /// <summary>
    /// アイテムの所持数
    /// </summary>
    public override int havingNum { get { return serverData.userData.recoverySlotCap; } }

    /// <summary>
    /// カップ到達チェック
    /// </summary>
    public override bool capCheck { get { return serverData.userData.recoverySlotCap >= GlobalDefine.RECOVERY_MAX_SLOT_CAP; } }
   
}
