/*
 * Sends every server request in the game through one queue with retries and error dialogs. Each
 * endpoint is a component on this GameObject. Each public request method writes its arguments and
 * callbacks onto the matching component, wraps it in a one-element list and hands that list to the
 * private request coroutine. That coroutine waits for a network connection, starts every API in
 * the list, polls until all report done, and retries or shows a dialog on error. If the player
 * chooses to quit from a dialog, it loads the title scene. The last list handed to request is kept
 * in m_APIList, which the pause handler reads to decide whether to send a resume request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using calvonor;

public class WebAPI : SingletonMono<WebAPI>
{
	/// <summary>
	/// Each field holds one endpoint component, and that component is reused on every call of its
	/// request method. Values and callbacks written to it stay there until the next call overwrites
	/// them. So a second call of the same method made before the first finishes replaces the
	/// settings the first call wrote.
	/// </summary>
	private SystemTimeAPI			m_SystemTime;
	private SystemResumeAPI			m_SystemResume;
	private VersionDlcAPI			m_VersionDlc;
	private UserRegistAPI			m_UserRegist;
	private UserGetAPI				m_UserGet;
	private UserProfileAPI			m_UserProfile;
	private UserItemStaminaAPI		m_UserItemStamina;
	private FarmTopAPI				m_FarmTop;
	private FarmGrowthAPI			m_FarmGrowth;
	private FarmHarvestAPI			m_FarmHarvest;
	private FarmItemGrowthAPI		m_FarmItemGrowth;
	private FarmItemFarmDeedAPI		m_FarmItemFarmDeed;
	private DeckEditAPI				m_DeckEdit;
	private CardTopAPI				m_CardTop;
	private CardHybridAPI			m_CardHybrid;
	private CardSellAPI				m_CardSell;
	private CardLockAPI				m_CardLock;
	private CardUnlockAPI			m_CardUnlock;
	private CardBookRewardAPI		m_CardBookReward;
	private QuestTopAPI				m_QuestTop;
	private BattleStartAPI			m_BattleStart;
	private BattleResultAPI			m_BattleResult;
	private ShopTopAPI				m_ShopTop;
	private ShopBuyItemAPI			m_ShopBuyItem;
	private ShopBuyGemAPI			m_ShopBuyGem;
	private ShopCheckPurchaseAPI	m_ShopCheckPurchase;
	private MissionAchieveAPI		m_MissionAchieve;
	private UserRecoveryStaminaAPI	m_UserRecoveryStamina;
	private TutorialProgressCreateAPI		m_TutorialProgressCreate;
	private TutorialProgressTutorialAPI		m_TutorialProgressTutorial;
	private TutorialProgressFarmAAPI		m_TutorialProgressFarmA;
	private TutorialProgressFarmBAPI		m_TutorialProgressFarmB;
	private TutorialProgressFarmCAPI		m_TutorialProgressFarmC;
	private TutorialProgressDeckAPI			m_TutorialProgressDeck;
	private TutorialProgressBattleAPI		m_TutorialProgressBattle;
	private TutorialProgressEndAPI			m_TutorialProgressEnd;
	private TutorialProgressHybridAPI		m_TutorialProgressHybrid;
	private HomeTopAPI				m_HomeTop;
	private HomeLoginBonusAPI		m_HomeLoginBonus;
	private HomeOpenNoticeAPI		m_HomeOpenNotice;
	private HomeReceivePresentAPI	m_HomePresentReceive;
	private GachaTopAPI				m_GachaTop;
	private GachaPlayAPI			m_GachaPlay;
	private GachaPlaySeedAPI		m_GachaPlaySeed;
	private GachaPlay11API			m_GachaPlay11;
	private GachaPlay11SeedAPI		m_GachaPlay11Seed;
	private GachaPlayTicketRAPI		m_GachaPlayTicketR;
	private GachaPlayTicketRSeedAPI	m_GachaPlayTicketRSeed;
	private EtcTopAPI				m_EtcTop;
	private EtcSerialAPI			m_EtcSerial;
	private EtcInviteAPI			m_EtcInvite;
	private RankingWeeklyIncentiveAPI	m_RankingWeeklyIncentive;
	private DnsHostAPI				m_DnsHost;
	private TransferAPI				m_TransferAPI;
	private TransferPasswordIssueAPI	m_TransferPasswordAPI;
	private TitleTopAPI				m_TitleTop;
	private SessionStartAPI			m_SessionStart;
	private SessionEndAPI			m_SessionEnd;
	private DebugCardAddAPI			m_DebugCardAdd;
	private DebugCardExpAPI			m_DebugCardExp;
	private DebugCardLevelUpAPI		m_DebugCardLevelUp;
	private DebugUserGetAPI			m_DebugUserGet;
	private DebugMissionAchieveAPI	m_DebugMissionAchieve;
	private DebugQuestClearAPI		m_DebugQuestClear;
	private DebugPushUpHarvestCountAPI	m_DebugHarvestCount;
	private DebugLocalDataAPI		m_DebugLocalData;

	// API実行中のAPIリスト
	private List<BaseAPI> m_APIList;

	/// <summary>
	/// Counts retries after the first send, so a retryable failure is sent up to four times before
	/// a dialog appears. Codes listed in EXCEPT_ERROR_CODE below skip retries and go straight to
	/// the dialog.
	/// </summary>
	private readonly int RETRY_COUNT = 3;		// リクエストを失敗するとリトライする回数

	// リトライしないエラーコード
	private readonly int[] EXCEPT_ERROR_CODE	= new int[]
	{
		WebAPIErrorCode.MAINTENANCE,
		WebAPIErrorCode.APP_NOT_LATEST,
		WebAPIErrorCode.DLC_NOT_LATEST,
		WebAPIErrorCode.ILLEGAL_USER,
		WebAPIErrorCode.ILLEGAL_DEVICE
	};

	#region ライフサイクル
	/// <summary>
	/// Endpoints read with GetComponent must already be attached to this same GameObject. If one is
	/// absent, Unity returns null and that field stays null.
	/// </summary>
	protected override void initializeSingleton()
	{
		// WebAPIコンポーネントを紐づけ
		m_SystemTime			= GetComponent <SystemTimeAPI>();
		m_SystemResume			= GetComponent <SystemResumeAPI>();
		m_VersionDlc			= GetComponent <VersionDlcAPI>();
		m_UserRegist			= GetComponent <UserRegistAPI>();
		m_UserGet				= GetComponent <UserGetAPI>();
		m_UserProfile			= GetComponent <UserProfileAPI>();
		m_UserItemStamina		= GetComponent <UserItemStaminaAPI>();
		m_FarmTop				= GetComponent <FarmTopAPI>();
		m_FarmGrowth			= GetComponent <FarmGrowthAPI>();
		m_FarmHarvest			= GetComponent <FarmHarvestAPI>();
		m_FarmItemGrowth		= GetComponent <FarmItemGrowthAPI>();
		m_FarmItemFarmDeed		= GetComponent <FarmItemFarmDeedAPI>();
		m_DeckEdit				= GetComponent <DeckEditAPI>();
		m_CardTop				= GetComponent <CardTopAPI>();
		m_CardHybrid			= GetComponent <CardHybridAPI>();
		m_CardSell				= GetComponent <CardSellAPI>();
		m_CardLock				= GetComponent <CardLockAPI>();
		m_CardUnlock			= GetComponent <CardUnlockAPI>();
		m_CardBookReward		= GetComponent <CardBookRewardAPI>();
		m_QuestTop				= GetComponent <QuestTopAPI>();
		m_BattleStart			= GetComponent <BattleStartAPI>();
		m_BattleResult			= GetComponent <BattleResultAPI>();
		m_ShopTop				= GetComponent <ShopTopAPI>();
		m_ShopBuyItem			= GetComponent <ShopBuyItemAPI>();
		m_ShopBuyGem			= GetComponent <ShopBuyGemAPI>();
		m_ShopCheckPurchase		= GetComponent <ShopCheckPurchaseAPI>();
		m_MissionAchieve		= GetComponent <MissionAchieveAPI>();
		m_UserRecoveryStamina	= GetComponent <UserRecoveryStaminaAPI>();
		m_TutorialProgressCreate	= GetComponent <TutorialProgressCreateAPI>();
		m_TutorialProgressTutorial	= GetComponent <TutorialProgressTutorialAPI>();
		m_TutorialProgressFarmA		= GetComponent <TutorialProgressFarmAAPI>();
		m_TutorialProgressFarmB		= GetComponent <TutorialProgressFarmBAPI>();
		m_TutorialProgressFarmC		= GetComponent <TutorialProgressFarmCAPI>();
		m_TutorialProgressDeck		= GetComponent <TutorialProgressDeckAPI>();
		m_TutorialProgressBattle	= GetComponent <TutorialProgressBattleAPI>();
		m_TutorialProgressEnd		= GetComponent <TutorialProgressEndAPI>();
		m_TutorialProgressHybrid	= GetComponent <TutorialProgressHybridAPI>();
		m_HomeTop				= GetComponent <HomeTopAPI>();
		m_HomeLoginBonus		= GetComponent <HomeLoginBonusAPI>();
		m_HomeOpenNotice		= GetComponent <HomeOpenNoticeAPI>();
		m_HomePresentReceive	= GetComponent <HomeReceivePresentAPI>();
		m_GachaTop				= GetComponent <GachaTopAPI>();
		m_GachaPlay				= GetComponent <GachaPlayAPI>();
		m_GachaPlaySeed			= GetComponent <GachaPlaySeedAPI>();
		m_GachaPlay11			= GetComponent <GachaPlay11API>();
		m_GachaPlay11Seed		= GetComponent <GachaPlay11SeedAPI>();
		m_GachaPlayTicketR		= GetComponent <GachaPlayTicketRAPI>();
		m_GachaPlayTicketRSeed	= GetComponent <GachaPlayTicketRSeedAPI>();
		m_EtcTop				= GetComponent <EtcTopAPI>();
		m_EtcSerial				= GetComponent <EtcSerialAPI>();
		m_EtcInvite				= GetComponent <EtcInviteAPI>();
		m_RankingWeeklyIncentive = GetComponent <RankingWeeklyIncentiveAPI>();
		m_DnsHost				= GetComponent <DnsHostAPI>();
		m_TransferAPI			= GetComponent <TransferAPI>();
		m_TransferPasswordAPI	= GetComponent <TransferPasswordIssueAPI>();
		m_TitleTop				= GetComponent <TitleTopAPI>();
		m_SessionStart			= GetComponent <SessionStartAPI>();
		m_SessionEnd			= GetComponent <SessionEndAPI>();
		// Debug endpoints are created here with AddComponent rather than looked up, so they exist
		// without being set up on the object beforehand. Each call of this initializer adds a
		// fresh set.
		m_DebugCardAdd			= gameObject.AddComponent <DebugCardAddAPI>();
		m_DebugCardExp			= gameObject.AddComponent <DebugCardExpAPI>();
		m_DebugCardLevelUp		= gameObject.AddComponent <DebugCardLevelUpAPI>();
		m_DebugUserGet			= gameObject.AddComponent <DebugUserGetAPI>();
		m_DebugMissionAchieve	= gameObject.AddComponent <DebugMissionAchieveAPI>();
		m_DebugQuestClear		= gameObject.AddComponent <DebugQuestClearAPI>();
		m_DebugHarvestCount		= gameObject.AddComponent <DebugPushUpHarvestCountAPI>();
		m_DebugLocalData		= gameObject.AddComponent <DebugLocalDataAPI>();
	}

	private void Start()
	{
		// A saved user id means registration already happened, so a session can be opened at once.
		// With no id yet, for example on a first launch, no session request is sent here.
		if(string.IsNullOrEmpty(SaveManager.instance.localUserData.userId) == false)
		{
			StartCoroutine(requestSessionStart());	//Opの結果、HOMEに戻る場合も考慮した
		}
	}
	#endregion

	/// <summary>
	/// システム時間をリクエスト
	/// </summary>
	public IEnumerator requestSystemTime(System.Func<IEnumerator> successCallback = null)
	{
		// No response callback is set for this endpoint. Whatever the caller needs after success
		// goes in successCallback, which request runs only once every API in the list reports
		// SUCCESS. Uses the default overload: no fade, loading icon shown.
		List<BaseAPI> apiList = new List<BaseAPI>();
		apiList.Add(m_SystemTime);
		yield return StartCoroutine(request(apiList, successCallback));
	}

	/// <summary>
	/// システム再開情報のリクエスト
	/// </summary>
	public IEnumerator requestSystemResume(System.Action<SystemResumeAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		// OnApplicationPause passes null here, which also clears any callback an earlier caller
		// left on the shared component.
		m_SystemResume.onPostSuccess	= onSuccess;
		apiList.Add(m_SystemResume);
		yield return StartCoroutine(request(apiList));
	}

	/// <summary>
	/// バージョン／DLC情報のリクエスト
	/// </summary>
	public IEnumerator requestVersionDlc(System.Action<VersionDlcAPI.Response> onSuccess,
										 System.Func<IEnumerator> successCallback = null)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_VersionDlc.onPostSuccess = onSuccess;
		apiList.Add(m_VersionDlc);
		// Passing false for isIcon means no loading icon is shown or hidden around this request.
		// Connection and error dialogs still appear on failure.
		yield return StartCoroutine(request(apiList, successCallback, false, false));
	}

	/// <summary>
	/// ユーザー登録のリクエスト
	/// </summary>
	public IEnumerator requestUserRegist(UserRegistAPI.Request req, System.Action<UserRegistAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_UserRegist.requestData	= req;
		m_UserRegist.onPostSuccess	= onSuccess;
		apiList.Add(m_UserRegist);
		// Registration also runs without the loading icon.
		yield return StartCoroutine(request(apiList, null, false, false));
	}

	/// <summary>
	/// ユーザー情報取得を取得
	/// </summary>
	public IEnumerator requestUserGet()
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		apiList.Add(m_UserGet);
		// This overload does not touch onUserNotFound, so a handler set by an earlier call of the
		// overload below remains on the shared component and can still fire.
		yield return StartCoroutine(request(apiList, null, false, false));
	}
	/// <summary>
	/// ユーザー情報取得を取得
	/// （not found対応）
	/// </summary>
	public IEnumerator requestUserGet(System.Action onUserNotFound)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		// The not-found handler is stored on the component; when it is invoked is decided by
		// UserGetAPI itself, not by request.
		m_UserGet.onUserNotFound = onUserNotFound;
		apiList.Add(m_UserGet);
		yield return StartCoroutine(request(apiList, null, false, false));
	}

	/// <summary>
	/// ユーザー情報更新のリクエスト
	/// </summary>
	public IEnumerator requestUserProfile(UserProfileAPI.Request req, System.Action<UserProfileAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_UserProfile.requestData	= req;
		m_UserProfile.onPostSuccess	= onSuccess;
		apiList.Add(m_UserProfile);
		// The one-argument request overload means isFade false and isIcon true, so the loading
		// icon wraps this call.
		yield return StartCoroutine(request(apiList));
	}

	/// <summary>
	/// スタミナ回復アイテム使用のリクエスト
	/// </summary>
	public IEnumerator requestUserRecoveryStamina(UserRecoveryStaminaAPI.Request req, System.Action<UserRecoveryStaminaAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_UserRecoveryStamina.requestData	= req;
		m_UserRecoveryStamina.onPostSuccess	= onSuccess;
		apiList.Add(m_UserRecoveryStamina);
		yield return StartCoroutine(request(apiList));
	}

	/// <summary>
	/// ユーザーのアイテムスタミナデータを取得
	/// </summary>
	public IEnumerator requestUserItemStamina()
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		apiList.Add(m_UserItemStamina);
		// Fetched without the loading icon.
		yield return StartCoroutine(request(apiList, null, false, false));
	}

	/// <summary>
	/// 牧場TOPのリクエスト
	/// </summary>
	public IEnumerator requestFarmTop(System.Action<FarmTopAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_FarmTop.onPostSuccess = onSuccess;
		apiList.Add(m_FarmTop);
		// The farm top screen is loaded without the loading icon.
		yield return StartCoroutine(request(apiList, null, false, false));
	}

	/// <summary>
	/// 牧場の成長のリクエスト
	/// </summary>
	public IEnumerator requestFarmGrowth(int farmId, FarmGrowthAPI.Request req, System.Action<FarmGrowthAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		// farmId is written alongside the body because the endpoint takes it separately from
		// requestData. The same pattern holds for the other farm methods below.
		m_FarmGrowth.farmId				= farmId;
		m_FarmGrowth.requestData		= req;
		m_FarmGrowth.onPostSuccess		= onSuccess;
		apiList.Add(m_FarmGrowth);
		yield return StartCoroutine(request(apiList));
	}

	/// <summary>
	/// 牧場の刈取のリクエスト
	/// </summary>
	public IEnumerator requestFarmHarvest(int farmId, System.Action<FarmHarvestAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_FarmHarvest.farmId			= farmId;
		m_FarmHarvest.onPostSuccess		= onSuccess;
		apiList.Add(m_FarmHarvest);
		yield return StartCoroutine(request(apiList));
	}

	/// <summary>
	/// 牧場の成長促進アイテム使用のリクエスト
	/// </summary>
	public IEnumerator requestFarmItemGrowth(int farmId, System.Action<FarmItemGrowthAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_FarmItemGrowth.farmId				= farmId;
		m_FarmItemGrowth.onPostSuccess		= onSuccess;
		apiList.Add(m_FarmItemGrowth);
		yield return StartCoroutine(request(apiList));
	}

	/// <summary>
	/// 牧場の牧場証アイテム適用のリクエスト
	/// </summary>
	public IEnumerator requestFarmItemFarmDeed(int farmId, System.Action<FarmItemFarmDeedAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_FarmItemFarmDeed.farmId			= farmId;
		m_FarmItemFarmDeed.onPostSuccess	= onSuccess;
		apiList.Add(m_FarmItemFarmDeed);
		yield return StartCoroutine(request(apiList));
	}

	/// <summary>
	/// デッキ編集のリクエスト
	/// </summary>
	public IEnumerator requestDeckEdit(DeckEditAPI.Request req, System.Action<DeckEditAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_DeckEdit.requestData	= req;
		m_DeckEdit.onPostSuccess= onSuccess;
		apiList.Add(m_DeckEdit);
		yield return StartCoroutine(request(apiList));
	}

	/// <summary>
	/// デッキ編集のリクエスト(ローディングアイコン対応)※プロフィール画像設定の場合のみ使用するメソッド
	/// </summary>
	public IEnumerator requestDeckEdit(DeckEditAPI.Request req, System.Action<DeckEditAPI.Response> onSuccess, bool isIcon)
	{
		// This overload exists so the caller can choose isIcon. With false, the icon is neither
		// shown before the request nor hidden after success. The other DeckEdit overload always
		// shows it.
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_DeckEdit.requestData	= req;
		m_DeckEdit.onPostSuccess= onSuccess;
		apiList.Add(m_DeckEdit);
		yield return StartCoroutine(request(apiList, null, false, isIcon));
	}

	/// <summary>
	/// カード倉庫TOPのリクエスト
	/// </summary>
	public IEnumerator requestCardTop(System.Action<CardTopAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_CardTop.onPostSuccess = onSuccess;
		apiList.Add(m_CardTop);
		// Card storage top is loaded without the loading icon.
		yield return StartCoroutine(request(apiList, null, false, false));
	}

	/// <summary>
	/// カード強化（合成）のリクエスト
	/// </summary>
	public IEnumerator requestCardHybrid(CardHybridAPI.Request req, System.Action<CardHybridAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_CardHybrid.requestData	= req;
		m_CardHybrid.onPostSuccess	= onSuccess;
		apiList.Add(m_CardHybrid);
		yield return StartCoroutine(request(apiList));
	}

	/// <summary>
	/// カード売却のリクエスト
	/// </summary>
	public IEnumerator requestCardSell(CardSellAPI.Request req, System.Action<CardSellAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_CardSell.requestData		= req;
		m_CardSell.onPostSuccess	= onSuccess;
		apiList.Add(m_CardSell);
		yield return StartCoroutine(request(apiList));
	}

	/// <summary>
	/// カードロックのリクエスト
	/// </summary>
	public IEnumerator requestCardLock(CardLockAPI.Request req, System.Action<CardLockAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_CardLock.requestData		= req;
		m_CardLock.onPostSuccess	= onSuccess;
		apiList.Add(m_CardLock);
		yield return StartCoroutine(request(apiList));
	}

	/// <summary>
	/// カードアンロックのリクエスト
	/// </summary>
	public IEnumerator requestCardUnlock(CardUnlockAPI.Request req, System.Action<CardUnlockAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_CardUnlock.requestData	= req;
		m_CardUnlock.onPostSuccess	= onSuccess;
		apiList.Add(m_CardUnlock);
		yield return StartCoroutine(request(apiList));
	}

	/// <summary>
	/// カード図鑑報酬のリクエスト
	/// </summary>
	public IEnumerator requestCardBookReward(CardBookRewardAPI.Request req, System.Action<CardBookRewardAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_CardBookReward.requestData	= req;
		m_CardBookReward.onPostSuccess	= onSuccess;
		apiList.Add(m_CardBookReward);
		yield return StartCoroutine(request(apiList));
	}

	/// <summary>
	/// クエストTOPのリクエスト
	/// </summary>
	public IEnumerator requestQuestTop(System.Action<QuestTopAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_QuestTop.onPostSuccess = onSuccess;
		apiList.Add(m_QuestTop);
		// Quest top is loaded without the loading icon.
		yield return StartCoroutine(request(apiList, null, false, false));
	}

	/// <summary>
	/// バトル開始のリクエスト
	/// </summary>
	public IEnumerator requestBattleStart(int worldId, int areaId, int stageId, BattleStartAPI.Request req, System.Action<BattleStartAPI.Response> onSuccess, System.Action onEarlyMaintenance)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		// World, area and stage ids are set on the component separately from requestData, as in
		// requestBattleResult below.
		m_BattleStart.worldId			= worldId;
		m_BattleStart.areaId			= areaId;
		m_BattleStart.stageId			= stageId;
		m_BattleStart.requestData		= req;
		m_BattleStart.onPostSuccess		= onSuccess;
		// The early-maintenance handler is only stored here; BattleStartAPI decides when to call
		// it. Like every other field, it stays on the component until the next battle start
		// overwrites it.
		m_BattleStart.onEarlyMaintenance = onEarlyMaintenance;
		apiList.Add(m_BattleStart);
		yield return StartCoroutine(request(apiList));
	}

	/// <summary>
	/// バトル終了のリクエスト
	/// </summary>
	public IEnumerator requestBattleResult(int worldId, int areaId, int stageId, BattleResultAPI.Request req, System.Action<BattleResultAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_BattleResult.worldId		= worldId;
		m_BattleResult.areaId		= areaId;
		m_BattleResult.stageId		= stageId;
		m_BattleResult.requestData	= req;
		m_BattleResult.onPostSuccess = onSuccess;
		apiList.Add(m_BattleResult);
		// The battle result is sent without the loading icon, unlike battle start above.
		yield return StartCoroutine(request(apiList, null, false, false));
	}

	/// <summary>
	/// ショップTOPのリクエスト
	/// </summary>
	public IEnumerator requestShopTop(System.Action<ShopTopAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_ShopTop.onPostSuccess = onSuccess;
		apiList.Add(m_ShopTop);
		// Shop top is loaded without the loading icon.
		yield return StartCoroutine(request(apiList, null, false, false));
	}

	/// <summary>
	/// アイテム購入のリクエスト
	/// </summary>
	public IEnumerator requestShopBuyItem(int shopItemEntityId, ShopBuyItemAPI.Request req, System.Action<ShopBuyItemAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		// The shop item entity id travels on the component beside requestData; the gem purchase
		// below follows the same shape.
		m_ShopBuyItem.shopItemEntityId	= shopItemEntityId;
		m_ShopBuyItem.requestData		= req;
		m_ShopBuyItem.onPostSuccess		= onSuccess;
		apiList.Add(m_ShopBuyItem);
		yield return StartCoroutine(request(apiList));
	}

	/// <summary>
	/// ジェム購入のリクエスト
	/// </summary>
	public IEnumerator requestShopBuyGem(int shopItemEntityId, ShopBuyGemAPI.Request req, System.Action<ShopBuyGemAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_ShopBuyGem.shopItemEntityId	= shopItemEntityId;
		m_ShopBuyGem.requestData		= req;
		m_ShopBuyGem.onPostSuccess		= onSuccess;
		apiList.Add(m_ShopBuyGem);
		yield return StartCoroutine(request(apiList));
	}

	/// <summary>
	/// ショップ商品購入可否のリクエスト
	/// </summary>
	public IEnumerator requestShopCheckPurchase(int shopItemEntityId, int ageType, System.Action<ShopCheckPurchaseAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		// The purchase check carries the item entity id and ageType, and has no request body.
		m_ShopCheckPurchase.shopItemEntityId = shopItemEntityId;
		m_ShopCheckPurchase.ageType = ageType;
		m_ShopCheckPurchase.onPostSuccess	= onSuccess;
		apiList.Add(m_ShopCheckPurchase);
		yield return StartCoroutine(request(apiList));
	}

	/// <summary>
	/// ミッション達成のリクエスト
	/// </summary>
	public IEnumerator requestMissionAchieve(MissionAchieveAPI.Request req, System.Action<MissionAchieveAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_MissionAchieve.requestData	= req;
		m_MissionAchieve.onPostSuccess	= onSuccess;
		apiList.Add(m_MissionAchieve);
		yield return StartCoroutine(request(apiList));
	}

	/// <summary>
	/// チュートリアル進捗作成のリクエスト(強制終了時の補填状態)
	/// </summary>
	public IEnumerator requestTutorialProgressCreate(TutorialProgressCreateAPI.Request req, System.Action<TutorialProgressCreateAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_TutorialProgressCreate.requestData	= req;
		m_TutorialProgressCreate.onPostSuccess	= onSuccess;
		apiList.Add(m_TutorialProgressCreate);
		// Tutorial steps differ in icon use: this, FarmA, FarmB, Battle, End and Hybrid show the
		// loading icon. Tutorial, FarmC and Deck pass false and show none.
		yield return StartCoroutine(request(apiList));
	}

	/// <summary>
	/// チュートリアル進捗更新のリクエスト(Welcome)
	/// </summary>
	public IEnumerator requestTutorialProgressTutorial(TutorialProgressTutorialAPI.Request req, System.Action<TutorialProgressTutorialAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_TutorialProgressTutorial.requestData	= req;
		m_TutorialProgressTutorial.onPostSuccess	= onSuccess;
		apiList.Add(m_TutorialProgressTutorial);
		// Runs without the loading icon.
		yield return StartCoroutine(request(apiList, null, false, false));
	}

	/// <summary>
	/// チュートリアル進捗更新のリクエスト(Farm01)
	/// </summary>
	public IEnumerator requestTutorialProgressFarmA(TutorialProgressFarmAAPI.Request req, System.Action<TutorialProgressFarmAAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_TutorialProgressFarmA.requestData	= req;
		m_TutorialProgressFarmA.onPostSuccess	= onSuccess;
		apiList.Add(m_TutorialProgressFarmA);
		yield return StartCoroutine(request(apiList));
	}

	/// <summary>
	/// チュートリアル進捗更新のリクエスト(Farm02)
	/// </summary>
	public IEnumerator requestTutorialProgressFarmB(TutorialProgressFarmBAPI.Request req, System.Action<TutorialProgressFarmBAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_TutorialProgressFarmB.requestData	= req;
		m_TutorialProgressFarmB.onPostSuccess	= onSuccess;
		apiList.Add(m_TutorialProgressFarmB);
		yield return StartCoroutine(request(apiList));
	}

	/// <summary>
	/// チュートリアル進捗更新のリクエスト(Farm03)
	/// </summary>
	public IEnumerator requestTutorialProgressFarmC(TutorialProgressFarmCAPI.Request req, System.Action<TutorialProgressFarmCAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_TutorialProgressFarmC.requestData	= req;
		m_TutorialProgressFarmC.onPostSuccess	= onSuccess;
		apiList.Add(m_TutorialProgressFarmC);
		// Runs without the loading icon.
		yield return StartCoroutine(request(apiList, null, false, false));
	}

	/// <summary>
	/// チュートリアル進捗更新のリクエスト(Deck)
	/// </summary>
	public IEnumerator requestTutorialProgressDeck(TutorialProgressDeckAPI.Request req, System.Action<TutorialProgressDeckAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_TutorialProgressDeck.requestData	= req;
		m_TutorialProgressDeck.onPostSuccess	= onSuccess;
		apiList.Add(m_TutorialProgressDeck);
		// Runs without the loading icon.
		yield return StartCoroutine(request(apiList, null, false, false));
	}

	/// <summary>
	/// チュートリアル進捗更新のリクエスト(Battle)
	/// </summary>
	public IEnumerator requestTutorialProgressBattle(TutorialProgressBattleAPI.Request req, System.Action<TutorialProgressBattleAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_TutorialProgressBattle.requestData	= req;
		m_TutorialProgressBattle.onPostSuccess	= onSuccess;
		apiList.Add(m_TutorialProgressBattle);
		yield return StartCoroutine(request(apiList));
	}

	/// <summary>
	/// チュートリアル進捗更新のリクエスト(End)
	/// </summary>
	public IEnumerator requestTutorialProgressEnd(TutorialProgressEndAPI.Request req, System.Action<TutorialProgressEndAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_TutorialProgressEnd.requestData	= req;
		m_TutorialProgressEnd.onPostSuccess	= onSuccess;
		apiList.Add(m_TutorialProgressEnd);
		yield return StartCoroutine(request(apiList));
	}

	/// <summary>
	/// チュートリアル進捗更新のリクエスト(掛け合わせ)
	/// </summary>
	public IEnumerator requestTutorialProgressHybrid(TutorialProgressHybridAPI.Request req, System.Action<TutorialProgressHybridAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_TutorialProgressHybrid.requestData	= req;
		m_TutorialProgressHybrid.onPostSuccess	= onSuccess;
		apiList.Add(m_TutorialProgressHybrid);
		yield return StartCoroutine(request(apiList));
	}

	/// <summary>
	/// ホームTOPのリクエスト
	/// </summary>
	public IEnumerator requestHomeTop(System.Action<HomeTopAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_HomeTop.onPostSuccess = onSuccess;
		apiList.Add(m_HomeTop);
		// Home top and login bonus both load without the loading icon.
		yield return StartCoroutine(request(apiList, null, false, false));
	}

	/// <summary>
	/// ログインボーナスTOPのリクエスト
	/// </summary>
	public IEnumerator requestHomeLoginBonus(System.Action<HomeLoginBonusAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_HomeLoginBonus.onPostSuccess = onSuccess;
		apiList.Add(m_HomeLoginBonus);
		yield return StartCoroutine(request(apiList, null, false, false));
	}

	/// <summary>
	/// ホームお知らせ開封のリクエスト
	/// </summary>
	public IEnumerator requestHomeOpenNotice(string noticeId, System.Action<HomeOpenNoticeAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		// The notice id is a string set on the component; no request body is sent.
		m_HomeOpenNotice.noticeId	= noticeId;
		m_HomeOpenNotice.onPostSuccess	= onSuccess;
		apiList.Add(m_HomeOpenNotice);
		yield return StartCoroutine(request(apiList));
	}

	/// <summary>
	/// プレゼント受け取りのリクエスト
	/// </summary>
	public IEnumerator requestHomeReceivePresent(HomeReceivePresentAPI.Request req, System.Action<HomeReceivePresentAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_HomePresentReceive.requestData = req;
		m_HomePresentReceive.onPostSuccess = onSuccess;
		apiList.Add(m_HomePresentReceive);
		yield return StartCoroutine(request(apiList));
	}

	/// <summary>
	/// ガチャTOPのリクエスト
	/// </summary>
	public IEnumerator requestGachaTop(System.Action<GachaTopAPI.Response> onSuccess,
									   System.Func<IEnumerator> successCallback = null)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_GachaTop.onPostSuccess = onSuccess;
		apiList.Add(m_GachaTop);
		// Runs without the loading icon. The optional successCallback runs after the response is
		// handled and before this coroutine ends.
		yield return StartCoroutine(request(apiList, successCallback, false, false));
	}

	/// <summary>
	/// ガチャ回すのリクエスト
	/// </summary>
	public IEnumerator requestGachaPlay(int gachaId, System.Action<GachaPlayAPI.Response> onSuccess,
										System.Func<IEnumerator> successCallback = null,
										System.Action gachaTimeoutCallback = null)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_GachaPlay.gachaId = gachaId;
		m_GachaPlay.onPostSuccess = onSuccess;
		// The timeout callback is only stored on the component; GachaPlayAPI decides when to
		// invoke it. successCallback goes through request and runs only after every API reports
		// SUCCESS. The five other gacha play methods below follow this same shape, each with its
		// own component.
		m_GachaPlay.gachaTimeoutCallback = gachaTimeoutCallback;
		apiList.Add(m_GachaPlay);
		yield return StartCoroutine(request(apiList, successCallback));
	}

	/// <summary>
	/// ガチャ回すのリクエスト
	/// </summary>
	public IEnumerator requestGachaPlaySeed(int gachaId, System.Action<GachaPlaySeedAPI.Response> onSuccess,
											System.Func<IEnumerator> successCallback = null,
											System.Action gachaTimeoutCallback = null)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_GachaPlaySeed.gachaId = gachaId;
		m_GachaPlaySeed.onPostSuccess = onSuccess;
		m_GachaPlaySeed.gachaTimeoutCallback = gachaTimeoutCallback;
		apiList.Add(m_GachaPlaySeed);
		yield return StartCoroutine(request(apiList, successCallback));
	}

	/// <summary>
	/// ガチャ回すのリクエスト(11連)
	/// </summary>
	public IEnumerator requestGachaPlay11(int gachaId, System.Action<GachaPlay11API.Response> onSuccess,
										  System.Func<IEnumerator> successCallback = null,
										  System.Action gachaTimeoutCallback = null)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_GachaPlay11.gachaId = gachaId;
		m_GachaPlay11.onPostSuccess = onSuccess;
		m_GachaPlay11.gachaTimeoutCallback = gachaTimeoutCallback;
		apiList.Add(m_GachaPlay11);
		yield return StartCoroutine(request(apiList, successCallback));
	}

	/// <summary>
	/// ガチャ回すのリクエスト(11連)
	/// </summary>
	public IEnumerator requestGachaPlay11Seed(int gachaId, System.Action<GachaPlay11SeedAPI.Response> onSuccess,
											  System.Func<IEnumerator> successCallback = null,
											  System.Action gachaTimeoutCallback = null)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_GachaPlay11Seed.gachaId = gachaId;
		m_GachaPlay11Seed.onPostSuccess = onSuccess;
		m_GachaPlay11Seed.gachaTimeoutCallback = gachaTimeoutCallback;
		apiList.Add(m_GachaPlay11Seed);
		yield return StartCoroutine(request(apiList, successCallback));
	}

	/// <summary>
	/// ガチャ回すのリクエスト(チケットR)
	/// </summary>
	public IEnumerator requestGachaPlayTicketR(int gachaId, System.Action<GachaPlayTicketRAPI.Response> onSuccess,
											   System.Func<IEnumerator> successCallback = null,
											   System.Action gachaTimeoutCallback = null)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_GachaPlayTicketR.gachaId = gachaId;
		m_GachaPlayTicketR.onPostSuccess = onSuccess;
		m_GachaPlayTicketR.gachaTimeoutCallback = gachaTimeoutCallback;
		apiList.Add(m_GachaPlayTicketR);
		yield return StartCoroutine(request(apiList, successCallback));
	}

	/// <summary>
	/// ガチャ回すのリクエスト(チケットR)
	/// </summary>
	public IEnumerator requestGachaPlayTicketRSeed(int gachaId, System.Action<GachaPlayTicketRSeedAPI.Response> onSuccess,
												   System.Func<IEnumerator> successCallback = null,
												   System.Action gachaTimeoutCallback = null)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_GachaPlayTicketRSeed.gachaId = gachaId;
		m_GachaPlayTicketRSeed.onPostSuccess = onSuccess;
		m_GachaPlayTicketRSeed.gachaTimeoutCallback = gachaTimeoutCallback;
		apiList.Add(m_GachaPlayTicketRSeed);
		yield return StartCoroutine(request(apiList, successCallback));
	}

	/// <summary>
	/// 機能説明・ご相談TOPのリクエスト
	/// </summary>
	public IEnumerator requestEtcTop(System.Action<EtcTopAPI.Response> onSuccess,
									 System.Func<IEnumerator> successCallback = null)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_EtcTop.onPostSuccess = onSuccess;
		apiList.Add(m_EtcTop);
		// Etc top runs without the loading icon, but the serial and invite requests below show it.
		yield return StartCoroutine(request(apiList, successCallback, false, false));
	}

	/// <summary>
	/// 機能説明・ご相談TOPシリアルコードのリクエスト
	/// </summary>
	public IEnumerator requestEtcSerial(EtcSerialAPI.Request req, 
										System.Action<EtcSerialAPI.Response> onSuccess,
									    System.Func<IEnumerator> successCallback = null)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_EtcSerial.onPostSuccess	= onSuccess;
		// The callback is set before requestData here, the reverse of most methods. This makes no
		// difference, since neither is read until request starts the API.
		m_EtcSerial.requestData		= req;
		apiList.Add(m_EtcSerial);
		yield return StartCoroutine(request(apiList, successCallback));
	}

	/// <summary>
	/// 機能説明・ご相談TOP招待コードのリクエスト
	/// </summary>
	public IEnumerator requestEtcInvite(EtcInviteAPI.Request req,
										System.Action<EtcInviteAPI.Response> onSuccess,
										System.Func<IEnumerator> successCallback = null)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_EtcInvite.onPostSuccess	= onSuccess;
		m_EtcInvite.requestData		= req;
		apiList.Add(m_EtcInvite);
		yield return StartCoroutine(request(apiList, successCallback));
	}

	/// <summary>
	/// 週間ランキング報酬受け取りのリクエスト
	/// </summary>
	public IEnumerator requestRankingWeeklyIncentive(int rankingId, RankingWeeklyIncentiveAPI.Request req, System.Action<RankingWeeklyIncentiveAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		// The ranking id is set on the component beside the request body.
		m_RankingWeeklyIncentive.rankingId = rankingId;
		m_RankingWeeklyIncentive.requestData		= req;
		m_RankingWeeklyIncentive.onPostSuccess		= onSuccess;
		apiList.Add(m_RankingWeeklyIncentive);
		yield return StartCoroutine(request(apiList));
	}

	/// <summary>
	/// DNSホスト名取得のリクエスト
	/// </summary>
	public IEnumerator requestDnsHost(System.Action<DnsHostAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_DnsHost.onPostSuccess	= onSuccess;
		apiList.Add(m_DnsHost);
		// Host lookup runs without the loading icon.
		yield return StartCoroutine(request(apiList, null, false, false));
	}

	/// <summary>
	/// 引き継ぎのリクエスト
	/// </summary>
	public IEnumerator requestTransfer(TransferAPI.Request req, System.Action<TransferAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_TransferAPI.onPostSuccess	= onSuccess;
		m_TransferAPI.requestData = req;
		apiList.Add(m_TransferAPI);
		// Passing true for isIcon matches the one-argument default; the request still shows the
		// loading icon.
		yield return StartCoroutine(request(apiList, null, false, true));
	}

	/// <summary>
	/// 引き継ぎパスワード発行のリクエスト
	/// </summary>
	public IEnumerator requestTransferPasswordIssue(System.Action<TransferPasswordIssueAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_TransferPasswordAPI.onPostSuccess = onSuccess;
		apiList.Add(m_TransferPasswordAPI);
		yield return StartCoroutine(request(apiList, null, false, true));
	}
	/// <summary>
	/// タイトルTOPのリクエスト
	/// </summary>
	public IEnumerator requestTitleTop(System.Action<TitleTopAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_TitleTop.onPostSuccess = onSuccess;
		apiList.Add(m_TitleTop);
		// Title top runs without the loading icon.
		yield return StartCoroutine(request(apiList, null, false, false));
	}
	/// <summary>
	/// セッション開始のリクエスト
	/// </summary>
	public IEnumerator requestSessionStart()
	{
		// The session request is started directly on the component and bypasses request entirely.
		// There is no connection check, retry or dialog. yield break returns at once, so a caller
		// that yields on this coroutine does not wait for the server.
		StartCoroutine(m_SessionStart.request());
		yield break;
	}
	/// <summary>
	/// セッション終了のリクエスト
	/// </summary>
	public IEnumerator requestSessionEnd()
	{
		// Session end is fire-and-forget in the same way as session start.
		StartCoroutine(m_SessionEnd.request());
		yield break;
	}

	#region リクエスト処理
	/// <summary>
	/// リクエスト
	/// </summary>
	private IEnumerator request(List<BaseAPI> requestList)
	{
		// The three shorter overloads fill in defaults and chain to the four-argument one. Here
		// fade is off and the loading icon is shown.
		yield return StartCoroutine(request(requestList, null, false, true));
	}
	/// <summary>
	/// リクエスト(SuccessCallback対応)
	/// </summary>
	private IEnumerator request(List<BaseAPI> requestList, System.Func<IEnumerator> successCallback)
	{
		yield return StartCoroutine(request(requestList, successCallback, false, true));
	}
	/// <summary>
	/// リクエスト(フェードON/OFF対応)
	/// </summary>
	private IEnumerator request(List<BaseAPI> requestList, System.Func<IEnumerator> successCallback, bool isFade)
	{
		yield return StartCoroutine(request(requestList, successCallback, isFade, true));
	}
	/// <summary>
	/// リクエスト(ローディングアイコン対応)
	/// </summary>
	private IEnumerator request(List<BaseAPI> requestList, System.Func<IEnumerator> successCallback, bool isFade, bool isIcon)
	{
		// Stores the caller's own list, not a copy, so the later Clear empties the list the caller
		// built. Only the most recent call's list is seen by isConnecting and onDispose.
		m_APIList = requestList;
		int retryCount = 0;

		//端末がネットワークにつながっていない場合、ここでストップ
		while(calvonor.NetworkUtil.isConnected == false)
		{
			// The dialog is shown again after every press while still offline. The loop ends only
			// when the device reconnects or the player chooses to quit, which leads to onDispose.
			yield return StartCoroutine(showConnectionErrorDialog(isFade));
			if(pushDialogDispose)
			{
				onDispose();
				yield break;
			}
		}

		// This loop exits only through the success break or the dispose yield break. Failures
		// never end the coroutine while the player keeps pressing the non-quit button.
		while(true)
		{
			// 通信中アイコン表示
			if(isIcon) yield return StartCoroutine(showConnectingIcon(isFade));

			// Sets the error dialog state back to NONE before each attempt, so a DISPOSE left by
			// an earlier dialog is not read as this round's answer.
			resetDialogState();
			foreach(var api in requestList)
			{
				// reset runs before the API's coroutine starts, so isDone and error values from
				// the previous attempt do not leak into this one.
				api.reset();
				StartCoroutine(api.request());
				// StartCoroutine has already run api.request up to its first yield by this point.
				// Any state that part set is overwritten with CONNECTING.
				api.state = BaseAPI.State.CONNECTING;
			}

			// API完了待機
			while(!checkRequestDone(requestList))
			{
				// Checks once per frame until every API reports isDone, including failed ones.
				// There is no time limit at this level.
				yield return 0;
			}

			// リクエスト処理すべて完了
			if(checkRequestNotError(requestList))
			{
				// 通信中アイコン非表示
				if(isIcon) yield return StartCoroutine(hideConnectingIcon(isFade));
				// The icon is hidden before leaving the loop, so the success callback and the
				// caller run with it gone.
				break;
			}

			// エラー
			int errorCode = WebAPIErrorCode.UNKNOWN;
			string errorMessage = string.Empty;

			foreach(var api in requestList)
			{
				// The first API in list order with a nonzero code decides both the retry choice
				// and the dialog shown.
				if(api.errorCode != 0)
				{
					errorCode = api.errorCode;
					errorMessage = api.errorMessage;
					break;
				}
			}

			// Example: a TIMEOUT on a retryable API raises retryCount to 1, 2, then 3 over the
			// next sends. After the fourth failure, 3 < 3 is false and the dialog path runs. A
			// MAINTENANCE code fails checkIsRetry and shows the dialog after the first failure.
			if(  checkIsRetry(requestList, errorCode)
			  && retryCount < RETRY_COUNT
			  )
			{
				// リトライ
				retryCount++;
				// One warning is logged per API in the list for each retry.
				for(int i = 0; i < requestList.Count; i++) Debug.LogWarning("(" + requestList[i] + ") / RETRY: COUNT -> " + retryCount);
			}
			else
			{
				// 通信中アイコン非表示
				if(isIcon == true) yield return StartCoroutine(hideConnectingIcon(isFade));

				// エラーダイアログ表示
				if(errorCode == WebAPIErrorCode.TIMEOUT || errorCode == WebAPIErrorCode.UNKNOWN)
				{
					// Timeouts and unknown errors show the generic cannot-connect message rather
					// than a code-specific one.
					yield return StartCoroutine(showConnectionErrorDialog(isFade));
				}
                else
                {
					// Any other code is handed to the dialog, which picks its own message for that
					// code.
					yield return StartCoroutine(showErrorDialog(errorCode, isFade));
				}
				// The quit button sends the player to the title scene and ends this request
				// without running successCallback.
				if(pushDialogDispose)
				{
					onDispose();
					yield break;
				}

				// Any other button restarts the whole cycle with a fresh retry budget, so up to
				// four more sends follow.
				retryCount = 0;
			}
		}

		// OKボタンが押されたので
		// リクエスト成功かチェック
		if(checkRequestStateSuccess(requestList))
		{
			// 成功通信時にsuccessCooutineがあるなら、
			if(successCallback != null)
			{
                // The caller's follow-up coroutine runs inside this one, so a caller yielding on a
                // request method also waits for it.
                yield return StartCoroutine(successCallback());
			}
			// Clearing marks the batch finished for isConnecting. It also empties the list the
			// caller passed in.
			m_APIList.Clear();
		}
	}

	/// <summary>
	/// リクエストが処理完了
	/// </summary>
	private bool checkRequestStateSuccess(List<BaseAPI> apiList)
	{
		// Fails as soon as one API is not SUCCESS. An empty list passes, as it also does in the
		// two checks below.
		foreach(var api in apiList)
		{
			if(api.state != BaseAPI.State.SUCCESS)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// リクエストがエラーじゃない
	/// </summary>
	private bool checkRequestNotError(List<BaseAPI> apiList)
	{
		// Any single API with isError makes the whole batch count as failed.
		foreach(var api in apiList)
		{
			if(api.isError)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// API実行完了　※エラー時含む
	/// </summary>
	private bool checkRequestDone(List<BaseAPI> apiList)
	{
		// An API that failed still counts as done, so this only tells when to stop waiting, not
		// whether the batch worked.
		foreach(var api in apiList)
		{
			if(api.isDone == false)
			{
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// リトライしてもいいエラーかチェック
	/// </summary>
	private bool checkIsRetry(List<BaseAPI> apiList, int errorCode)
	{
		// リトライしないエラーコードかチェック
		if(checkExceptErrorCode(errorCode)) return false;

		// リトライしないAPIがあるかチェック
		for(int cnt = 0; cnt < apiList.Count; cnt++)
		{
			// APIの設定でリトライしない
			if(apiList[cnt].isRetry == false) return false;
		}

		// Reached only when the code is not excluded and every API allows retries. One API with
		// isRetry false blocks retries for the whole list.
		return true;
	}

	/// <summary>
	/// リトライしないエラーコードかチェック
	/// </summary>
	private bool checkExceptErrorCode(int errorCode)
	{
		// A linear scan over the short excluded-code array.
		for(int cnt = 0; cnt < EXCEPT_ERROR_CODE.Length; cnt++)
		{
			if(EXCEPT_ERROR_CODE[cnt] == errorCode) return true;
		}

        return false;
	}

	/// <summary>
	/// ダイアログが強制終了ボタンで終了したか
	/// </summary>
	public bool pushDialogDispose
	{
		get
		{
			// Public so callers can tell, after a request coroutine returns, whether it ended
			// because the player chose to quit, as OnApplicationPause does. The state is set back
			// to NONE at the start of each attempt.
			return SingletonMono<Dialog>.instance.serverErrorDialog.state == ServerConnectionErrorDialog.State.DISPOSE;
		}
	}

	/// <summary>
	/// 強制終了処理
	/// </summary>
	private void onDispose()
	{ 
		// Emptying the list lets isConnecting report false after the title scene loads.
		if(m_APIList != null)
		{
			m_APIList.Clear();
		}
		// Loads the title scene with a fade-out.
		SingletonMono<ApplicationWrapper>.instance.loadLevelWithFadeOut(GlobalDefine.Scene.TITLE, 41, true);
	}

	/// <summary>
	/// エラーダイアログ表示
	/// </summary>
	private IEnumerator showConnectionErrorDialog(bool isFade)
	{
		// Dialogがまだ出来てない場合は待つ
		while(SingletonMono<Dialog>.instance == null)
		{
			// The dialog singleton may not exist yet early at startup, so this waits frame by
			// frame until it appears.
			yield return 0;
		}

		// 通信中アイコン非表示
		yield return StartCoroutine(hideConnectingIcon(isFade));

		// The icon was hidden just above so it does not sit over the dialog. Then the
		// cannot-connect message key is shown.
		var errorDialog = SingletonMono<Dialog>.instance.serverErrorDialog;
		errorDialog.show("MSG_NETWORK_CAN_NOT_CONNECT");
		// Holds the request coroutine until the player presses a button; the caller then reads
		// pushDialogDispose to tell which one.
		while(!errorDialog.isPressed)
		{
			yield return 0;
		}
	}
	/// <summary>
	/// エラーダイアログ表示(ステータスコード対応)
	/// </summary>
	private IEnumerator showErrorDialog(int i_ErrorCode, bool isFade)
	{
		// Unlike the connection dialog, this neither waits for the Dialog singleton nor hides the
		// icon. The request coroutine hides the icon itself before calling this.
		var errorDialog = SingletonMono<Dialog>.instance.serverErrorDialog;
		errorDialog.show(i_ErrorCode);
		while(!errorDialog.isPressed)
		{
			yield return 0;
		}
	}
    /// <summary>
	/// エラーダイアログ表示(ステータスコード・メッセージ対応)
	/// </summary>
	private IEnumerator showErrorDialog(string i_Message, bool isFade)
	{
		var errorDialog = SingletonMono<Dialog>.instance.serverErrorDialog;
		// Shows the given server message together with a fixed message key, then waits for a press
		// like the other dialog methods.
		errorDialog.show(i_Message, "MSG_CONNECT_ERROR_MESSAGE");
		while(!errorDialog.isPressed)
		{
			yield return 0;
		}
	}

	/// <summary>
	/// 通信中ダイアログ表示
	/// </summary>
	private IEnumerator showConnectingDialog()
	{
		// Dialogがまだ出来てない場合は待つ
		while(SingletonMono<Dialog>.instance == null)
		{
			yield return 0;
		}
		
		// Shows the connecting dialog with the wait time taken from GlobalDefine.
		SingletonMono<Dialog>.instance.loadViewer.showServerConnectionDialog(GlobalDefine.SERVER_CONNECT_DIALOG_WAIT);
	}

	/// <summary>
	/// 通信中ダイアログ非表示
	/// </summary>
	private IEnumerator hideConnectingDialog()
	{
		// Waits until the viewer's hide coroutine has finished.
		yield return StartCoroutine(SingletonMono<Dialog>.instance.loadViewer.hideConnectingDialog());
	}

	/// <summary>
	/// 通信中アイコン表示
	/// </summary>
	private IEnumerator showConnectingIcon(bool isFade)
	{
		// LoadingIconがまだ出来てない場合は待つ
		while(SingletonMono<LoadingIcon>.instance == null)
		{
			yield return 0;
		}
		
		// Waits until the icon's show routine finishes before the APIs are started, using the wait
		// time from GlobalDefine and the caller's fade flag.
		yield return StartCoroutine(SingletonMono<LoadingIcon>.instance.showConnecting(GlobalDefine.SERVER_CONNECT_ICON_WAIT, isFade));
	}

	/// <summary>
	/// 通信中アイコン非表示
	/// </summary>
	private IEnumerator hideConnectingIcon(bool isFade)
	{
		// LoadingIconがまだ出来てない場合は待つ
		while(SingletonMono<LoadingIcon>.instance == null)
		{
			yield return 0;
		}
		// Also waits for the singleton, because the connection dialog can call this before the
		// icon exists.
		yield return StartCoroutine(SingletonMono<LoadingIcon>.instance.hideConnecting(isFade));
	}

	/// <summary>
	/// ダイアログ状態をリセット
	/// </summary>
	private void resetDialogState()
	{
		// Dialog is assumed to exist by now. Unlike the show methods, this does not wait for the
		// singleton.
		Dialog		dialog	= SingletonMono<Dialog>.instance;
		
		//他スクリプトからのアクセスが難しく、スクリプトリンクしにいくため、ここでリンク
		if(dialog.serverErrorDialog == null) dialog.link();
		
		// Cleared before each attempt so pushDialogDispose reflects only the dialog shown for this
		// attempt.
		dialog.serverErrorDialog.state = ServerConnectionErrorDialog.State.NONE;
	}
	
	#endregion

	/// <summary>
	/// アプリのバックグラウンド遷移の際に呼ばれるメソッド
	/// </summary>
	private IEnumerator OnApplicationPause(bool pauseStatus)
	{
		// True means the app is going to the background, so the session is closed. False means it
		// is returning, and a session and resume request may be sent.
		if(pauseStatus)
		{
			//OPがない人で一度アプリを終了させると最初の部分のセッションリクエストが送られるので送られないような処理をして上げないといけなくなります
			if(string.IsNullOrEmpty(SaveManager.instance.localUserData.userId))
			{
    			// Without a saved user id no session was opened, so none is ended.
    			yield break;
			}
			//終了
            StartCoroutine(requestSessionEnd());
		}
		else
		{
			//アプリ起動のタイミングではセッションレスポンスが来るのでそれ以降の処理をする必要がない
			if(string.IsNullOrEmpty(SaveManager.instance.localUserData.userId))
			{
    			// Without a user id the session request is left to the normal startup path.
    			yield break;
			}
			//通信中のAPIがあればリターン
			if(isConnecting == true)
			{
				// Sends nothing while a batch is still in flight. The next request or resume will
				// update state instead.
				yield break;
			}
			
			//開始
            StartCoroutine(requestSessionStart());
			// The session is restarted first. The resume data is then fetched only outside the
			// battle, farm and title scenes.
			if(isNotResumeScene == true)
			{
				yield break;
			}

            // Waits for the full request pipeline, including retries and dialogs, before the
            // footer icons are touched.
            yield return StartCoroutine(requestSystemResume(null));
			if(pushDialogDispose)
			{
				// The quit button has already started loading the title scene, so the footer is
				// left alone.
				yield break;
			}
			
			// The footer is found by object name each time. In scenes without it, the icon update
			// is skipped.
			var footerObj = GameObject.Find("CommonFooterMenuSD.psd");
            if (footerObj != null)
            {
                footerObj.GetComponent<FooterMenu>().updateHomeIcon();
				footerObj.GetComponent<FooterMenu>().updateFarmIcon();
            }
		}
		yield break;
	}

	//現在のロードしてる最中のシーンがバトルか牧場かタイトルかどうか
	private bool isNotResumeScene
	{
		get
		{
			// loadedLevel is the build index of the loaded scene. It is compared against the
			// battle, farm and title scene indices; a match means true.
			int Scene = UnityEngine.Application.loadedLevel;
			List<int> T = new List<int>();
			T.Add ((int)GlobalDefine.Scene.BATTLE);
			T.Add ((int)GlobalDefine.Scene.FARM);
			T.Add ((int)GlobalDefine.Scene.TITLE);
			foreach(var s in T)
			{
				if (s == Scene)
				{
					return true;
				}
			}
			return false;
		}
	}
	//実行中のAPIリストのどれかが通信状態になっているか
	private bool isConnecting
	{
		get
		{
			// Null only before the first request.
			if(m_APIList == null)
			{
				return false;
			}
			foreach(var api in m_APIList)
			{
				// Any state other than NONE counts as busy, including finished states in a list
				// that was never cleared. After a success the list is emptied, so this returns
				// false.
				if(api.state != BaseAPI.State.NONE)
				{
					return true;
				}
			}
			return false;
		}
	}
	
#region デバッグ
	/// <summary>
	/// デバッグ用カード追加のリクエスト
	/// </summary>
	public IEnumerator requestDebugCardAdd(DebugCardAddAPI.Request req, System.Action<DebugCardAddAPI.Response> onSuccess)
	{
		// The debug methods follow the same pattern as the regular ones, using the
		// AddComponent-created endpoints and the default overload with the loading icon shown.
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_DebugCardAdd.requestData	= req;
		m_DebugCardAdd.onPostSuccess= onSuccess;
		apiList.Add(m_DebugCardAdd);
		yield return StartCoroutine(request(apiList));
	}

	/// <summary>
	/// デバッグ用カード経験値アップのリクエスト
	/// </summary>
	public IEnumerator requestDebugCardExp(DebugCardExpAPI.Request req, System.Action<DebugCardExpAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_DebugCardExp.requestData	= req;
		m_DebugCardExp.onPostSuccess= onSuccess;
		apiList.Add(m_DebugCardExp);
		yield return StartCoroutine(request(apiList));
	}

	/// <summary>
	/// デバッグ用カードレベルアップのリクエスト
	/// </summary>
	public IEnumerator requestDebugCardLevelUp(System.Action<DebugCardLevelUpAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_DebugCardLevelUp.onPostSuccess = onSuccess;
		apiList.Add(m_DebugCardLevelUp);
		yield return StartCoroutine(request(apiList));
	}

	/// <summary>
	/// デバッグ用ユーザー情報取得のリクエスト
	/// </summary>
	public IEnumerator requestDebugUserGet(string simpleId, System.Action<DebugUserGetAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		// The simple id is set on the component rather than sent in a request body.
		m_DebugUserGet.simpleId = simpleId;
		m_DebugUserGet.onPostSuccess = onSuccess;
		apiList.Add(m_DebugUserGet);
		yield return StartCoroutine(request(apiList));
	}

	/// <summary>
	/// デバッグ用ミッション達成のリクエスト
	/// </summary>
	public IEnumerator requestDebugMissionAchieve(System.Action<DebugMissionAchieveAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_DebugMissionAchieve.onPostSuccess = onSuccess;
		apiList.Add(m_DebugMissionAchieve);
		yield return StartCoroutine(request(apiList));
	}

	/// <summary>
	/// デバッグ用クエストクリアのリクエスト
	/// </summary>
	public IEnumerator requestDebugQusetClear(System.Action<DebugQuestClearAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_DebugQuestClear.onPostSuccess = onSuccess;
		apiList.Add(m_DebugQuestClear);
		yield return StartCoroutine(request(apiList));
	}

	/// <summary>
	/// デバッグ用収穫数加算のリクエスト
	/// </summary>
	public IEnumerator requestDebugPushUpHarvestCount(DebugPushUpHarvestCountAPI.Request req, System.Action<DebugPushUpHarvestCountAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_DebugHarvestCount.requestData	= req;
		m_DebugHarvestCount.onPostSuccess= onSuccess;
		apiList.Add(m_DebugHarvestCount);
		yield return StartCoroutine(request(apiList));
	}

	/// <summary>
	/// デバッグ用ローカルデータ送信のリクエスト
	/// </summary>
	public IEnumerator requestDebugLocalData(System.Action<DebugLocalDataAPI.Response> onSuccess)
	{
		List<BaseAPI> apiList = new List<BaseAPI>();
		m_DebugLocalData.onPostSuccess = onSuccess;
		apiList.Add(m_DebugLocalData);
		yield return StartCoroutine(request(apiList));
	}
#endregion
}
