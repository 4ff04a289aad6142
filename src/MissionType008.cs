/*
 * Tracks clears of one map stage. setData reads the world, area and stage IDs from key positions
 * 2, 3 and 4 of the mission row, after the base has loaded that row and cached the achievement
 * data. progressNum passes the three IDs to getMapClearNum on the achievement data of the same
 * order type. Until setData runs, all three IDs are 0.
 */
using UnityEngine;

/// <summary>
/// マップの中ボスステージを〇面クリアしている。
/// </summary>
public class MissionType008 : MissionTypeBase {

    #region 変数

    private int m_WorldId;
    private int m_AreaId;
    private int m_StageId;

    #endregion


    #region メソッド

    public override void setData(GlobalDefine.MissionOrderType i_OrderType, int i_MissionId) {
        base.setData(i_OrderType, i_MissionId);

        // Keys 0 and 1 of the row are not read here. An order type other than DAILY or FIXED
        // leaves the three IDs unchanged.
        switch (i_OrderType) {
            case GlobalDefine.MissionOrderType.DAILY:
                m_WorldId = m_DailyMissionData.key[2];
                m_AreaId = m_DailyMissionData.key[3];
                m_StageId = m_DailyMissionData.key[4];
                break;
            case GlobalDefine.MissionOrderType.FIXED:
                m_WorldId = m_MissionData.key[2];
                m_AreaId = m_MissionData.key[3];
                m_StageId = m_MissionData.key[4];
                break;
        }
    }


    #endregion

    #region プロパティ

    /// <summary>
    /// 現在の達成数
    /// </summary>
    public override int progressNum {
        get {
            switch (orderType) {
                case GlobalDefine.MissionOrderType.FIXED:
                    return m_AchievementData.getMapClearNum(m_WorldId, m_AreaId,m_StageId);

                case GlobalDefine.MissionOrderType.DAILY:
                    return m_DailyAchievementData.getMapClearNum(m_WorldId, m_AreaId,m_StageId);
                default:
                    throw new UnityException("OrderType Not Found : OrderType > " + orderType);

            }
        }
    }
    #endregion

   
}
