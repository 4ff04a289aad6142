/*
 * Sends single WebAPI requests built from fixed or randomized test data, one public handler per
 * endpoint. Start caches the WebAPI singleton that every handler reads through webAPI, so handlers
 * called before Start find it null; Start also hides the loading icon. Handlers only start the
 * request coroutine with null callbacks, so responses are not checked here. playGacha is the one
 * multi-step sequence: it registers a user, buys gems, plays the gacha the given number of times
 * and fetches the user, awaiting each step before the next.
 */
using UnityEngine;
using System;
using System.Collections;
using calvonor;

/// <summary>
/// WebAPIデバッグ用クラス.
/// </summary>
public class WebAPIDebug : MonoBehaviour
{
	private WebAPI m_WebAPI;
	private WebAPI webAPI { get { return m_WebAPI; } }
	private void Start()
	{
		m_WebAPI = SingletonMono<WebAPI>.instance;
		SingletonMono<LoadingIcon>.instance.hide();
	}

	//--------------------------------------
	// *contextMenu
	//--------------------------------------

	//-----------------------------
	// System
	//-----------------------------
	public void onSystemTime()
	{
		// The handler returns as soon as the coroutine is started; nothing here waits for the
		// reply.
		StartCoroutine(webAPI.requestSystemTime(null));
	}

	public void onSystemResume()
	{
		StartCoroutine(webAPI.requestSystemResume(null));
	}

	public void onVersionDLC()
	{
		// Both arguments are null, unlike the call in AssetBundleDownLoader.checkVersion, which
		// passes a result handler and the download coroutine.
		StartCoroutine(webAPI.requestVersionDlc(null, null));
	}

	public void onDnsHost()
	{
		StartCoroutine(webAPI.requestDnsHost(null));
	}

	//-----------------------------
	// User
	//-----------------------------
	public void onUserRegist()
	{
		// Registers with a fixed name and the current build's platform id.
		var param = new UserRegistAPI.Request();
		param.name = "ご主人さま";
		param.platform = GlobalDefine.platformId;

		StartCoroutine(webAPI.requestUserRegist(param, null));
	}

	public void onUserGet()
	{
		StartCoroutine(webAPI.requestUserGet());
	}

	public void onUserProfile()
	{
		var param = new UserProfileAPI.Request();
		param.name = "ほげほげ";

		StartCoroutine(webAPI.requestUserProfile(param, null));
	}

	public void onUserRecoveryStamina()
	{
		var param = new UserRecoveryStaminaAPI.Request();

		StartCoroutine(webAPI.requestUserRecoveryStamina(param, null));
	}

	//-----------------------------
	// Farm
	//-----------------------------
	public void onFarmTop()
	{
		StartCoroutine(webAPI.requestFarmTop(null));
	}

	public void onFarmGrowth()
	{
		// The growth request is built from master data: the tutorial seed picks a random card id
		// from its seed table, that card's data gives the initial level cap, and the seed gives
		// the water and manure costs.
		int seedId = Tutorial.SEED_ID;

		// 種をもとにカードIDを決定.
		FixedSeedData.Param fixedSeedParam = SingletonMono<FixedData>.instance.seedData.findFromSeedId(seedId);
		// A different card can be chosen on each call, so the card id and the level cap can vary
		// between runs.
		int cardId = fixedSeedParam.seedTableEntity.getRandomCardId();

		// カードIDをもとに初期カードレベル上限を取得.
		FixedCardData.Param fixedCardParam = SingletonMono<FixedData>.instance.cardData.findFromCardId(cardId);

		var param = new FarmGrowthAPI.Request();
		param.seed_entity_id = Tutorial.SEED_ID;
		param.card_entity_id = cardId;
		param.card_level_cap = fixedCardParam.initialLimitLevel;
		param.cost_water = fixedSeedParam.costWater;
		param.cost_manure = fixedSeedParam.costManure;
		// Growth time is fixed to 5 regardless of the seed.
		param.growth_time = 5;

		StartCoroutine(webAPI.requestFarmGrowth(0, param, null));
	}

	public void onFarmHarvest()
	{
		StartCoroutine(webAPI.requestFarmHarvest(0, null));
	}

	public void onFarmItemGrowth()
	{
		StartCoroutine(webAPI.requestFarmItemGrowth(0, null));
	}

	public void onFarmItemFarmDeed()
	{
		StartCoroutine(webAPI.requestFarmItemFarmDeed(5, null));
	}

