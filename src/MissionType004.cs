/*
 * Tracks progress for one card ID. setData lets the base load the mission row and cache the
 * achievement data, then takes the card ID from the first key of that row. progressNum asks the
 * achievement data of the same order type for that card's harvest count. setData must therefore
 * run before progressNum is read.
 */
using UnityEngine;

/// <summary>
/// 〇〇の野菜を〇〇こかしゅうかくする。
/// </summary>
public class MissionType004 : MissionTypeBase {

    #region 変数・プロパティ

    /// <summary>
    /// 野菜のカードインデックス
    /// </summary>
    public int cardId;

    #endregion


    #region メソッド

    public override void setData(GlobalDefine.MissionOrderType i_OrderType, int i_MissionId) {
        base.setData(i_OrderType, i_MissionId);

        // For an order type other than DAILY or FIXED, cardId keeps its previous value, 0 on a
        // fresh component, and progressNum then throws.
        switch (i_OrderType) {
            case GlobalDefine.MissionOrderType.DAILY:
                cardId = m_DailyMissionData.key[0];
                break;
            case GlobalDefine.MissionOrderType.FIXED:
                cardId = m_MissionData.key[0];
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
                    return m_AchievementData.getCardIdHarvestNum(cardId);

                case GlobalDefine.MissionOrderType.DAILY:
                    return m_DailyAchievementData.getCardIdHarvestNum(cardId);
                default:
                    throw new UnityException("OrderType Not Found : OrderType > " + orderType);

            }
        }
    }

    #endregion
}
