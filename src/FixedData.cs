/*
 * Holds each fixed master table as a pair: a standard asset assigned on the component and an
 * optional replacement read from a downloaded asset bundle. The applyDLC coroutine checks that DLC
 * is enabled and that the bundle file exists. It then downloads the bundle into masterDataBundle
 * and runs loadFixedData once per table, each time handing the loaded asset to a callback that
 * stores it in the matching DLC field. Each public table property returns the DLC copy when one is
 * present and the standard copy otherwise. isReady is the shared flag that applyDLC sets after its
 * last load and checks at its start to unload an earlier bundle.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ゲーム標準データを管理
/// </summary>
public class FixedData : calvonor.SingletonMono<FixedData> {

    /// <summary>
    /// Set by applyDLC before the download and read by every loadFixedData call, so table loads
    /// only work after it has been created and downloaded. It is null until then and again after
    /// unloadDLC.
    /// </summary>
    private AssetBundleRef masterDataBundle;								// マスターデータAssetBundle

    /// <summary>
    /// Backing field for isReady: false after initializeSingleton, and set true by applyDLC only
    /// after its last table load.
    /// </summary>
    bool		m_IsReady	= false;		// 準備フラグ
    /// <summary>
    /// The setter is public, so other code can change the flag as well; applyDLC reads it to decide
    /// whether an earlier bundle must be unloaded before downloading again.
    /// </summary>
    public bool isReady {
        get { return m_IsReady; }
        set { m_IsReady = value; }
    }
	
    /// <summary>
    /// シングルトンによる生成、破棄
    /// </summary>
    protected override void initializeSingleton ( ) {
        // 準備フラグ
        isReady = false;
        // With no bundle yet, unloadDLC returns at once until applyDLC has created one.
        masterDataBundle = null;
    }

    /// <summary>
    ///  DLC適用
    /// </summary>
    public	IEnumerator	applyDLC()
    {
        // DLC有効かどうか
        if(GlobalDefine.enableDLC == false)
        {
            // With DLC disabled nothing is downloaded, the DLC fields keep their values (null on a
            // fresh start) and the properties serve the standard tables.
            yield break;
        }

        // ファイルが落ちているか
        string bundleName = "MasterData";
        // The presence check looks under dlcSavePath for MasterData.unity3d, while the download
        // below is given dlcLoadPath and the bundle name.
        string filePath = GlobalDefine.dlcSavePath + "/" + bundleName + ".unity3d";

        if(System.IO.File.Exists(filePath) == false)
        {
            // A missing file only logs a warning; the tables, the bundle and isReady are left as
            // they are.
            Debug.LogWarning("Not Found : " + filePath);
            yield break;
        }

        // DLC読み込み済みかどうか
        if( isReady )
        {
            // DLCアンロード
            unloadDLC( );
        }

        // ダウンロード
        masterDataBundle = new AssetBundleRef(GlobalDefine.dlcLoadPath, bundleName, 10f);
        // applyDLC waits here for the whole download; www and its assetBundle are only inspected
        // once this inner coroutine has finished.
        yield return StartCoroutine( masterDataBundle.downloadAssetBundle( ) );

        // A failed download ends applyDLC before any table is touched, so DLC tables from an
        // earlier run stay in use and isReady is not changed.
        if( masterDataBundle.www == null )
        {
            yield break;
        }

        // Same silent exit when the download gave no bundle; loadFixedData repeats these checks
        // for each table.
        if ( masterDataBundle.www.assetBundle == null )
        {
            yield break;
        }

        // カードデータ読み込み
        yield return StartCoroutine ( loadFixedData <FixedCardData>( "CardData", ( data ) => 
                                      {
                                        // Each table load is started with StartCoroutine and
                                        // awaited, so tables are read strictly one after another
                                        // in the order below, each taking at least a frame. The
                                        // callback stores whatever loadFixedData passes, null
                                        // included, in the DLC field.
                                        m_CardDataDLC = data;
                                      } ) );

        // カードタイプデータ読み込み
        yield return StartCoroutine ( loadFixedData <FixedCardTypeData>( "CardTypeData", ( data ) =>
                                     {
                                       m_CardTypeDataDLC = data;
                                     } ) );

        // スキルデータ読み込み
        yield return StartCoroutine ( loadFixedData <FixedSkillData>( "SkillData", ( data ) =>
                                     {
                                       m_SkillDataDLC = data;
                                     } ) );

        // 移動パネルデータ読み込み
        yield return StartCoroutine ( loadFixedData <FixedMoveData>( "MoveData", ( data ) =>
                                     {
                                       m_MoveDataDLC = data;
                                     } ) );

        // シードパネルデータ読み込み
        yield return StartCoroutine ( loadFixedData <FixedSeedData>( "SeedData", ( data ) =>
                                     {
                                       m_SeedDataDLC = data;
                                     } ) );

        // シードパネルテーブルデータ読み込み
        yield return StartCoroutine ( loadFixedData <FixedSeedTableData>( "SeedTableData", ( data ) =>
                                     {
                                       m_SeedTableDataDLC = data;
                                     } ) );

        // テキストデータ読み込み
        yield return StartCoroutine ( loadFixedData <FixedTextData>( "TextData", ( data ) =>
                                     {
                                       m_TextDataDLC = data;
                                     } ) );

        // 会話テキストデータ読み込み
        yield return StartCoroutine ( loadFixedData <FixedMessageCharaData>( "MessageCharaData", ( data ) =>
                                     {
                                       m_MessageCharaDataDLC = data;
                                     } ) );
        // TIPSテキストデータ読み込み
        yield return StartCoroutine ( loadFixedData <FixedTipsTextData>( "TipsTextData", ( data ) =>
                                     {
                                       m_TipsTextDataDLC = data;
                                     } ) );

        /// アイテムデータ読み込み
        yield return StartCoroutine ( loadFixedData <FixedItemData>( "ItemData", ( data ) =>
                                     {
                                       m_ItemDataDLC = data;
                                     } ) );
        /// ショップアイテムデータ読み込み
        yield return StartCoroutine ( loadFixedData <FixedShopItemData>( "ShopItemData", ( data ) =>
                                     {
                                       m_ShopItemDataDLC = data;
                                     } ) );
        /// ショップコインデータ読み込み
        yield return StartCoroutine ( loadFixedData <FixedShopCoinData>( "ShopCoinData", ( data ) =>
                                     {
                                       m_ShopCoinDataDLC = data;
                                     } ) );
        /// ワールドデータの読み込み
        yield return StartCoroutine ( loadFixedData <FixedBattleWorldData>( "BattleWorldData", (data) =>
                                     {
                                       // The world table loaded here is served by worldData, the
                                       // starting point of the world, area and stage lookup chain
                                       // in FixedEnemyTableData.findFromStageId.
                                       m_WorldDataDLC = data;
                                     } ) );

        // エリアデータ読み込み
        yield return StartCoroutine ( loadFixedData <FixedBattleAreaData>( "BattleAreaData", ( data ) =>
                                     {
                                       m_AreaDataDLC = data;
                                     } ) );

        // バトルステージデータ読み込み
        yield return StartCoroutine ( loadFixedData <FixedBattleStageData>( "BattleStageData", ( data ) =>
                                     {
                                       // BattleStageData and EventStageData are both read as
                                       // FixedBattleStageData into separate fields, which
                                       // getAllStageData later joins with the normal sheets first.
                                       m_NormalStageDataDLC = data;
                                     } ) );

        // イベントバトルステージデータ読み込み
        yield return StartCoroutine ( loadFixedData <FixedBattleStageData>( "EventStageData", ( data ) =>
                                     {
                                       m_EventStageDataDLC = data;
                                     } ) );

        // ステージ制限データ読み込み
        yield return StartCoroutine ( loadFixedData <FixedStageLimitationData>( "StageLimitationData", ( data ) =>
                                     {
                                       m_StageLimitationDataDLC = data;
                                     } ) );

        /// エネミーレベルデータ
        yield return StartCoroutine( loadFixedData <FixedEnemyLevelData>( "BattleEnemyLevelData", ( data ) =>
                                     {
                                       // Enemy level, priority and table data are three separate
                                       // assets, and each is searched by sheet name within its own
                                       // class.
                                       m_EnemyLevelDataDLC = data;
                                     } ) );

        /// エネミープライオリティデータ
        yield return StartCoroutine( loadFixedData <FixedEnemyPriorityData>( "BattleEnemyPriorityData", ( data ) =>
                                     {
                                       m_EnemyPriorityDataDLC = data;
                                     } ) );

        /// エネミーテーブルデータ読み込み
        yield return StartCoroutine ( loadFixedData <FixedEnemyTableData>( "BattleEnemyTableData", ( data ) =>
                                     {
                                       m_EnemyTableDataDLC = data;
                                     } ) );

        /// ボーナス定数テーブルデータ読み込み
        yield return StartCoroutine( loadFixedData<FixedBonusTableData>( "BonusTableData", ( data ) =>
                                     {
                                       m_BonusTableDataDLC = data;
                                     } ) );

        // レベルカーブデータ読み込み
        yield return StartCoroutine ( loadFixedData <FixedLevelCurveData>( "LevelCurveData", ( data ) =>
                                     {
                                       m_LevelCurveDataDLC = data;
                                     } ) );

        // ブランドデータ読み込み
        yield return StartCoroutine ( loadFixedData <FixedBrandData>( "BrandData", ( data ) =>
                                     {
                                       m_BrandDataDLC = data;
                                     } ) );

        // レアデータ読み込み
        yield return StartCoroutine ( loadFixedData <FixedRareData>( "RareData", ( data ) =>
                                     {
                                       m_RareDataDLC = data;
                                     } ) );

        // プレイヤーレベルデータ読み込み
        yield return StartCoroutine ( loadFixedData <FixedUserLevelData>( "UserLevelData", ( data ) =>
                                     {
                                       m_UserLevelDataDLC = data;
                                     } ) );
        
        // フレンド要請時初回付与カードデータ読み込み
        yield return StartCoroutine ( loadFixedData <FixedFirstCardTableData>( "FirstCardTableData", ( data ) =>
                                     {
                                       m_FirstCardTableDataDLC = data;
                                     } ) );

        /// ミッションマスターデータ読み込み
        yield return StartCoroutine ( loadFixedData <FixedMissionData>( "MissionData", ( data ) =>
                                     {
                                       m_MissionDataDLC = data;
                                     } ) );

        // デイリーミッションマスターデータ読み込み
        yield return StartCoroutine ( loadFixedData <FixedDailyMissionData>( "DailyMissionData", ( data ) =>
                                     {
                                       m_DailyMissionDataDLC = data;
                                     } ) );
        
        // ミッション報酬データ読み込み
        yield return StartCoroutine ( loadFixedData <FixedMissionRewardData>( "MissionRewardData", ( data ) =>
                                     {
                                       m_MissionRewardDataDLC = data;
                                     } ) );
        // NGWORDS
        yield return StartCoroutine ( loadFixedData <FixedNGWordData>( "NGWordData", ( data ) =>
                                     {
                                       m_NGWordDataDLC = data;
                                     } ) );
        //ハイブリッドレートテーブルデータ読み込み
        yield return StartCoroutine ( loadFixedData <FixedHybridRateData>( "HybridRateData", ( data ) =>
                                     {
                                       // HybridRateData feeds hybridRateData, whose getRateData
                                       // walks the rows by probability.
                                       m_HybridRateDataDLC = data;
                                     } ) );
        //アドレスデータ読み込み
        yield return StartCoroutine ( loadFixedData <FixedAddressData>( "AddressData", ( data ) =>
                                     {
                                       m_AddressDataDLC = data;
                                     } ) );

        // ランキングデータ読み込み
        yield return StartCoroutine( loadFixedData<FixedRankingData>("RankingData", ( data ) =>
                                     {
                                       m_RankingDataDLC = data;
                                     } ) );

        // パーティトラック
        yield return StartCoroutine( loadFixedData<FixedPartytrackData>("PartyTrackData", ( data ) =>
                                     {
                                       m_PartytrackDLC = data;
                                     } ) );

        // Set even if some assets came back null, because loadFixedData reports no failure; such
        // tables just fall back to their standard copies.
        isReady = true;
    }
    
    
    /// <summary>
    ///  DLCアンロード
    /// </summary>
    public	void	unloadDLC()
    {
        // Nothing to release when applyDLC never created a bundle or it was already unloaded.
        if(masterDataBundle == null )
        {
            return;
        }

        // Only the bundle is released and the reference cleared; isReady and the DLC table fields
        // are not reset here.
        masterDataBundle.doneAndUnload();
        masterDataBundle = null;
    }

    /// <summary>
    ///  固定値データ読み込み
    /// </summary>
    private	IEnumerator	loadFixedData <T> ( string fileName, System.Action<T> action ) where T : UnityEngine.Object
    {
        // 本体データが無い
        if(masterDataBundle.www == null)
        {
            // Every guard is repeated per call. On a null www the load ends without invoking the
            // callback, so the target DLC field keeps its previous value.
            yield break;
        }
        
        if ( masterDataBundle.www.assetBundle == null )
        {
            // Unlike the www check, a missing bundle is logged as an error before the load ends,
            // again without calling the callback.
            Debug.LogError ( "Assetbundle is Null" );
            yield break;
        }

        // リソース読み込み
        T	asset = masterDataBundle.www.assetBundle.Load (fileName, typeof(T) ) as T;
        // Load is synchronous, so the asset is already available; yielding a plain object just
        // makes the coroutine resume on the next frame.
        yield return asset;

        // The callback runs even when asset is null, for example when the bundle has no asset
        // named fileName of type T, because the as cast then yields null. The DLC field becomes
        // null and its property falls back to the standard table.
        action.Invoke ( asset );
    }

    /// <summary>
    /// カードリスト検索
    /// </summary>
    public FixedCardData cardData {
        // Callers should read tables through these properties: the public m_ fields hold only the
        // standard copy and ignore any DLC data.
        get {
            // UnityEngine.Object's bool conversion is used here, so the DLC table counts only when
            // it is assigned and not destroyed.
            if(m_CardDataDLC)
            {
                return m_CardDataDLC;
            }

            // Null if no standard table was assigned on the component and no DLC table is loaded.
            return m_CardData;
        }
    }
    // スタンダードなデータ
    public FixedCardData m_CardData;
    // DLC用データ
    private	FixedCardData m_CardDataDLC;

    /// <summary>
    /// カードタイプリスト検索 
    /// </summary>
    public FixedCardTypeData cardTypeData {
        get {
            // Example: after applyDLC has loaded CardTypeData from the bundle, this returns the
            // bundle copy. With DLC disabled or that asset missing, m_CardTypeDataDLC is null and
            // m_CardTypeData is returned.
            if(m_CardTypeDataDLC)
            {
                return m_CardTypeDataDLC;
            }

            return m_CardTypeData;
        }
    }
    // スタンダードなデータ
    public FixedCardTypeData m_CardTypeData;
    // DLC用データ
    private	FixedCardTypeData m_CardTypeDataDLC;

    /// <summary>
    /// スキルリスト検索 
    /// </summary>
    public FixedSkillData skillData {
        get {
            if(m_SkillDataDLC)
            {
                return m_SkillDataDLC;
            }

            return m_SkillData;
        }
    }
    // スタンダードなデータ
    public FixedSkillData m_SkillData;
    // DLC用データ
    private	FixedSkillData m_SkillDataDLC;

    /// <summary>
    /// 移動パネルリスト検索 
    /// </summary>
    public FixedMoveData moveData { 
        get {
            // Each property is resolved on every read, so the result changes as soon as applyDLC
            // stores a new table.
            if(m_MoveDataDLC)
            {
                return m_MoveDataDLC;
            }

            return m_MoveData;
        }
    }
    // スタンダードなデータ
    public FixedMoveData m_MoveData;
    // DLC用データ
    private	FixedMoveData m_MoveDataDLC;

    /// <summary>
    /// シードパネルリスト検索 
    /// </summary>
    public FixedSeedData seedData { 
        get {
            if(m_SeedDataDLC)
            {
                return m_SeedDataDLC;
            }

            return m_SeedData;
        }
    }
    // スタンダードなデータ
    public FixedSeedData m_SeedData;
    // DLC用データ
    private	FixedSeedData m_SeedDataDLC;

    /// <summary>
    /// シードパネルリストテーブル検索 
    /// </summary>
    public FixedSeedTableData seedTableData {
        get {
            // Nothing here notifies holders of a returned table, so a reference kept by a caller
            // stays on the old copy after a later applyDLC.
            if(m_SeedTableDataDLC)
            {
                return m_SeedTableDataDLC;
            }

            return m_SeedTableData;
        }
    }
    // スタンダードなデータ
    public FixedSeedTableData m_SeedTableData;
    // DLC用データ
    private	FixedSeedTableData m_SeedTableDataDLC;

    /// <summary>
    /// テキストリスト検索
    /// </summary>
    public FixedTextData textData {
        get {
            // Text, message and tips tables are separate assets, so one can come from the bundle
            // while another falls back to its standard copy.
            if(m_TextDataDLC)
            {
                return m_TextDataDLC;
            }

            return m_TextData;
        }
    }
    // スタンダードなデータ
    public FixedTextData m_TextData;
    // DLC用データ
    private	FixedTextData m_TextDataDLC;

    /// <summary>
    /// 会話リスト検索 
    /// </summary>
    public FixedMessageCharaData messageCharaData {
        get {
            if(m_MessageCharaDataDLC)
            {
                return m_MessageCharaDataDLC;
            }

            return m_MessageCharaData;
        }
    }
    // スタンダードなデータ
    public FixedMessageCharaData m_MessageCharaData;
    // DLC用データ
    private	FixedMessageCharaData m_MessageCharaDataDLC;

    /// <summary>
    /// TIPSリスト検索 
    /// </summary>
    public FixedTipsTextData tipsTextData {
        get
        {
            if(m_TipsTextDataDLC)
            {
                return m_TipsTextDataDLC;
            }

            return m_TipsTextData;
        }
    }
    // スタンダードなデータ
    public FixedTipsTextData m_TipsTextData;
    // DLC用データ
    private	FixedTipsTextData m_TipsTextDataDLC;

    /// <summary>
    /// アイテムリスト検索
    /// </summary>
    public FixedItemData itemData {
        get {
            // findFromItemId on the returned table throws when no row matches, whichever copy is
            // served.
            if(m_ItemDataDLC)
            {
                return m_ItemDataDLC;
            }

            return m_ItemData;
        }
    }
    // スタンダードなデータ
    public FixedItemData m_ItemData;
    // DLC用データ
    private	FixedItemData m_ItemDataDLC;

    /// <summary>
    /// ショップリスト検索 
    /// </summary>
    public FixedShopItemData shopItemData { 
        get {
            if(m_ShopItemDataDLC)
            {
                return m_ShopItemDataDLC;
            }

            return m_ShopItemData;
        }
    }
    // スタンダードなデータ
    public FixedShopItemData m_ShopItemData;
    // DLC用データ
    private	FixedShopItemData m_ShopItemDataDLC;

    /// <summary>
    /// ショップコイン検索 
    /// </summary>
    public FixedShopCoinData shopCoinData { 
        get {
            if(m_ShopCoinDataDLC)
            {
                return m_ShopCoinDataDLC;
            }

            return m_ShopCoinData;
        }
    }
    // スタンダードなデータ
    public FixedShopCoinData m_ShopCoinData;
    // DLC用データ
    private	FixedShopCoinData m_ShopCoinDataDLC;

    // バトルワールドリスト検索
    public FixedBattleWorldData worldData {
        // FixedEnemyTableData.findFromStageId begins its lookup here, so with DLC loaded it
        // searches the DLC world table.
        get {
            if(m_WorldDataDLC)
            {
                return m_WorldDataDLC;
            }

            return m_WorldData;
        }
    }
    // スタンダードなデータ
    public FixedBattleWorldData m_WorldData;
    // DLC用データ
    private	FixedBattleWorldData m_WorldDataDLC;

    /// <summary>
    /// バトルエリアリスト検索 
    /// </summary>
    public FixedBattleAreaData areaData {
        get {
            if(m_AreaDataDLC)
            {
                return m_AreaDataDLC;
            }

            return m_AreaData;
        }
    }
    // スタンダードなデータ
    public FixedBattleAreaData m_AreaData;
    // DLC用データ
    private	FixedBattleAreaData m_AreaDataDLC;

    /// <summary>
    /// 全バトルステージデータ取得
    /// </summary>
    public	FixedBattleStageData getAllStageData()
    {
        // A fresh combined table is created on every call and not cached. AddRange copies only the
        // Sheet references, so the result shares its sheets with the normal and event tables.
        FixedBattleStageData	result = ScriptableObject.CreateInstance<FixedBattleStageData>();

        // Normal sheets go first, then event sheets; both come through the properties, so DLC
        // versions are used where they are loaded.
        result.sheets.AddRange( normalStageData.sheets );
        result.sheets.AddRange( eventStageData.sheets );

        return result;
    }

    /// <summary>
    /// 通常バトルステージリスト検索
    /// </summary>
    public FixedBattleStageData normalStageData {
        get {
            // Also read by getAllStageData, which places these sheets before the event sheets.
            if(m_NormalStageDataDLC)
            {
                return m_NormalStageDataDLC;
            }

            return m_NormalStageData;
        }
    }
    // スタンダードなデータ
    public FixedBattleStageData m_NormalStageData;
    // DLC用データ
    private	FixedBattleStageData m_NormalStageDataDLC;

    /// <summary>
    /// イベントバトルステージリスト検索
    /// </summary>
    public FixedBattleStageData eventStageData {
        get {
            // Same asset type as normalStageData but a separate asset and field, so either one can
            // come from the bundle on its own.
            if(m_EventStageDataDLC)
            {
                return m_EventStageDataDLC;
            }

            return m_EventStageData;
        }
    }
    // スタンダードなデータ
    public FixedBattleStageData m_EventStageData;
    // DLC用データ
    private	FixedBattleStageData m_EventStageDataDLC;
    
    /// <summary>
    /// ステージ制限リスト検索
    /// </summary>
    public FixedStageLimitationData stageLimitationData {
        get {
            // Stage limitation data loads and resolves like the stage tables but is not part of
            // getAllStageData.
            if(m_StageLimitationDataDLC)
            {
                return m_StageLimitationDataDLC;
            }

            return m_StageLimitationData;
        }
    }
    // スタンダードなデータ
    public FixedStageLimitationData m_StageLimitationData;
    // DLC用データ
    private FixedStageLimitationData m_StageLimitationDataDLC;

    /// <summary>
    /// エネミーレベルリスト検索
    /// </summary>
    public FixedEnemyLevelData enemyLevelData {
        get {
            if(m_EnemyLevelDataDLC)
            {
                return m_EnemyLevelDataDLC;
            }

            return m_EnemyLevelData;
        }
    }
    // スタンダードなデータ
    public  FixedEnemyLevelData  m_EnemyLevelData;
    // DLC用データ
    private	FixedEnemyLevelData  m_EnemyLevelDataDLC;

    /// <summary>
    /// エネミープライオリティリスト検索
    /// </summary>
    public FixedEnemyPriorityData enemypriorityData {
        get {
            // findFromTableName on this table returns null for an unknown sheet name, whereas the
            // enemyTableData version throws.
            if(m_EnemyPriorityDataDLC)
            {
                return m_EnemyPriorityDataDLC;
            }

            return m_EnemyPriorityData;
        }
    }
    // スタンダードなデータ
    public  FixedEnemyPriorityData  m_EnemyPriorityData;
    // DLC用データ
    private	FixedEnemyPriorityData  m_EnemyPriorityDataDLC;

    /// <summary>
    /// エネミーテーブルリスト検索
    /// </summary>
    public FixedEnemyTableData enemyTableData {
        get {
            if(m_EnemyTableDataDLC)
            {
                return m_EnemyTableDataDLC;
            }

            return m_EnemyTableData;
        }
    }
    // スタンダードなデータ
    public FixedEnemyTableData m_EnemyTableData;
    // DLC用データ
    private	FixedEnemyTableData m_EnemyTableDataDLC;

    /// <summary>
    /// ステージボーナス定数テーブル取得
    /// </summary>
    public FixedBonusTableData bonusTableData {
        get {
            if(m_BonusTableDataDLC)
            {
                return m_BonusTableDataDLC;
            }

            return m_BonusTableData;
        }
    }
    // スタンダードなデータ
    public	FixedBonusTableData m_BonusTableData;
    // DLC用データ
    private	FixedBonusTableData m_BonusTableDataDLC;

    /// <summary>
    /// レベルカーブリスト検索
    /// </summary>
    public FixedLevelCurveData levelCurveData { 
        get {
            // Curve lookups on the returned table throw UnityException for an unknown curve ID,
            // whichever copy is served.
            if(m_LevelCurveDataDLC)
            {
                return m_LevelCurveDataDLC;
            }

            return m_LevelCurveData;
        }
    }
    // スタンダードなデータ
    public FixedLevelCurveData m_LevelCurveData;
    // DLC用データ
    private	FixedLevelCurveData m_LevelCurveDataDLC;

    /// <summary>
    /// ブランド検索
    /// </summary>
    public FixedBrandData brandData {
        get {
            if(m_BrandDataDLC)
            {
                return m_BrandDataDLC;
            }

            return m_BrandData;
        }
    }
    // スタンダードなデータ
    public FixedBrandData m_BrandData;
    // DLC用データ
    private	FixedBrandData m_BrandDataDLC;

    /// <summary>
    /// レア検索
    /// </summary>
    public FixedRareData rareData {
        get {
            if(m_RareDataDLC)
            {
                return m_RareDataDLC;
            }

            return m_RareData;
        }
    }
    // スタンダードなデータ
    public FixedRareData m_RareData;
    // DLC用データ
    private	FixedRareData m_RareDataDLC;

    /// <summary>
    /// プレイヤーレベルリスト検索 
    /// </summary>
    public FixedUserLevelData userLevelData {
        get {
            if(m_UserLevelDataDLC)
            {
                return m_UserLevelDataDLC;
            }

            return m_UserLevelData;
        }
    }
    // スタンダードなデータ
    public FixedUserLevelData m_UserLevelData;
    // DLC用データ
    private	FixedUserLevelData m_UserLevelDataDLC;

    /// <summary>
    /// フレンド要請時初回付与カードデータ
    /// </summary>
    public FixedFirstCardTableData firstCardTableData {
        get {
            // getCardIdAtRandom draws from whichever copy is returned here, so a DLC table
            // replaces all weights at once instead of merging rows.
            if(m_FirstCardTableDataDLC)
            {
                return m_FirstCardTableDataDLC;
            }

            return m_FirstCardTableData;
        }
    }
    // スタンダードなデータ
    public FixedFirstCardTableData m_FirstCardTableData;
    // DLC用データ
    private	FixedFirstCardTableData m_FirstCardTableDataDLC;
    
    // ミッション
    public FixedMissionData missionData {
        get {
            if(m_MissionDataDLC)
            {
                return m_MissionDataDLC;
            }

            return m_MissionData;
        }
    }
    /// <summary>
    /// Standard mission table assigned on the component; missionData prefers m_MissionDataDLC
    /// whenever that holds a live table.
    /// </summary>
    public FixedMissionData m_MissionData;
    /// <summary>
    /// Written only by applyDLC, from the MissionData asset.
    /// </summary>
    private	FixedMissionData m_MissionDataDLC;
    
    // デイリーミッション
    public FixedDailyMissionData dailyMissionData {
        get {
            if(m_DailyMissionDataDLC)
            {
                return m_DailyMissionDataDLC;
            }

            return m_DailyMissionData;
        }
    }
    /// <summary>
    /// Standard daily mission table; like the other pairs it is read through dailyMissionData.
    /// </summary>
    public FixedDailyMissionData m_DailyMissionData;
    /// <summary>
    /// Filled from DailyMissionData by applyDLC; it may be null after a load if that asset is
    /// absent from the bundle.
    /// </summary>
    private	FixedDailyMissionData m_DailyMissionDataDLC;
    
    // ミッション報酬
    public FixedMissionRewardData missionRewardData {
        get {
            if(m_MissionRewardDataDLC)
            {
                return m_MissionRewardDataDLC;
            }

            return m_MissionRewardData;
        }
    }
    /// <summary>
    /// Standard mission reward table, used whenever no DLC reward table is loaded.
    /// </summary>
    public FixedMissionRewardData m_MissionRewardData;
    private	FixedMissionRewardData m_MissionRewardDataDLC;
    
    //NGワード
    public FixedNGWordData ngWordData {
        get {
            // A DLC NG word table replaces the standard list as a whole; the two are never
            // combined.
            if(m_NGWordDataDLC)
            {
                return m_NGWordDataDLC;
            }

            return m_NGWordData;
        }
    }
    public FixedNGWordData m_NGWordData;
    private	FixedNGWordData m_NGWordDataDLC;

    //ハイブリッドレートテーブルデータ
    public FixedHybridRateData hybridRateData{
        get {
            if(m_HybridRateDataDLC)
            {
                return m_HybridRateDataDLC;
            }

            return m_HybridRateData;
        }
    }
    /// <summary>
    /// getRateData on whichever copy is returned throws when the rate exceeds the sum of its
    /// probabilities.
    /// </summary>
    public FixedHybridRateData m_HybridRateData;
    private	FixedHybridRateData m_HybridRateDataDLC;

    //アドレスデータ
    public FixedAddressData addressData{
        get {
            if(m_AddressDataDLC)
            {
                return m_AddressDataDLC;
            }

            return m_AddressData;
        }
    }
    /// <summary>
    /// Standard address table; the DLC copy comes from the AddressData asset.
    /// </summary>
    public FixedAddressData m_AddressData;
    private	FixedAddressData m_AddressDataDLC;

    //ランキングデータ
    public FixedRankingData rankingData{
        get {
            if(m_RankingDataDLC)
            {
                return m_RankingDataDLC;
            }

            return m_RankingData;
        }
    }
    /// <summary>
    /// Standard ranking table, read through rankingData.
    /// </summary>
    public FixedRankingData m_RankingData;
    private	FixedRankingData m_RankingDataDLC;

    // パーティトラッキング
    public FixedPartytrackData partytrackData{
        get {
            if(m_PartytrackDLC)
            {
                return m_PartytrackDLC;
            }

            return m_Partytrack;
        }
    }
    /// <summary>
    /// Standard copy of the table loaded from PartyTrackData; its field names lack the Data suffix
    /// the other pairs use.
    /// </summary>
    public FixedPartytrackData m_Partytrack;
    /// <summary>
    /// Set by the last load in applyDLC, just before isReady becomes true.
    /// </summary>
    private	FixedPartytrackData m_PartytrackDLC;
}
