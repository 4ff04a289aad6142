using UnityEngine;

/// <summary>
/// Static readonly fields are read at run time, so they are not baked into callers the way const
/// values are.
/// </summary>
public static class GlobalDefine 
{
	/// <summary>
	/// クライアントのバージョン
	/// </summary>
	public static readonly string CLIENT_VERSION = "1.7.2";

    /// <summary>
    /// カードのの上限数の初期値
    /// </summary>
    public static readonly int INITIAL_CARD_CAP = 25;

    /// <summary>
    /// 回復フィールドの上限数の初期値
    /// </summary>
    public static readonly int INITIAL_RECOVERY_SLOT_CAP = 2;

    /// <summary>
    /// デッキコスト上限値の初期値
    /// </summary>
    public static readonly int INITIAL_DECK_COST_CAP = 8;

    /// <summary>
    /// 水の初期数
    /// </summary>
    public static readonly int INITIAL_WATER = 300;

    /// <summary>
    /// 肥料の初期数
    /// </summary>
    public static readonly int INITIAL_MANURE = 300;
    
    /// <summary>
    /// コインの初期数
    /// </summary>
    public static readonly int INITIAL_COIN = 0;
    
    /// <summary>
    /// 回復アイテム（水晶付き宝珠）の初期数
    /// </summary>
    public static readonly int INITIAL_ITEM_RECOVERY = 0;
    
    /// <summary>
    /// 成長アイテム（エネルギー水）の初期数
    /// </summary>
    public static readonly int INITIAL_ITEM_GROWTH = 0;
    
    /// <summary>
    /// 農場パネルの広がる最大値の初期値
    /// 最大構成：9  > [ 0 1 2 ] [ 3 4 5 ] [ 6 7 8 ]
    /// </summary>
    public static readonly int FARM_BLOCK_CAP = 9;
    
    /// <summary>
    /// 初期農場解放定義
    /// FARM_BLOCK_CAP に合わせて調整が必要
    /// </summary>
    public static readonly bool[] INITIAL_FARM_BLOCK = {
        true,   true,   false,
        true,   true,   false,
        false,  false,  false,
    };
    
    /// <summary>
    /// HD Resourcesにするかの境界線
    /// </summary>
    public static readonly int RESOLUTION_CUT_OFF = 1080;

	/// <summary>
	/// PROD_MASTER_SERVER
	/// </summary>
    public static readonly string MASTER_SERVER_IP = "api.game-server.example";

	/// <summary>
	/// プロトコル別のポート定義
	/// </summary>
	public static string apiProtocol(string host)
	{
		// Exact, case-sensitive comparison: only a host equal to MASTER_SERVER_IP gets https.
		// API_HOST currently holds the same value.
		return MASTER_SERVER_IP == host ? "https" : "http";
	}
    /// <summary>
    /// Ports are strings because they are concatenated straight into URLs.
    /// </summary>
    public static readonly string API_PORT = "60100";
    /// <summary>
    /// Used by DLC_SERVER_ADDRESS.
    /// </summary>
    public static readonly string DLC_PORT = "60190";

    /// <summary>
    /// 警告表示に使用するAPIのホスト名
    /// コード用/ドメインの都合上、IPではなく、ホスト名を定義する
    /// </summary>
    public static readonly string API_HOST = "api.game-server.example";

    /// <summary>
    /// ダウンロードのリクエスト上限(1回に表示する限界値)
    /// サーバ側の実装(デフォルト値：20)によって調整する
    /// </summary>
    public static readonly int DOWNLOAD_LIMITED_REQUEST_COUNT = 1;

    /// <summary>
    /// lua符号用キー
    /// </summary>
    public static readonly string ENCRYPT_KEY = "ENCRYPT_KEY_PLACEHOLDER_32_CHARS";

    /// <summary>
    /// 画面のコライダーサイズ
    /// </summary>
    public static readonly Vector2 SCREEN_COLLIDER_SIZE = new Vector2(740f, 1160f);

    /// <summary>
    /// プレイヤー名の最大文字数
    /// </summary>
    public static readonly int PLAYER_NAME_MAX_LENGTH = 8;

    /// <summary>
    /// デッキ名の最大文字数
    /// </summary>
    public static readonly int DECK_NAME_MAX_LENGTH = 12;
    