	//-----------------------------
	// Deck
	//-----------------------------
	public void onDeckEdit()
	{
		// Builds three decks with ids 0 to 2; deck i has leader index i and only cards[i] filled,
		// with the other slots left null, so DECK_CARD_MAX must exceed 2.
		int deckCurrentCount = 3;
		var param = new DeckEditAPI.Request();
		// Random.Range with int bounds excludes the maximum, so the id runs from 0 to
		// DECK_SLOT_CAP - 1.
		param.last_used_deck_id = UnityEngine.Random.Range(0, GlobalDefine.DECK_SLOT_CAP);
		param.decks = new DbDeckData[deckCurrentCount];
		for (int i = 0; i < deckCurrentCount; i++) {
			DbDeckData deck = new DbDeckData();
			deck.deck_id = i;
			deck.name = "hogehoge-" + i;
			deck.leader_index = i;
			deck.cards = new string[GlobalDefine.DECK_CARD_MAX];
			deck.cards[i] = "48e13d27-a9a4-47b7-bf87-f85fe25b095e";
			param.decks[i] = deck;
		}

		// The cast gives null a delegate type, so overload resolution for requestDeckEdit sees an
		// Action<DeckEditAPI.Response>.
		StartCoroutine(webAPI.requestDeckEdit(param, (Action<DeckEditAPI.Response>)null));
	}

	//-----------------------------
	// Card
	//-----------------------------
	public void onCardTop()
	{
		StartCoroutine(webAPI.requestCardTop(null));
	}
	public void onCardHybrid()
	{
		// Hybrid test data: one base card, one material card, fixed costs and experience, with
		// is_broken_limit_level set.
		var param = new CardHybridAPI.Request();
		param.base_card_id = "48e13d27-a9a4-47b7-bf87-f85fe25b095e";
		param.material_card_ids = new string[] { "4aeab93c-90d8-40ba-8aac-29da1a4a4af0" };
		param.cost_water = 1;
		param.cost_manure = 2;
		param.exp = 120;
		param.is_broken_limit_level = true;

		StartCoroutine(webAPI.requestCardHybrid(param, null));
	}
	public void onCardSell()
	{
		// Sells one fixed card for water 1 and manure 2.
		var param = new CardSellAPI.Request();
		param.sell_card_ids = new string[] { "55efc6ed-73c8-47f4-af22-7bbfdf28f246" };
		param.water = 1;
		param.manure = 2;

		StartCoroutine(webAPI.requestCardSell(param, null));
	}
	public void onCardLock()
	{
		// onCardLock and onCardUnlock send the same card id, so the two can be run in turn against
		// one card.
		var param = new CardLockAPI.Request();
		param.cards = new string[] { "12244918-ded1-4919-82d1-fd7d64544dfc" };

		StartCoroutine(webAPI.requestCardLock(param, null));
	}
	public void onCardUnlock()
	{
		var param = new CardUnlockAPI.Request();
		param.cards = new string[] { "12244918-ded1-4919-82d1-fd7d64544dfc" };

		StartCoroutine(webAPI.requestCardUnlock(param, null));
	}
	public void onCardBookReward()
	{
		var param = new CardBookRewardAPI.Request();
		param.card_entity_ids = new int[] { 16003, 14006, 33000 };

		StartCoroutine(webAPI.requestCardBookReward(param, null));
	}

	//-----------------------------
	// Quest
	//-----------------------------
	public void onQuestTop()
	{
		StartCoroutine(webAPI.requestQuestTop(null));
	}

	public void onBattleStart()
	{
		var param = new BattleStartAPI.Request();
		// Battle start spends a fixed stamina cost of 3 with deck 0.
		param.cost_stamina = 3;
		param.use_deck_id = 0;

		StartCoroutine(webAPI.requestBattleStart(1, 1, 1, param, null, null));
	}
	public void onBattleResult()
	{
		// A fixed win result: is_achieved_kill_king is the only achievement flag set, the level-up
		// flag is on, and it sends one unlocked stage and three item rewards.
		var param = new BattleResultAPI.Request();

		param.is_achieved_kill_all = false;
		param.is_achieved_kill_king = true;
		param.is_achieved_capture = false;
		param.battle_result = (int)BattleDefine.Result.WIN;
		param.use_deck_id = 0;
		param.user_exp = 50;
		param.is_level_upped = true;
		param.stamina_cap = 20;
		param.unlock_stages = new BattleResultAPI.UnlockStage[] {
			new BattleResultAPI.UnlockStage(1,1,2),
		};

		var itemList = new System.Collections.Generic.List<HttpItemData>();
		itemList.Add(new HttpItemData((int)GlobalDefine.CategoryType.ITEM, 500, 100));
		itemList.Add(new HttpItemData((int)GlobalDefine.CategoryType.ITEM, 600, 50));
		itemList.Add(new HttpItemData((int)GlobalDefine.CategoryType.SEED, Tutorial.SEED_ID, 1));
		param.items = itemList.ToArray();
		
		System.Collections.Generic.List<BattleResultAPI.CardExp> card_exps = new System.Collections.Generic.List<BattleResultAPI.CardExp>();
		// An empty list yields a zero-length array, so card_exps is sent empty rather than null.
		param.card_exps = card_exps.ToArray();

		StartCoroutine(webAPI.requestBattleResult(1, 1, 1, param, null));
	}

