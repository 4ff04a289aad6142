/*
 * Common base for mission progress checks, serving both fixed and daily missions. setData records
 * the order type and looks up the matching row from FixedData: missionData for FIXED,
 * dailyMissionData for DAILY. It then calls resetInstance to cache the achievement and clear-data
 * objects ServerData currently holds. Each descriptive property, and each subclass's progressNum,
 * branches on orderType and throws a UnityException for any other value. checkClear compares the
 * subclass's progressNum with needNum.
 */
using UnityEngine;
using calvonor;

public abstract class MissionTypeBase : MonoBehaviour {

    #region 変数

    /// <summary>
    /// 固定情報
    /// </summary>
    protected FixedMissionData.Param m_MissionData;

    //デイリー固定データ
    protected FixedDailyMissionData.Param m_DailyMissionData;

    /// <summary>
    /// このミッションの順序
    /// </summary>
    private GlobalDefine.MissionOrderType m_OrderType;

    /// <summary>
    /// 現在の達成数
    /// </summary>
    protected AchievementData m_AchievementData;

    /// <summary>
    /// 達成に必要な情報
    /// </summary>
    protected MissionClearData m_MissionClearData;

    /// <summary>
    /// 現在の達成数
    /// </summary>
    protected DailyAchievementData m_DailyAchievementData;

    /// <summary>
    /// 達成に必要な情報
    /// </summary>
    protected DailyMissionClearData m_DailyMissionClearData;


    #endregion


    #region プロパティ

    /// <summary>
    /// ミッションID
    /// </summary>
    public int missionId {
        // Each accessor reads only the row for the current order type. The other row field may be
        // null or hold a row from an earlier setData call.
        get {
            switch (orderType) {
                case GlobalDefine.MissionOrderType.FIXED:
                    return m_MissionData.missionId;

                case GlobalDefine.MissionOrderType.DAILY:
                    return m_DailyMissionData.missionId;
                default:
                    throw new UnityException("OrderType Not Found : OrderType > " + orderType);
            }
        }
    }

    /// <summary>
    /// ミッション種類
    /// </summary>
    public int missionTypeId {
        get {
            switch (orderType) {
                case GlobalDefine.MissionOrderType.FIXED:
                    return m_MissionData.missionTypeId;

                case GlobalDefine.MissionOrderType.DAILY:
                    return m_DailyMissionData.missionTypeId;
                default:
                    throw new UnityException("OrderType Not Found : OrderType > " + orderType);
            }
        }
    }

    /// <summary>
    /// ミッション名
    /// </summary>
    public string missionTitle {
        get {
            switch (orderType) {
                case GlobalDefine.MissionOrderType.FIXED:
                    return m_MissionData.title;

                case GlobalDefine.MissionOrderType.DAILY:
                    return m_DailyMissionData.title;
                default:
                    throw new UnityException("OrderType Not Found : OrderType > " + orderType);
            }

        }
    }

    /// <summary>
    /// ミッション説明
    /// </summary>
    public string missionExplain {
        get {
            switch (orderType) {
                case GlobalDefine.MissionOrderType.FIXED:
                    return m_MissionData.explain;
                case GlobalDefine.MissionOrderType.DAILY:
                    return m_DailyMissionData.explain;
                default:
                    throw new UnityException("OrderType Not Found : OrderType > " + orderType);
            }
        }
    }

    /// <summary>
    /// おれいID
    /// </summary>
    public int rewardId {
        get {
            switch (orderType) {
                case GlobalDefine.MissionOrderType.FIXED:
                    return m_MissionData.rewardId;

                case GlobalDefine.MissionOrderType.DAILY:
                    return m_DailyMissionData.rewardId;
                default:
                    throw new UnityException("OrderType Not Found : OrderType > " + orderType);

            }
        }
    }

    /// <summary>
    /// ミッションに必要な数
    /// </summary>
    public int needNum {
        get {

            switch (orderType) {
                case GlobalDefine.MissionOrderType.FIXED:
                    return m_MissionData.needNum;

                case GlobalDefine.MissionOrderType.DAILY:
                    return m_DailyMissionData.needNum;
                default:
                    throw new UnityException("OrderType Not Found : OrderType > " + orderType);

            }
        }
    }

    /// <summary>
    /// 現在の達成数
    /// </summary>
    abstract public int progressNum { get; }


    /// <summary>
    /// このミッションの順序
    /// </summary>
    public GlobalDefine.MissionOrderType orderType { get { return m_OrderType; } }
    #endregion

    #region メソッド

    /// <summary>
    /// サーバーデータを登録する
    /// </summary>
    public void resetInstance() {

        // The references are re-read at call time, so calling this again picks up whatever objects
        // ServerData holds by then.
        ServerData serverData = SingletonMono<ServerData>.instance;

        m_AchievementData = serverData.achievementData;
        m_MissionClearData = serverData.missionClearData;

        m_DailyAchievementData = serverData.dailyAchievementData;
        m_DailyMissionClearData = serverData.dailyMissionClearData;

        return;
    }

    /// <summary>
    /// データを登録する
    /// </summary>
    /// <param name="i_OrderType"></param>
    /// <param name="i_MissionId"></param>
    virtual public void setData(GlobalDefine.MissionOrderType i_OrderType, int i_MissionId) {

        // An order type other than FIXED or DAILY is still stored but looks up no row, and every
        // property then throws.
        m_OrderType = i_OrderType;

        switch (i_OrderType) {
            case GlobalDefine.MissionOrderType.FIXED:
                // Only one of the two row fields is written; the other keeps its previous value.
                m_MissionData = SingletonMono<FixedData>.instance.missionData.findFromMissionId(i_MissionId);
                break;
            case GlobalDefine.MissionOrderType.DAILY:
                m_DailyMissionData = SingletonMono<FixedData>.instance.dailyMissionData.findFromMissionId(i_MissionId);
                break;
        }

        // Runs last, so a subclass that calls base.setData first can read both the new row and the
        // cached achievement data right after.
        resetInstance();
    }

    virtual public void getReward() {
        Debug.LogWarning("TODO: remove or remake method");
    }

    virtual public bool checkClear() {
        // Example: progressNum 7 with needNum 5 returns true; 4 with 5 returns false. Subclasses
        // may override this, as the tutorial mission does.
        return progressNum >= needNum;
    }

    #endregion
}
