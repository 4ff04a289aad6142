/*
 * Reports the card cap from ServerData's user data as this item's held count. capCheck always
 * returns false. There is no useItem override, so the base version returns false.
 */
using UnityEngine;

public class Item0300 : ItemBase {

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
    public override int havingNum { get { return serverData.userData.cardCap; } }

    /// <summary>
    /// カップ到達チェック
    /// </summary>
    public override bool capCheck { get { return false; } }
}