    /// <summary>
    /// デッキに配置できるカードの最大値
    /// </summary>
    public static readonly int DECK_CARD_MAX = 6;
    
    /// <summary>
    /// デッキ最大数
    /// </summary>
    public static readonly int DECK_SLOT_CAP = 6;
    
    /// <summary>
    /// リーダー1体のコスト定義
    /// </summary>
    public static readonly int DECK_LEADER_COST = 8;

    /// <summary>
    /// スタミナ上昇間隔時間（5分）
    /// </summary>
    public static readonly int STAMINA_RECOVERY_SEC = 300;

    /// <summary>
    /// 回復フィールドの上限数の最大値
    /// </summary>
    public static readonly int RECOVERY_MAX_SLOT_CAP = 9;

    /// <summary>
    /// ハイブリッドの属性ボーナス倍率
    /// キャラの持つ属性と農場の属性が一致している場合は倍率を発生する
    /// </summary>
    public static readonly float HYBRID_TYPE_BONUS = 1.5f;

    /// <summary>
    /// 収穫補正倍率
    /// 全キャラの収穫時のステータスを底上げする
    /// </summary>
    public static readonly float BOOST_BOUNUS = 1.2f;
	
    /// <summary>
    /// リーダーキャラクタの、固定技ID
    /// </summary>
    public static readonly int LEADER_CHARA_MOVE_ID = 800;

    /// <summary>
    /// プレゼントの受け取り期限日
    /// </summary>
    public static readonly int PRESENT_RECEIVE_LIMITED_DAY = 30;

    /// <summary>
    /// プレゼントボックスの最大数
    /// </summary>
    public static readonly int PRESENT_RECEIVE_NUM = 10;

    /// <summary>
    /// プレゼントボックスの最大数
    /// </summary>
    public static readonly int PRESENT_BOX_CAP = 999;
    
    /// <summary>
    /// カードの最大枚数
    /// </summary>
    public static readonly int CARD_MAX_CAP = 100;

    /// <summary>
    /// 日課ミッションの切り替え時間（delayMin付与）
    /// 04:00 -> 03:50にに切り替わる。
    /// </summary>
    public static readonly int CHANGE_DAILY_MISSION_HOUR = 4;

    /// <summary>
    /// ハイブリッド可能なキャラの水やりのコストの補正値
    /// </summary>
    public static readonly float HYBRID_COST_WATER_RATE = 21f;
    
    /// <summary>
    /// ハイブリッド可能なキャラの肥料のコストの補正値
    /// </summary>
    public static readonly float HYBRID_COST_MANURE_RATE = 15f;

    /// <summary>
    /// ハイブリッド可能なキャラの上限解放レベル
    /// 上限解放時にハイブリッドのフラグが切り替わる。
    /// </summary>
    public static readonly int HYBRID_LIMIT_BREAK_LEVEL = 10;
    
    /// <summary>
    /// スタミナ回復に使用する宝石の数
    /// </summary>
    public static readonly int STAMINA_RECOVER_USE_GEM = 10;

    /// <summary>
    /// 成長時間 × GROWTH_TIME_COST_WEIGHT でコスト値を取得する
    /// crypt/GrowthPuzzle.Salt.lua の変数 TIME_COST_BASE の値を変更するなら、こちらの値も適宜見直すようにする
    /// </summary>
    public static readonly float GROWTH_TIME_COST_WEIGHT = 0.125f;

    /// <summary>
    /// ホーム画面でデッキ中央に表示するデッキの初期値
    /// </summary>
    public static readonly int HOME_SHOW_DECK_INDEX = 0;

    /// <summary>
    /// ホーム画面でデッキ中央に表示するデッキキャラの初期値
    /// </summary>
    public static readonly int HOME_SHOW_DECK_CHARA_INDEX = 0;

    /// <summary>
    /// 画面フェードインアウトにかかる時間
    /// </summary>
    public static readonly float SCREEN_FADE_DURATION = 0.5f;

	/// <summary>
	/// 画面フェードインアウトの待ち時間
	/// </summary>
	public static readonly float SCREEN_FADE_WAIT_TIME = 0.1f;

    /// <summary>
    /// サーバ接続中ダイアログの表示時間
    /// </summary>
    public static readonly float SERVER_CONNECT_DIALOG_WAIT = 0f;

