/*
 * Reports progress as loginNum from the daily or the fixed achievement data, chosen by orderType.
 * Any other order type throws a UnityException. The data objects are set only once setData has
 * run.
 */
using UnityEngine;

/// <summary>
/// ログインボーナスチェック
/// </summary>
public class MissionType012 : MissionTypeBase {

    #region プロパティ

    /// <summary>
    /// 現在の達成数
    /// </summary>
    public override int progressNum {
        get {
            switch (orderType) {
                case GlobalDefine.MissionOrderType.DAILY:
                    return m_DailyAchievementData.loginNum;
                case GlobalDefine.MissionOrderType.FIXED:
                    return m_AchievementData.loginNum;
                default:
                    throw new UnityException("OrderType Not Found : OrderType > " + orderType);
            }
        }
    }

    #endregion


}
