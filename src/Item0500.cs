using UnityEngine;

/// <summary>
/// アイテム：水
/// </summary>
public class Item0500 : ItemBase {

    /// <summary>
    /// アイテムを追加する
    /// </summary>
    /// <param name="i_Num"></param>
    public override void addItem(int i_Num,bool i_IsBuy=false) {
        // Adding has no effect here; the water count lives only in userData.water.
        Debug.LogWarning("TODO: remove or remake method");
    }

    //======================================================================
    //プロパティ
    //======================================================================

    /// <summary>
    /// アイテムの所持数
    /// </summary>
    public override int havingNum { get { return serverData.userData.water; } }
}