    /// <summary>
    /// サーバ接続中ダイアログ内のアイコン表示時間
    /// </summary>
    public static readonly float SERVER_CONNECT_ICON_WAIT = 0f;

    /// <summary>
    /// シリアルコードの最大長
    /// </summary>
    public static readonly int SERIAL_CODE_MAX_LENGTH = 16;

    /// <summary>
    /// フッターが右から左へ通過する時間（秒）
    /// </summary>
    public static readonly float FOOTER_MSG_SCROLL_SPEED = 60f;
	
	/// <summary>
	/// プレイヤーの肥料を蓄えられる上限
	/// </summary>
	public static readonly int PLAYER_MANURE_CAP = 9999999;	// 999万9999
	
	/// <summary>
	/// プレイヤーの水を蓄えられる上限
	/// </summary>
	public static readonly int PLAYER_WATER_CAP = 9999999;	// 999万9999
  
	/// <summary>
	/// シンプルIDの文字列の長さ
	/// </summary>
	public static readonly int SIMPLE_ID_LENGTH = 9;	// 9文字固定

	/// <summary>
	/// 引き継ぎ番号の最大文字数
	/// </summary>
	public static readonly int MIGRATION_CODE_MAX_LENGTH = 10;	// 10文字固定

    /// <summary>
    /// データダウンロード時のロール機能向けの失敗リトライ回数
    /// ※インフラ障害(LB/MW等)が発生した場合を想定し5回としているが
    /// その際のサーバ側ユーザアクセスの状況(リクエスト)を見つつ、調整を行う
    /// </summary>
    public static readonly int AUTO_RETRY_COUNT = 5;

	/// <summary>
	/// 年齢種別
	/// </summary>
	public enum AgeType
	{
		/// <summary>
		/// Numbering starts at 1, so 0 is not a named value.
		/// </summary>
		LESS15 = 1,			//15歳未満
		MORE16_LESS19,		//16歳以上、18歳以下
		MORE20,				//20歳以上
	}

	/// <summary>
	/// カメラ深度
	/// </summary>
	public enum CameraDepth
	{
		/// <summary>
		/// Layers sit ten apart with BEFORE/AFTER at minus and plus one, so something can be
		/// slotted around each layer. A camera with higher depth draws later.
		/// </summary>
		UI_0_BEFORE  =  9,
		UI_0         = 10,
		UI_0_AFTER   = 11,

		LWF_0_BEFORE = 19,
		LWF_0        = 20,
		LWF_0_AFTER  = 21,
		
		UI_1_BEFORE  = 29,
		UI_1         = 30,
		UI_1_AFTER   = 31,

		LWF_1_BEFORE = 39,
		LWF_1        = 40,
		LWF_1_AFTER  = 41,

		/// <summary>
		/// Above every UI and LWF layer, so a fade covers them all.
		/// </summary>
		FADE_DEFAULT = 60,

		/// <summary>
		/// Above the fade, so common dialogs stay visible during fades.
		/// </summary>
		COMMON_DIALOG = 90,
	}

	/// <summary>
	/// カードカテゴリ
	/// </summary>
	public enum CardCategoryType
	{
		/// <summary>
		/// Starts at 1. Keep the order, since the values follow from it.
		/// </summary>
		VEGE = 1,
		PEST,
		SPICA,
		EVENT_SPICA,
	}

	/// <summary>
	/// 図鑑報酬の受け取り状態 (CardBookData.rewardState)
	/// </summary>
	public enum CardBookRewardState
	{
		/// <summary>
		/// Only state 2 has a name. Other raw values may still appear in the data.
		/// </summary>
		DONE = 2,
	}

	/// <summary>
	/// ガチャの種類 (GachaController.StartGacha の i_GachaType); 10 以上は11連
	/// </summary>
	public static class GachaPatternType
	{
		/// <summary>
		/// Plain int constants rather than an enum, so they compare directly against the ints
		/// passed in. Each _SEED variant is its base value plus one.
		/// </summary>
		public const int SINGLE      = 1;
		public const int SINGLE_SEED = 2;
		public const int FREE        = 3;
		public const int FREE_SEED   = 4;
		public const int MULTI       = 11;
		public const int MULTI_SEED  = 12;
	}