	//-----------------------------
	// Shop
	//-----------------------------
	public void onShopTop()
	{
		StartCoroutine(webAPI.requestShopTop(null));
	}

	public void onShopBuyItem()
	{
		var param = new ShopBuyItemAPI.Request();
		param.item = new HttpItemData((int)GlobalDefine.CategoryType.SEED, 14000, 1);
		param.price = 0;

		StartCoroutine(webAPI.requestShopBuyItem(0, param, null));
	}

	public void onShopBuyGem()
	{
		var param = new ShopBuyGemAPI.Request();
		// Random.Range(100000000, 999999999) returns 100000000 to 999999998, all nine digits, so
		// the D9 padding never adds zeros; e.g. 123456789 stays 123456789.
		param.transaction_id = UnityEngine.Random.Range(100000000, 999999999).ToString("D9");
		param.count = 12;
		param.bonus = 0;
		param.price = 120;

		StartCoroutine(webAPI.requestShopBuyGem(110, param, null));
	}

	public void onShopCheckPurchase()
	{
		StartCoroutine(webAPI.requestShopCheckPurchase(170, 1, null));
	}

	//-----------------------------
	// Mission
	//-----------------------------
	public void onMissionAchieve()
	{
		var param = new MissionAchieveAPI.Request();
		// One achievement with a random mission id from 1 to 9999 and seven presents.
		param.achievements_per = new MissionAchieveAPI.Achievement[] { new MissionAchieveAPI.Achievement() };
		param.achievements_per[0].mission_entity_id = UnityEngine.Random.Range(1, 10000);
		var presentlist = new System.Collections.Generic.List<MissionAchieveAPI.Present>();
		presentlist.Add(new MissionAchieveAPI.Present("ジェム", "げっと", (int)GlobalDefine.CategoryType.GEM, 100, 10));
		presentlist.Add(new MissionAchieveAPI.Present("成長促進剤", "げっと", (int)GlobalDefine.CategoryType.ITEM, 100, 10));
		presentlist.Add(new MissionAchieveAPI.Present("回復促進剤", "げっと", (int)GlobalDefine.CategoryType.ITEM, 200, 10));
		presentlist.Add(new MissionAchieveAPI.Present("カード枠", "げっと", (int)GlobalDefine.CategoryType.ITEM, 300, 5));
		presentlist.Add(new MissionAchieveAPI.Present("水", "げっと", (int)GlobalDefine.CategoryType.ITEM, 500, 100));
		presentlist.Add(new MissionAchieveAPI.Present("肥料", "げっと", (int)GlobalDefine.CategoryType.ITEM, 600, 200));
		presentlist.Add(new MissionAchieveAPI.Present("種", "げっと", (int)GlobalDefine.CategoryType.SEED, 29901, 1));
		param.achievements_per[0].presents = presentlist.ToArray();

		StartCoroutine(webAPI.requestMissionAchieve(param, null));
	}

	//-----------------------------
	// TutorialProgress
	//-----------------------------
	public void onTutorialProgressCreate()
	{
		var param = new TutorialProgressCreateAPI.Request();
		param.user_name = "おなまえ";
		// The starting card is drawn at random from the first-card table, so each run may register
		// a different card.
		param.card_entity_id = SingletonMono<FixedData>.instance.firstCardTableData.getCardIdAtRandom();
		param.card_level_cap = 50;
		param.seed_entity_id = Tutorial.SEED_ID;

		StartCoroutine(webAPI.requestTutorialProgressCreate(param, null));
	}

	public void onTutorialProgressTutorial()
	{
		// Each tutorial progress handler from here on sends an empty Request of its matching type.
		var param = new TutorialProgressTutorialAPI.Request();
		StartCoroutine(webAPI.requestTutorialProgressTutorial(param, null));
	}

