/*
 * Reports how many seeds with ID m_SeedId the player holds, read from ServerData's seed list.
 * Unlike the item classes, havingNum returns 0 for an absent ID without adding an entry to the
 * list.
 */
using UnityEngine;
/// <summary>
/// アイテムの種
/// </summary>
public class ItemShopSeed : ItemBase {

    public int m_SeedId;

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
    public override int havingNum {
        get {

            //アイテムが無かったら0を返す
            if (serverData.userSeedData.seedList.ContainsKey(m_SeedId)) {
                return serverData.userSeedData.seedList[m_SeedId];
            }

            return 0; 
        }
    }

}
