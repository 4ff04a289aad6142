/*
 * Counts as cleared when bit 128 of tutorialProgress is set, e.g. 133 & 128 = 128. progressNum is
 * then 1, otherwise 0.
 */
using UnityEngine;
using calvonor;

/// <summary>
/// チュートリアル終わり
/// </summary>
public class MissionType009 : MissionTypeBase {

    #region プロパティ

    /// <summary>
    /// 現在の達成数
    /// </summary>
    public override int progressNum {
        get {
            if (checkClear()) return 1;

            return 0;
        }
    }

    #endregion

    #region メソッド

    public override bool checkClear() {
        return ((SingletonMono<ServerData>.instance.userData.tutorialProgress & 128) != 0);
    }

    #endregion
}
