/*
 * Reports progress as harvestNum from the fixed or the daily achievement data, chosen by
 * orderType. Any other order type throws a UnityException. The two data objects are set only once
 * setData has run.
 */
using UnityEngine;

/// <summary>
/// 野菜を〇〇こ収穫する。
/// </summary>
public class MissionType003 : MissionTypeBase {


    #region プロパティ

    /// <summary>
    /// 現在の達成数
    /// </summary>
    public override int progressNum {
        get {
            switch (orderType) {
                case GlobalDefine.MissionOrderType.FIXED:
                    return m_AchievementData.harvestNum;

                case GlobalDefine.MissionOrderType.DAILY:
                    return m_DailyAchievementData.harvestNum;
                default:
                    throw new UnityException("OrderType Not Found : OrderType > " + orderType);

            }
        }
    }

    #endregion
}
