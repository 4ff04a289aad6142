/*
 * Keeps the client's in-memory copy of the player's server-side state in one singleton,
 * ServerData, which has a holder object for each area: profile, cards, items, decks, missions,
 * presents, notices, config, ranking, banners and more. initializeSingleton fills every property
 * with a fresh default object, so readers get non-null holders before any server data arrives;
 * later code swaps them out through the setters. UserData is the serializable profile record:
 * applyDbData copies a DbUserData into it and then derives level and deck cost from experience
 * using the FixedData level table. Stamina, total coin and experience-bar progress are not stored;
 * they are computed when asked, from the stored fields, the level table and TimeManager's current
 * time.
 */
using System;
using UnityEngine;
using calvonor;

public class ServerData : SingletonMono<ServerData>
{
    //ユーザーデータ
    private UserData m_UserData;
    private CardHolder m_UserCardData;
    private ItemHolder m_UserItemData;
    private SeedHolder m_UserSeedData;
    private GrowthHolder m_UserGrowthData;
    private RecoveryHolder m_UserHealthData;
    private DeckHolder m_UserDeckData;
    private ClearHolder m_UserClearData;
    private CardBookHolder m_UserCardBookData;

    //ミッションの達成情報
    private AchievementData m_AchievementData;
    private MissionClearData m_MissionClearData;
    private DailyAchievementData m_DailyAchievementData;
    private DailyMissionClearData m_DailyMissionClearData;

    //  プレゼント箱
    private PresentBox m_PresentBox;

    //  お知らせ
    private NoticeHolder m_NoticeData;

    //環境設定
    private ConfigData m_ConfigData;

    //フレンドに招待したユーザーの情報
    private InviteFriendsData m_InviteData;

    //ランキングデータ
    private RankingData m_RankingData;

    //バナー情報
    private BannerHolder m_BannerData;
    private AreaScheduleHolder m_AreaScheduleData;

    /// <summary>
    /// Each property is a plain pass-through to its backing field with no checks, so whatever is
    /// assigned, including null, is what later readers get.
    /// </summary>
    public UserData userData
    {
        get
        {
            return m_UserData;
        }
        set
        {
            m_UserData = value;
        }
    }
    public CardHolder userCardData
    {
        get
        {
            return m_UserCardData;
        }
        set
        {
            m_UserCardData = value;
        }
    }
    public ItemHolder userItemData
    {
        get
        {
            return m_UserItemData;
        }
        set
        {
            m_UserItemData = value;
        }
    }

    public SeedHolder userSeedData
    {
        get
        {
            return m_UserSeedData;
        }
        set
        {
            m_UserSeedData = value;
        }
    }

    public GrowthHolder userGrowthData
    {
        get
        {
            return m_UserGrowthData;
        }
        set
        {
            m_UserGrowthData = value;
        }
    }

    public RecoveryHolder userHealthData
    {
        get
        {
            return m_UserHealthData;
        }
        set
        {
            m_UserHealthData = value;
        }
    }

    public DeckHolder userDeckData
    {
        get
        {
            return m_UserDeckData;
        }
        set
        {
            m_UserDeckData = value;
        }
    }

    public ClearHolder userClearData
    {
        get
        {
            return m_UserClearData;
        }
        set
        {
            m_UserClearData = value;
        }
    }

    public CardBookHolder userCardBookData
    {
        get
        {
            return m_UserCardBookData;
        }
        set
        {
            m_UserCardBookData = value;
        }
    }

    public MissionClearData missionClearData
    {
        get
        {
            return m_MissionClearData;
        }
        set
        {
            m_MissionClearData = value;
        }
    }

    public AchievementData achievementData
    {
        get
        {
            return m_AchievementData;
        }
        set
        {
            m_AchievementData = value;
        }
    }

    public DailyAchievementData dailyAchievementData
    {
        get
        {
            return m_DailyAchievementData;
        }
        set
        {
            m_DailyAchievementData = value;
        }
    }

    public DailyMissionClearData dailyMissionClearData
    {
        get
        {
            return m_DailyMissionClearData;
        }
        set
        {
            m_DailyMissionClearData = value;
        }
    }