	/// <summary>
	/// カード属性
	/// </summary>
	public enum CardColor
	{
		/// <summary>
		/// Order matches the yellow..black flags in FixedStageLimitationData.Param.
		/// </summary>
		YELLOW = 1,
		BLUE,
		GREEN,
		RED,
		WHITE,
		BLACK
	}

	/// <summary>
	/// アイテムカテゴリ
	/// </summary>
	public enum CategoryType
	{
		/// <summary>
		/// NONE is 0, the default of an unset field.
		/// </summary>
		NONE = 0,
		CARD,
		GEM,
		ITEM,
		SEED,
	}

	/// <summary>
	/// ミッションのクリア状態
	/// </summary>
	public enum ClearState
	{
		/// <summary>
		/// NEW is 0, so an unset state reads as NEW.
		/// </summary>
		NEW = 0,
		NOT_CLEAR,
		CLEAR,
	}

	/// <summary>
	/// アイテムの種類
	/// </summary>
	public enum ItemType
	{
		/// <summary>
		/// 宝石
		/// </summary>
		GEM = 100,
		
		/// <summary>
		/// 宝石（Tapjoy専用、直接の交換不可、アプリ側で処理する。）
		/// </summary>
		GEM_TAPJOY = 101,
		
		/// <summary>
		/// 成長アイテム
		/// </summary>
		GROWTH = 100,

		/// <summary>
		/// 回復アイテム
		/// </summary>
		RECOVERY = 200,

		/// <summary>
		/// カード上限アイテム
		/// </summary>
		CARD_CAP = 300,

		/// <summary>
		/// 回復上限アイテム
		/// </summary>
		RECOVERY_CAP = 400,
		
		// ------------------------
		// BaseItem
		// ------------------------
		
		/// <summary>
		/// 水
		/// </summary>
		WATER = 500,
		
		/// <summary>
		/// 肥料
		/// </summary>
		MANURE = 600,
		
		/// <summary>
		/// 権利書
		/// </summary>
		FARM_DEED = 700,
		
		/// <summary>
		/// ベジメダル
		/// </summary>
		VEGE_MEDAL = 800,
		
		/// <summary>
		/// スタミナ
		/// </summary>
		STAMINA = 900,
		
		/// <summary>
		/// ノーマルガチャチケット
		/// </summary>
		N_GACHA_TICKET = 1000,
		
		/// <summary>
		/// レアガチャチケット
		/// </summary>
		R_GACHA_TICKET = 1100,
	}

	/// <summary>
	/// ミッションキー
	/// </summary>
	public enum MissionKey
	{
		/// <summary>
		/// WORLD_ID here is 2 but StageKey.WORLD_ID is 0, so the two enums must not be mixed.
		/// </summary>
		CARD_ID = 0,
		CARD_TYPE,
		WORLD_ID,
		AREA_ID,
		STAGE_ID,
	}

	/// <summary>
	/// ミッションオーダータイプ
	/// </summary>
	public enum MissionOrderType
	{
		/// <summary>
		/// Starts at 1, so 0 has no name.
		/// </summary>
		FIXED = 1,
		DAILY
	}

	/// <summary>
	/// ミッションタイプ
	/// </summary>
	public enum MissionType
	{
		/// <summary>
		/// その他
		/// </summary>
		ETC = 0,
		
		/// <summary>
		/// 収穫
		/// </summary>
		HARVEST = 1,
		
		/// <summary>
		/// バトル
		/// </summary>
		BATTLE = 2,
		
		/// <summary>
		/// バトル勝利
		/// </summary>
		BATTLE_WIN = 3,
		
		/// <summary>
		/// ハイブリッド
		/// </summary>
		HYBRID = 4,
		
		/// <summary>
		/// スティックビーム
		/// </summary>
		KNOCKOUT = 5,
		
		/// <summary>
		/// 売却
		/// </summary>
		SELL = 6,
		
		/// <summary>
		/// 回復
		/// </summary>
		RECOVERY = 7,
	}

	/// <summary>
	/// レアリティ
	/// </summary>
	public enum RarityType
	{
		/// <summary>
		/// 1..7 in the same order as the normal..ssRare flags in FixedStageLimitationData.Param.
		/// </summary>
		NORMAL = 1,
		NORMAL_PLUS,
		RARE,
		RARE_PLUS,
		SR,
		SR_PLUS,
		SSR
	}