	public void onTutorialProgressFarmA()
	{
		var param = new TutorialProgressFarmAAPI.Request();
		StartCoroutine(webAPI.requestTutorialProgressFarmA(param, null));
	}

	public void onTutorialProgressFarmB()
	{
		var param = new TutorialProgressFarmBAPI.Request();
		StartCoroutine(webAPI.requestTutorialProgressFarmB(param, null));
	}

	public void onTutorialProgressFarmC()
	{
		var param = new TutorialProgressFarmCAPI.Request();
		StartCoroutine(webAPI.requestTutorialProgressFarmC(param, null));
	}

	public void onTutorialProgressDeck()
	{
		var param = new TutorialProgressDeckAPI.Request();
		StartCoroutine(webAPI.requestTutorialProgressDeck(param, null));
	}

	public void onTutorialProgressBattle()
	{
		var param = new TutorialProgressBattleAPI.Request();
		StartCoroutine(webAPI.requestTutorialProgressBattle(param, null));
	}

	public void onTutorialProgressEnd()
	{
		var param = new TutorialProgressEndAPI.Request();
		StartCoroutine(webAPI.requestTutorialProgressEnd(param, null));
	}

	public void onTutorialProgressHybrid()
	{
		var param = new TutorialProgressHybridAPI.Request();
		StartCoroutine(webAPI.requestTutorialProgressHybrid(param, null));
	}
	//-----------------------------
	// Home
	//-----------------------------
	public void onHomeTop()
	{
		StartCoroutine(webAPI.requestHomeTop(null));
	}

	public void onHomeLoginBonus()
	{
		StartCoroutine(webAPI.requestHomeLoginBonus(null));
	}

	public void onHomeOpenNotice()
	{
		StartCoroutine(webAPI.requestHomeOpenNotice("864b6f43-839f-4982-bc55-9bbb936efe0e", null));
	}

	public void onHomeReceivePresent()
	{
		var param = new HomeReceivePresentAPI.Request();
		// Asks for presents 1 through 10 in one request.
		param.present_ids = new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };

		StartCoroutine(webAPI.requestHomeReceivePresent(param, null));
	}

	//-----------------------------
	// Gacha
	//-----------------------------
	public void onGachaTop()
	{
		StartCoroutine(webAPI.requestGachaTop(null, null));
	}

	public void onGachaPlay()
	{
		StartCoroutine(webAPI.requestGachaPlay(1, null, null, null));
	}

	//-----------------------------
	// Etc
	//-----------------------------
	public void onEtcTop()
	{
		StartCoroutine(webAPI.requestEtcTop(null, null));
	}

	public void onEtcSerial()
	{
		var param = new EtcSerialAPI.Request();
		// The serial code is a fixed 16-character string.
		param.code = "1234567890123456";
		StartCoroutine(webAPI.requestEtcSerial(param, null, null));
	}

	public void onEtcInvite()
	{
		var param = new EtcInviteAPI.Request();
		param.code = "2JDVLN";
		StartCoroutine(webAPI.requestEtcInvite(param, null, null));
	}

	//-----------------------------
	// Ranking
	//-----------------------------
	public void onRankingWeeklyIncentive()
	{
		var param = new RankingWeeklyIncentiveAPI.Request();
		param.ranking = 5;

		StartCoroutine(webAPI.requestRankingWeeklyIncentive(1000, param, null));
	}

	/// <summary>
	/// The only handler marked ContextMenu, so it appears in this component's inspector context
	/// menu; it plays 500 times.
	/// </summary>
	[ContextMenu("DebugGachaDevStart")]
	public void onDebugGachaPlay()
	{
		StartCoroutine(playGacha(500));
	}

	public IEnumerator playGacha(int count)
	{

		var req = new UserRegistAPI.Request();
		req.name = "ご主人さま";
		req.platform = GlobalDefine.platformId;
		yield return StartCoroutine(webAPI.requestUserRegist(req, null));


		var reqGem = new ShopBuyGemAPI.Request();
		// The gem purchase sets only count, leaving price, bonus and transaction_id unset.
		reqGem.count = 50000;
		yield return StartCoroutine(webAPI.requestShopBuyGem(0, reqGem, null));

		// Each play is awaited before the next, so the plays run one at a time; with count 500
		// that makes 500 sequential requests.
		for (int loopCount = 0; loopCount < count; ++loopCount)
		{
			yield return StartCoroutine(webAPI.requestGachaPlay(1, null, null, null));
		}

		// The final user fetch runs only after the last play has finished.
		yield return StartCoroutine(webAPI.requestUserGet());

	}
}
