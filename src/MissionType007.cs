/*
 * Reports progress as winNum from the fixed or the daily achievement data, chosen by orderType.
 * Other order types throw a UnityException. The data objects are set only once setData has run.
 */
using UnityEngine;

/// <summary>
/// バトルで〇〇連勝している。
/// </summary>
public class MissionType007 : MissionTypeBase {


    #region プロパティ

    /// <summary>
    /// 現在の達成数
    /// </summary>
    public override int progressNum {
        get {
            switch (orderType) {
                case GlobalDefine.MissionOrderType.FIXED:
                    return m_AchievementData.winNum;
                case GlobalDefine.MissionOrderType.DAILY:
                    return m_DailyAchievementData.winNum;
                default:
                    throw new UnityException("OrderType Not Found : OrderType > " + orderType);

            }
        }
    }
    #endregion
}
