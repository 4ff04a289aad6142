using UnityEngine;
/// <summary>
/// アイテム：肥料
/// </summary>
public class Item0600 : ItemBase {

    /// <summary>
    /// アイテムを追加する
    /// </summary>
    /// <param name="i_Num"></param>
    public override void addItem(int i_Num,bool i_IsBuy=false) {
        // Adding has no effect here; the manure count lives only in userData.manure.
        Debug.LogWarning("TODO: remove or remake method");
    }


    //======================================================================
    //プロパティ
    //======================================================================

    /// <summary>
    /// アイテムの所持数
    /// </summary>
    public override int havingNum { get { return serverData.userData.manure; } }

}