	/// <summary>
	/// シーン情報
	/// </summary>
	public enum Scene
	{
		/// <summary>
		/// 起動時のシーン
		/// </summary>
		BOOT = 0,
		/// <summary>
		/// タイトルのシーン
		/// </summary>
		TITLE,
		/// <summary>
		/// チュートリアルのシーン
		/// </summary>
		TUTORIAL,
		/// <summary>
		/// ホームのシーン
		/// </summary>
		HOME,
		/// <summary>
		/// 畑のシーン
		/// </summary>
		FARM,
		/// <summary>
		/// キャラ図鑑のシーン
		/// </summary>
		CHARA,
		/// <summary>
		/// NHN決済のシーン
		/// </summary>
		SHOP,
		/// <summary>
		/// バトル前のシーン
		/// </summary>
		BATTLE,
		/// <summary>
		/// バトル中のシーン
		/// </summary>
		BATTLE_FIELD,
		/// <summary>
		/// バトルの結果のシーン
		/// </summary>
		BATTLE_RESULT,
		/// <summary>
		/// その他のシーン
		/// </summary>
		ETC,
		/// <summary>
		/// ガチャのシーン
		/// </summary>
		GACHA,
	}

	/// <summary>
	/// スケジュールカテゴリ
	/// </summary>
	public enum ScheduleType
	{
		/// <summary>
		/// Starts at 1.
		/// </summary>
		EVENT = 1,
		WEEKLY,
		DAILY
	}

	/// <summary>
	/// ソートタイプ
	/// </summary>
	public enum SortType
	{
		/// <summary>
		/// レベル
		/// </summary>
		LV = 0,
		
		/// <summary>
		/// ヒットポイント
		/// </summary>
		HP,
		
		/// <summary>
		/// 攻撃力
		/// </summary>
		ATTACK,
		
		/// <summary>
		/// コスト
		/// </summary>
		COST,
		
		/// <summary>
		/// レアリティ
		/// </summary>
		RARITY,
		
		/// <summary>
		/// 最終更新日順
		/// </summary>
		DATE,
		
		/// <summary>
		/// タイプ
		/// </summary>
		TYPE,
		
		/// <summary>
		/// スキルコスト
		/// </summary>
		SKILL_COST
	}

	/// <summary>
	/// ステージキー
	/// </summary>
	public enum StageKey
	{
		/// <summary>
		/// Values 0..2, which differ from the same names in MissionKey.
		/// </summary>
		WORLD_ID = 0,
		AREA_ID,
		STAGE_ID
	}

	/// <summary>
	/// ステージタイプ
	/// </summary>
	public enum StageType
	{
		/// <summary>
		/// 通常
		/// </summary>
		NORMAL  = 0,
		/// <summary>
		/// スペシャル
		/// </summary>
		SPECIAL = 1,
		/// <summary>
		/// イベント限定
		/// </summary>
		EVENT   = 2
	}

    /// <summary>
    /// Rebuilt on every read from persistentDataPath.
    /// </summary>
    public static string WEBVIEW_ERROR_PAGE {
		get {
			return Application.persistentDataPath + "/html/error.html";
		}
	}

    /// <summary>
    /// Reads screen size and resolutionPath at call time, so the string follows the current
    /// graphics setting.
    /// </summary>
    public static string WEBVIEW_USER_AGENT {
		get {
			return "VegeMagi version:" + CLIENT_VERSION + 
					" width:" + Screen.width +
					" height:" + Screen.height +
					" resolution:" + resolutionPath;
		}
	}

	/// <summary>
	/// Renaming any of these file names would leave files already saved under the old name unread.
	/// </summary>
	private static readonly string LOCAL_SAVE_FILE_NAME = "saveData.dat";
	private static readonly string LOCAL_DATA_FILE_NAME = "localData.dat";
	private static readonly string LOCAL_USER_DATA_FILE_NAME = "userData.dat";
	private static readonly string BATTLE_SAVE_FILE_NAME = "battleData.dat";
	public static string localSaveFilePath { 
		get { 
			return Application.persistentDataPath + "/" + LOCAL_SAVE_FILE_NAME; 
		} 
	}

