/*
 * Tracks progress for one card type. setData lets the base load the mission row and cache the
 * achievement data, then takes the card type from the second key of that row. progressNum asks the
 * achievement data of the same order type for the harvest count of that type. setData must run
 * before progressNum is read.
 */
using UnityEngine;

/// <summary>
/// 〇〇の野菜を〇〇こかしゅうかくする。
/// </summary>
public class MissionType005 : MissionTypeBase {
    #region 変数・プロパティ

    /// <summary>
    /// 野菜のカードインデックス
    /// </summary>
    public int cardType;

    #endregion


    #region メソッド

    public override void setData(GlobalDefine.MissionOrderType i_OrderType, int i_MissionId) {
        base.setData(i_OrderType, i_MissionId);

        // For an order type other than DAILY or FIXED, cardType keeps its previous value, 0 on a
        // fresh component, and progressNum then throws.
        switch (i_OrderType) {
            case GlobalDefine.MissionOrderType.DAILY:
                cardType = m_DailyMissionData.key[1];
                break;
            case GlobalDefine.MissionOrderType.FIXED:
                cardType = m_MissionData.key[1];
                break;
        }

    }

    /// <summary>
    /// 現在の達成数
    /// </summary>
    public override int progressNum {
        get {
            switch (orderType) {
                case GlobalDefine.MissionOrderType.FIXED:
                    return m_AchievementData.getCardTypeHarvestNum(cardType);

                case GlobalDefine.MissionOrderType.DAILY:
                    return m_DailyAchievementData.getCardTypeHarvestNum(cardType);
                default:
                    throw new UnityException("OrderType Not Found : OrderType > " + orderType);

            }
        }
    }

    #endregion
}
