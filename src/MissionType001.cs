/*
 * Reports progress as hybridNum from the fixed or the daily achievement data, chosen by orderType.
 * Any other order type throws a UnityException. The two data objects are set only once setData has
 * run.
 */
using UnityEngine;

/// <summary>
/// 3種類以上の野菜を収穫する。
/// </summary>
public class MissionType001 : MissionTypeBase {

    #region プロパティ

    /// <summary>
    /// 現在の達成数
    /// </summary>
    public override int progressNum {
        get {
            switch (orderType) {
                case GlobalDefine.MissionOrderType.FIXED:
                    return m_AchievementData.hybridNum;

                case GlobalDefine.MissionOrderType.DAILY:
                    return m_DailyAchievementData.hybridNum;
                default:
                    throw new UnityException("OrderType Not Found : OrderType > " + orderType);

            }
        }
    }

    #endregion
}