    public PresentBox presentBox
    {
        get
        {
            return m_PresentBox;
        }
        set
        {
            m_PresentBox = value;
        }
    }

    public NoticeHolder noticeData
    {
        get
        {
            return m_NoticeData;
        }
        set
        {
            m_NoticeData = value;
        }
    }

    public ConfigData configData
    {
        get
        {
            return m_ConfigData;
        }
        set
        {
            m_ConfigData = value;
        }
    }

    public InviteFriendsData inviteData
    {
        get
        {
            return m_InviteData;
        }
        set
        {
            m_InviteData = value;
        }
    }

    public RankingData rankingData
    {
        get
        {
            return m_RankingData;
        }
        set
        {
            m_RankingData = value;
        }
    }

    public BannerHolder bannerData
    {
        get
        {
            return m_BannerData;
        }
        set
        {
            m_BannerData = value;
        }
    }

    public AreaScheduleHolder areaScheduleData
    {
        get
        {
            return m_AreaScheduleData;
        }

        set
        {
            m_AreaScheduleData = value;
        }
    }

    /// <summary>
    /// Runs when the singleton is set up. Afterwards each property holds a new default object, so
    /// userData carries the parameterless-constructor defaults (level 1, initial water, manure,
    /// coin and caps) until applyDbData overwrites it.
    /// </summary>
    protected override void initializeSingleton()
    {
        userData = new UserData();
        userCardData = new CardHolder();
        userSeedData = new SeedHolder();
        userItemData = new ItemHolder();
        userGrowthData = new GrowthHolder();
        userHealthData = new RecoveryHolder();
        userDeckData = new DeckHolder();
        userClearData = new ClearHolder();
        userCardBookData = new CardBookHolder();
        userDeckData = new DeckHolder();
        missionClearData = new MissionClearData();
        achievementData = new AchievementData();
        dailyAchievementData = new DailyAchievementData();
        dailyMissionClearData = new DailyMissionClearData();
        presentBox = new PresentBox();
        noticeData = new NoticeHolder();
        configData = new ConfigData();
        inviteData = new InviteFriendsData();
        rankingData = new RankingData();
        bannerData = new BannerHolder();
        areaScheduleData = new AreaScheduleHolder();
    }
}

/// <summary>
/// Serializable so Unity can serialize its public fields; every field is a value type or a string.
/// </summary>
[Serializable]
public class UserData
{
    //  ユーザーネーム
    public string userName;
    public string userId;
    public string simpleId;
    public string invitationCode;
    //レベル
    public int lv;

    //ステータス
    public int exp;                 //経験値
    public int water;               //水
    public int manure;              //肥料
    public int deckCostCap;         //デッキコストの最大値

    //所持金
    public int freeCoin;        //ゲーム内スタートのコイン
    public int tapjoyCoin;      //Tapjoyで獲得したコイン
    public int payCoin;         //有料で購入したコイン

    //その他
    public int lastUseDeckID;   //最後に使用していたデッキのID
    public int cardCap;         // 保有できるカードの最大値
    public int buyCardCap;      //課金で獲得したカードの最大値
    public int recoverySlotCap;     // 保有できる回復カードの数
    public int buyRecoverySlot;     //課金で獲得した回復スロットの最大値
    public int buyFarmSlot;         //課金で獲得した農場スロットの最大値
    /// <summary>
    /// Copied from tutorial_progress on the server record and 0 for a new default user.
    /// </summary>
    public int tutorialProgress;

    public bool isReceivedLoginBonus;

    /// <summary>
    /// The default constructor sets lastLoginDate, gameStartDate and regeneEndTime to DateTime(0);
    /// deactivatedEndDate keeps default(DateTime), which is the same minimum value.
    /// </summary>
    public DateTime lastLoginDate;

    public DateTime deactivatedEndDate;

    /// <summary>
    /// Moment stamina is full again; calcCurrentStamina counts the time left until it.
    /// </summary>
    public DateTime regeneEndTime;
    public DateTime gameStartDate;