	public static string localDataFilePath {
		get { 
			return Application.persistentDataPath + "/" + LOCAL_DATA_FILE_NAME; 
		}
	}

	public static string localUserDataPath {
		get {
			return Application.persistentDataPath + "/" + LOCAL_USER_DATA_FILE_NAME;
		}
	}

	/// <summary>
	/// Same file name as localUserDataPath, but under temporaryCachePath.
	/// </summary>
	public static string localUserDataCachePath {
		get {
			return Application.temporaryCachePath + "/" + LOCAL_USER_DATA_FILE_NAME;
		}
	}
	
	public static string battleSaveFilePath {
		get { 
			return Application.persistentDataPath + "/" + BATTLE_SAVE_FILE_NAME; 
		} 
	}

    /// <summary>
    /// A null or empty saved host falls back to API_HOST. dnsData must already be loaded.
    /// </summary>
    public static string DLC_SERVER_ADDRESS {
        get {
            DnsData dnsData = calvonor.SingletonMono<SaveManager>.instance.dnsData;
            string host;
            if (string.IsNullOrEmpty(dnsData.host)) {
                host = API_HOST;
            } else {
                host = dnsData.host;
            }
            return "http://" + host + ":" + DLC_PORT + "/dlc";
        }
    }

    public static string dlcSavePath {
		get { 
			return Application.persistentDataPath + "/dlc"; 
		}
	}
    
    public static string dlcLoadPath {
		get {
            if(Application.platform == RuntimePlatform.WindowsEditor) {
                return "file://c://" + dlcSavePath;
            } else {
                return "file://" + dlcSavePath;
            }
		}
	}
	
	/// <summary>
	/// DLCの機能をONにする
	/// </summary>
	/// <value>true ON</value>
	/// <value>false OFF</value>
	public static bool enableDLC {
		get {
			return true;
		}
	}
	
	/// <summary>
	/// HD Resources切り替えが有効か
	/// </summary>
	public static bool isResolutionSwitch {
		// Only the saved value 2 enables HD. Value 1, any other value, or a missing SaveManager or
		// graphics setting all mean SD.
		get {
		    SaveManager saveManager = calvonor.SingletonMono<SaveManager>.instance;
		    if (saveManager == null) {
		        return false;
		    }
		    if (saveManager.graphicSettingsData == null) {
		        return false;
		    }
		    switch(saveManager.graphicSettingsData.resolution) {
		    case 1:	// 低解像度
		        return false;
		    case 2:	// 高解像度
		        return true;
		    default:
		        return false;
		    }
		}
	}
	
	/// <summary>
	/// 端末の解像度からHD Resources切り替えが有効か
	/// </summary>
	public static bool defaultDeviceResolutionSwitch {
		// Ignores the saved setting: width 1080 gives true and 1079 gives false.
		get {
		    return Screen.width >= RESOLUTION_CUT_OFF;
		}
	}

	/// <summary>
	/// デバイスの解像度に合わせた表示を行うか
	/// </summary>
	public static string resolutionPath {
		// This string is also sent in WEBVIEW_USER_AGENT.
		get {
			return isResolutionSwitch ? "HD" : "SD";
		}
	}

	/// <summary>
	/// These four paths all resolve to dlcLoadPath.
	/// </summary>
	public static string localCardFilePath {
		get {
			return dlcLoadPath;
		}
	}
	public static string localShaderFilePath {
		get {
			return dlcLoadPath;
		}
	}
	public static string localSkillFilePath {
		get {
			return dlcLoadPath;
		}
	}
	public static string localGUIFilePath {
		get {
			return dlcLoadPath;
		}
	}

	public static string localRootPath {
		get {
		    string streamingAssetsPath = Application.streamingAssetsPath;
            return streamingAssetsPath;
		}
	}

	/// <summary>
	/// Fixed values that never read Application.platform. Keep platform and platformId in step.
	/// </summary>
	public static string platform
	{
	    get {
		    return "Android";
		}
	}
	
	public static int platformId
	{
	    get {
		    return 2;
		}
	}

	/// <summary>
	/// Returns 2 for HD and 1 for SD, the same numbers isResolutionSwitch reads from
	/// graphicSettingsData.resolution.
	/// </summary>
	public static int resolutionId
	{
		get {
			return isResolutionSwitch ? 2 : 1;
		}
	}	
}
