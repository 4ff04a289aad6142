/*
 * Progress is achievementData.charaMaxLv read directly from ServerData, the same value for fixed
 * and daily missions.
 */
using UnityEngine;
using calvonor;

/// <summary>
/// キャラクターレベルが〇〇になる。
/// </summary>
public class MissionType011 : MissionTypeBase {

    #region プロパティ

    /// <summary>
    /// 現在の達成数
    /// </summary>
    public override int progressNum {
        get {
            return SingletonMono<ServerData>.instance.achievementData.charaMaxLv;
        }
    }
    #endregion
    
}