    public UserData()
    {
        userName = "ご主人さま";
        lv = 1;
        exp = 0;
        water = GlobalDefine.INITIAL_WATER;
        manure = GlobalDefine.INITIAL_MANURE;
        deckCostCap = GlobalDefine.INITIAL_DECK_COST_CAP;
        freeCoin = GlobalDefine.INITIAL_COIN;
        tutorialProgress = 0;
        lastUseDeckID = 0;
        cardCap = GlobalDefine.INITIAL_CARD_CAP;
        recoverySlotCap = GlobalDefine.INITIAL_RECOVERY_SLOT_CAP;
        lastLoginDate = new DateTime(0L);
        gameStartDate = new DateTime(0L);
        regeneEndTime = new DateTime(0L);
    }

    /// <summary>
    /// Does not chain to the parameterless constructor, so when data is null applyDbData returns at
    /// once and the object keeps type defaults: null name and ids, level 0, zero caps and minimum
    /// dates.
    /// </summary>
    public UserData(DbUserData data)
    {
        applyDbData(data);
    }

    public UserData getClone()
    {
        // MemberwiseClone is a shallow copy, but since every field is a value type or an immutable
        // string, changes to the clone do not reach this instance.
        return this.MemberwiseClone() as UserData;
    }

    // スタミナの最大値
    public int staminaCap
    {
        // Looked up on every read from the level table row for the current lv, so it follows lv as
        // soon as calculateStatus changes it.
        get
        {
            var l_UserLevelData = SingletonMono<FixedData>.instance.userLevelData;
            var l_Data = l_UserLevelData.findFromCurrentLv(lv);
            return l_Data.staminaCap;
        }
    }

    // 所持金
    public int coin
    {
        // Sum of the three coin sources; spending logic that must tell them apart has to read the
        // separate fields.
        get { return freeCoin + tapjoyCoin + payCoin; }
    }

    // Lvの最大値.
    public int maxLv
    {
        get
        {
            // Comes from the server config, not from the FixedData level table that getExpBarRate
            // uses as its ceiling.
            return SingletonMono<ServerData>.instance.configData.maxUserLv;
        }
    }

    // スタミナ計算
    public int calcCurrentStamina()
    {
        // 残り時間計算
        // 回復終了時刻 - 現在時刻.
        var difference = this.regeneEndTime - calvonor.SingletonMono<TimeManager>.instance.now;
        // スタミナ回復時間 / 秒
        int l_TimpeOut = (int)Math.Ceiling( difference.TotalSeconds / GlobalDefine.STAMINA_RECOVERY_SEC);
        // 最大時間.
        int l_MaxTimeOut = this.staminaCap;
        // 現在のスタミナ = 最大スタミナ - 回復スタミナ時間.
        int l_Stamina = l_MaxTimeOut - l_TimpeOut;
        // Stamina is staminaCap minus the number of recovery intervals still left, rounded up. For
        // example, if STAMINA_RECOVERY_SEC were 300 with 650 seconds left, the ceiling of 2.17 is
        // 3, so a cap of 20 gives 17. Once regeneEndTime has passed, the count is zero or negative
        // and this Min pulls the result back to the cap.
        l_Stamina = Math.Min( l_Stamina, l_MaxTimeOut);
        return l_Stamina;
    }

    /// <summary>
    /// Brings lv and deckCostCap into line with exp; applyDbData calls it last, because the server
    /// record carries exp but not these two values.
    /// </summary>
    public void calculateStatus()
    {
        if( getCurrentLevel() >= maxLv)
        {
            // At or above the configured maximum level, exp is cut down to the maximum level's
            // threshold, so experience past the cap is dropped and lv cannot go beyond maxLv.
            exp = SingletonMono<FixedData>.instance.userLevelData.findFromCurrentLv(maxLv).exp;
        }
        // Recomputed after the possible exp clamp, so it uses the clamped value.
        lv = getCurrentLevel();
        // The deck cost limit comes from the level table row for the new level and replaces any
        // earlier value.
        deckCostCap = SingletonMono<FixedData>.instance.userLevelData.findFromCurrentLv(lv).deckCost;
    }

