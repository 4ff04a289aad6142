/*
 * Progress is the player's current level from ServerData, whatever the order type; the base
 * checkClear compares it with needNum.
 */
using UnityEngine;
using calvonor;

/// <summary>
/// プレイヤーレベルが〇〇になる
/// </summary>
public class MissionType010 : MissionTypeBase {

    #region プロパティ

    /// <summary>
    /// 現在の達成数
    /// </summary>
    public override int progressNum {
        get {
            return SingletonMono<ServerData>.instance.userData.lv;
        }
    }

    #endregion


}