    public int getCurrentLevel()
    {
        return SingletonMono<FixedData>.instance.userLevelData.getCurrentLv(exp);
    }

    public float getExpBarRate()
    {
        FixedUserLevelData l_FixedUserLevelData = SingletonMono<FixedData>.instance.userLevelData;
        // At the table's top level there is no next row to measure against, so the bar reads 0
        // rather than full.
        if ( lv >= l_FixedUserLevelData.getMaxLv() )
        {
            return 0;
        }
        int l_CurrentLevelExp = l_FixedUserLevelData.findFromCurrentLv(lv).exp;
        int l_NextLevelExp = l_FixedUserLevelData.findFromCurrentLv(lv + 1).exp;
        int l_LevelExpGap = l_NextLevelExp - l_CurrentLevelExp;
        // Fraction of the way from this level's threshold to the next. For example, thresholds 100
        // and 160 with exp 130 give 30 / 60 = 0.5.
        float rate = ((float)exp - (float)l_CurrentLevelExp) / (float)l_LevelExpGap;
        return rate;
    }

    /// <summary>
    /// Same calculation as the method above, but for any experience value, with the level worked
    /// out from i_Exp instead of read from lv, so it can show a bar for an amount the user does not
    /// yet have.
    /// </summary>
    public float getExpBarRate(int i_Exp)
    {
        FixedUserLevelData l_FixedUserLevelData = SingletonMono<FixedData>.instance.userLevelData;
        if (l_FixedUserLevelData.getCurrentLv(i_Exp) >= l_FixedUserLevelData.getMaxLv())
        {
            return 0;
        }
        int l_UserLevel = l_FixedUserLevelData.getCurrentLv(i_Exp);
        int l_CurrentLevelExp = l_FixedUserLevelData.findFromCurrentLv(l_UserLevel).exp;
        int l_NextLevelExp = l_FixedUserLevelData.findFromCurrentLv(l_UserLevel + 1).exp;
        int l_LevelExpGap = l_NextLevelExp - l_CurrentLevelExp;
        float rate = ((float)i_Exp - (float)l_CurrentLevelExp) / (float)l_LevelExpGap;
        return rate;
    }

    /// <summary>
    /// データベースデータを適用.
    /// </summary>
    public void applyDbData(DbUserData data)
    {
        // A null record leaves every field as it was, and calculateStatus is not run.
        if (data == null) { return; }
        // userId, lv and deckCostCap are not copied from the record; the last two are derived at
        // the end.
        this.simpleId = data.simple_id;
        this.invitationCode = data.invitation_code;
        this.userName = data.name;
        this.exp = data.exp;
        this.water = data.water;
        this.manure = data.manure;
        this.freeCoin = data.free_coin;
        this.tapjoyCoin = data.tapjoy_coin;
        this.payCoin = data.pay_coin;
        this.lastUseDeckID = data.last_used_deck_id;
        this.cardCap = data.card_slot_cap;
        this.buyCardCap = data.purchased_card_slot_count;
        this.recoverySlotCap = data.recovery_slot_cap;
        this.buyRecoverySlot = data.purchased_recovery_slot_count;
        this.buyFarmSlot = data.purchased_farm_deed_count;
        this.tutorialProgress = data.tutorial_progress;
        this.isReceivedLoginBonus = data.is_received_login_bonus;
        // DateTime.Parse throws on null or malformed text. The fields above are already
        // overwritten by then, so a failure leaves a mix of new values and old dates, and
        // calculateStatus does not run.
        this.lastLoginDate = DateTime.Parse( data.last_logined_at);
        this.regeneEndTime = DateTime.Parse( data.stamina_recovery_end_at);
        this.gameStartDate = DateTime.Parse( data.created_at );
        this.deactivatedEndDate = DateTime.Parse( data.account_deactivated_end_at );
        // Runs after exp is set, so level and deck cost reflect the server's experience value.
        this.calculateStatus();
    }
}
