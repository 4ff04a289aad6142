// Stand-in for the game's server: one handler per endpoint of the client's *API classes, applying each request to the account.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace GameServer
{
    public static partial class Server
    {
        // ---- the server's own small tables (settings a test may change) ----
        public static string DnsHost = "127.0.0.1";
        public static bool EnableLobi = true, EnableLobiRanking = true, EnableBanner = true, EnableTapjoy = true;
        public static bool EnableSerial = true, EnableInvite = true;
        /// <summary>Serial codes and the present each gives (category, id, count); each is accepted once.</summary>
        public static Dictionary<string, HttpItemData> Serials = new Dictionary<string, HttpItemData> {
            { "SERIAL0000000001", new HttpItemData((int)GlobalDefine.CategoryType.GEM, (int)GlobalDefine.ItemType.GEM, 50) },
        };
        /// <summary>Invite codes of other players; entering one (once) gives the incentive as a present.</summary>
        public static HashSet<string> InviteCodes = new HashSet<string> { "I123456789" };
        public static HttpItemData InviteIncentive = new HttpItemData((int)GlobalDefine.CategoryType.GEM, (int)GlobalDefine.ItemType.GEM, 20);
        public static HttpItemData[] LoginBonus = { new HttpItemData((int)GlobalDefine.CategoryType.GEM, (int)GlobalDefine.ItemType.GEM, 5) };
        /// <summary>The Lobi ranking that a battle's score goes to (the client's ranking 1000); its weeks start on Monday, as the Lobi stand-in's.</summary>
        public const int WEEKLY_RANKING_ID = 1000;
        public static HttpItemData[] WeeklyRankingIncentive = { new HttpItemData((int)GlobalDefine.CategoryType.GEM, (int)GlobalDefine.ItemType.GEM, 10) };
        public static HttpItemData CardBookReward = new HttpItemData((int)GlobalDefine.CategoryType.GEM, (int)GlobalDefine.ItemType.GEM, 5);
        public static DbGachaData[] Gachas = {
            new DbGachaData { gacha_id = 1, price = 50, price_10 = 500, banner_count = 1, title = "Gacha", title_11 = "Gacha x11",
                title_seed = "Seed gacha", title_seed_11 = "Seed gacha x11", description = "", dialog_text = "", dialog_text_11 = "",
                dialog_text_seed = "", dialog_text_seed_11 = "" },
        };
        /// <summary>The home banners (shown when EnableBanner); their images are served on the DLC port.</summary>
        public static DbBannerData[] Banners = {
            new DbBannerData { banner_id = 1, url = "http://" + GlobalDefine.API_HOST + "/news/1", image_url = "http://" + GlobalDefine.API_HOST + ":" + DLC_PORT + "/banner/1.png" },
            new DbBannerData { banner_id = 2, url = "http://" + GlobalDefine.API_HOST + "/news/2", image_url = "http://" + GlobalDefine.API_HOST + ":" + DLC_PORT + "/banner/2.png" },
        };
        /// <summary>The content files on the DLC port, as "version/name.unity3d"; a client whose dlc version is lower is told to download them (none unless a test sets some).</summary>
        public static string[] DlcFiles = new string[0];
        public static DbNoticeEntityData[] WelcomeNotices = { new DbNoticeEntityData { notice_entity_id = 1, title = "Welcome", body = "Welcome to the farm." } };
        const string RECEIPT_KEY = "billing-stand-in";
        const int CARD_BOOK_RECEIVED = 2;

        /// <summary>The signature that the billing stand-in gives with a purchase's receipt.</summary>
        public static string SignReceipt(string receipt)
        {
            using (var h = new HMACSHA256(Encoding.UTF8.GetBytes(RECEIPT_KEY)))
                return Convert.ToBase64String(h.ComputeHash(Encoding.UTF8.GetBytes(receipt ?? "")));
        }

        static BaseAPI.ResponseBase Route(Call c)
        {
            string p = string.Join("/", c.path);
            bool get = c.verb == "GET";
            // requests that need no account
            if (p == "dns") return new DnsHostAPI.Response { host = DnsHost };
            if (p == "session/start" || p == "session/end") {
                if (account != null && c.headers.ContainsKey("vege_authorization_id") && c.headers["vege_authorization_id"] == UserId) { if (p == "session/start") account.sessions++; else account.sessionEnds++; }
                return new BaseAPI.ResponseBase();
            }
            if (p == "system/time") return new SystemTimeAPI.Response();
            if (p.StartsWith("version/dlc")) return new VersionDlcAPI.Response { dlc_list = DlcFiles.Where(f => int.Parse(f.Split('/')[0]) > c.Int(2)).ToArray() };
            if (p == "title/top") return new TitleTopAPI.Response { is_enable_tapjoy = EnableTapjoy, limit_card_slot = GlobalDefine.CARD_MAX_CAP, max_user_lv = MasterData.MaxLevel() };
            if (p == "user" && !get) return UserRegist(c);
            if (p == "transfer" && !get) return Transfer(c);
            if (p == "debug/localdata") return account == null ? Fail(WebAPIErrorCode.USER_NOT_FOUND, c) : new DebugLocalDataAPI.Response { user_id = UserId, lobi_ex_id = LobiExId(account), lobi_iv = LOBI_IV };
            if (c.Str(0) == "debug" && c.Str(1) == "user") return account != null && account.user.simple_id == c.Str(3) ? new DebugUserGetAPI.Response { user_id = UserId } : Fail(WebAPIErrorCode.USER_NOT_FOUND, c);

            if (account == null || (c.headers.ContainsKey("vege_authorization_id") && c.headers["vege_authorization_id"] != UserId))
                return Fail(WebAPIErrorCode.USER_NOT_FOUND, c);
            var a = account;
            NewDay(a, c.now);
            a.user.last_logined_at = Account.Fmt(c.now);

            switch (c.Str(0)) {
            case "user":
                if (p == "user") return UserGet(a);
                if (p == "user/profile") { var r = c.Body<UserProfileAPI.Request>(); a.user.name = r.name; return new UserProfileAPI.Response { user = a.user }; }
                if (p == "user/stamina") return RecoverStaminaByGems(a, c);
                if (p == "user/item/stamina") return RecoverStaminaByItem(a, c);
                break;
            case "system":
                if (c.Str(1) == "resume") return new SystemResumeAPI.Response { app_version = GlobalDefine.CLIENT_VERSION, dlc_version = 0, user = a.user,
                    mission_per = a.missionPer, mission_daily = a.missionDaily, quests_daily = a.questsDaily.ToArray(),
                    harvest_histories_daily = Account.HarvestRows(a.harvestDaily), mission_achieved_daily = Account.AchievedRows(a.missionAchievedDaily),
                    presents = a.presents.ToArray(), notices = a.notices.ToArray(), notice_entities = a.NoticeEntities() };
                break;
            case "home":
                if (c.Str(1) == "top") return HomeTop(a, c.now);
                if (c.Str(1) == "login_bonus") return LoginBonusReceive(a, c);
                if (c.Str(1) == "notice") return OpenNotice(a, c);
                if (c.Str(1) == "present") return ReceivePresents(a, c);
                break;
            case "farm":
                if (p == "farm/top") return new FarmTopAPI.Response { presents = a.presents.ToArray(), notices = a.notices.ToArray(), notice_entities = a.NoticeEntities(), limit_card_slot = GlobalDefine.CARD_MAX_CAP, max_user_lv = MasterData.MaxLevel() };
                if (c.Str(1) == "growth") return FarmGrowth(a, c);
                if (c.Str(1) == "harvest") return FarmHarvest(a, c);
                if (c.Str(1) == "item" && c.Str(2) == "growth") return FarmItemGrowth(a, c);
                if (c.Str(1) == "item" && c.Str(2) == "farm_deed") return FarmItemFarmDeed(a, c);
                break;
            case "card":
                if (p == "card/top") return new CardTopAPI.Response { presents = a.presents.ToArray(), notices = a.notices.ToArray(), notice_entities = a.NoticeEntities(), limit_card_slot = GlobalDefine.CARD_MAX_CAP, max_user_lv = MasterData.MaxLevel() };
                if (p == "card/sell") return CardSell(a, c);
                if (p == "card/lock" || p == "card/unlock") return CardLock(a, c, p == "card/lock");
                if (p == "card/hybrid") return CardHybrid(a, c);
                if (p == "card/book/reward") return CardBookRewardReceive(a, c);
                break;
            case "deck":
                if (p == "deck/edit") return DeckEdit(a, c);
                break;
            case "quest":
                if (p == "quest/top") return new QuestTopAPI.Response { presents = a.presents.ToArray(), notices = a.notices.ToArray(), notice_entities = a.NoticeEntities(),
                    area_schedules = new DbAreaScheduleData[0], quests_per = a.questsPer.ToArray(), quests_daily = a.questsDaily.ToArray(),
                    limit_card_slot = GlobalDefine.CARD_MAX_CAP, max_user_lv = MasterData.MaxLevel() };
                break;
            case "battle":
                if (c.Str(1) == "start") return BattleStart(a, c);
                if (c.Str(1) == "result") return BattleResult(a, c);
                break;
            case "gacha":
                if (p == "gacha/top") return new GachaTopAPI.Response { gachas = Gachas, presents = a.presents.ToArray(), notices = a.notices.ToArray(), notice_entities = a.NoticeEntities(), limit_card_slot = GlobalDefine.CARD_MAX_CAP, max_user_lv = MasterData.MaxLevel() };
                return GachaPlay(a, c);
            case "shop":
                if (p == "shop/top") return new ShopTopAPI.Response { presents = a.presents.ToArray(), notices = a.notices.ToArray(), notice_entities = a.NoticeEntities(), is_enable_tapjoy = EnableTapjoy, limit_card_slot = GlobalDefine.CARD_MAX_CAP, max_user_lv = MasterData.MaxLevel() };
                if (c.Str(1) == "check") return new ShopCheckPurchaseAPI.Response { is_enable_purchase = true };
                if (c.Str(1) == "buy" && c.Str(2) == "item") return ShopBuyItem(a, c);
                if (c.Str(1) == "buy" && c.Str(2) == "gem") return ShopBuyGem(a, c);
                break;
            case "mission":
                if (p == "mission/achieve") return MissionAchieve(a, c);
                break;
            case "tutorial":
                if (c.Str(1) == "progress") return TutorialProgress(a, c);
                break;
            case "etc":
                if (p == "etc/top") return new EtcTopAPI.Response { presents = a.presents.ToArray(), notices = a.notices.ToArray(), notice_entities = a.NoticeEntities(),
                    is_enable_serial = EnableSerial, is_enable_invite = EnableInvite, is_invitee = a.invited, invited_count = 0,
                    limit_card_slot = GlobalDefine.CARD_MAX_CAP, max_user_lv = MasterData.MaxLevel() };
                if (p == "etc/serial") return EtcSerial(a, c);
                if (p == "etc/invite") return EtcInvite(a, c);
                break;
            case "ranking":
                if (c.Str(1) == "weekly") return RankingWeeklyIncentive(a, c);
                break;
            case "transfer":
                return TransferPasswordIssue(a, c);
            case "debug":
                return DebugCall(a, c, p);
            }
            return null;
        }

        static string UserId { get { return account == null ? null : account.user_id; } }

        /// <summary>The Lobi external id tied to the account (the client signs up to Lobi with it), and its iv.</summary>
        static string LobiExId(Account a) { return "lobi-" + a.user_id; }
        const string LOBI_IV = "0000000000000000";

        /// <summary>Daily things start over when the day changes at the daily mission hour.</summary>
        static void NewDay(Account a, DateTime now)
        {
            int hour = GlobalDefine.CHANGE_DAILY_MISSION_HOUR;
            if (Account.Parse(a.user.last_logined_at).AddHours(-hour).Date == now.AddHours(-hour).Date) return;
            a.user.is_received_login_bonus = false;
            a.missionDaily = new DbMissionData();
            a.questsDaily.Clear();
            a.harvestDaily.Clear();
            a.missionAchievedDaily.Clear();
        }

        // ---- user ----
        static BaseAPI.ResponseBase UserRegist(Call c)
        {
            var r = c.Body<UserRegistAPI.Request>() ?? new UserRegistAPI.Request();
            account = new Account(r.name, c.now, random);
            account.user_id = Guid.NewGuid().ToString("N");
            // The first stage of the first area is open from the start.
            account.questsPer.Add(new DbClearData { world_id = 1, area_id = 1, stage_id = 1, is_new = true });
            return new UserRegistAPI.Response { user_id = account.user_id, lobi_ex_id = LobiExId(account), lobi_iv = LOBI_IV };
        }

        static UserGetAPI.Response UserGet(Account a)
        {
            return new UserGetAPI.Response {
                user = a.user, cards = a.cards.ToArray(), items = a.ItemRows(), seeds = a.SeedRows(), farms = a.farms.ToArray(), decks = a.DeckRows(),
                quests_per = a.questsPer.ToArray(), quests_daily = a.questsDaily.ToArray(), mission_per = a.missionPer, mission_daily = a.missionDaily,
                harvest_histories_per = Account.HarvestRows(a.harvestPer), harvest_histories_daily = Account.HarvestRows(a.harvestDaily),
                mission_achieved_per = Account.AchievedRows(a.missionAchievedPer), mission_achieved_daily = Account.AchievedRows(a.missionAchievedDaily),
                card_books = a.cardBooks.ToArray(), presents = a.presents.ToArray(), notices = a.notices.ToArray(), notice_entities = a.NoticeEntities(),
            };
        }

        static BaseAPI.ResponseBase RecoverStaminaByGems(Account a, Call c)
        {
            var r = c.Body<UserRecoveryStaminaAPI.Request>();
            if (!a.SpendGems(GlobalDefine.STAMINA_RECOVER_USE_GEM)) return Fail(WebAPIErrorCode.UNKNOWN, c);
            a.ShiftStamina(-(r == null || r.stamina <= 0 ? a.StaminaCap : r.stamina), c.now);
            return new UserRecoveryStaminaAPI.Response { user = a.user };
        }

        static BaseAPI.ResponseBase RecoverStaminaByItem(Account a, Call c)
        {
            int id = (int)GlobalDefine.ItemType.STAMINA;
            if (a.ItemRow(id).count <= 0) return Fail(WebAPIErrorCode.UNKNOWN, c);
            Account.Add(a.items, id, -1);
            a.ShiftStamina(-a.StaminaCap, c.now);
            return new UserItemStaminaAPI.Response { user = a.user, item = a.ItemRow(id) };
        }

        // ---- home ----
        static HomeTopAPI.Response HomeTop(Account a, DateTime now)
        {
            return new HomeTopAPI.Response {
                user = a.user, mission_per = a.missionPer, mission_daily = a.missionDaily, quests_daily = a.questsDaily.ToArray(),
                harvest_histories_daily = Account.HarvestRows(a.harvestDaily), mission_achieved_daily = Account.AchievedRows(a.missionAchievedDaily),
                presents = a.presents.ToArray(), notices = a.notices.ToArray(), notice_entities = a.NoticeEntities(),
                is_enable_lobi = EnableLobi, is_enable_lobi_ranking = EnableLobiRanking, is_enable_banner = EnableBanner, is_enable_tapjoy = EnableTapjoy,
                unsent_ranking_weeklies = a.rankingWeeks.Any(w => WeekEnded(w, now)) ? new[] { WEEKLY_RANKING_ID } : new int[0], limit_card_slot = GlobalDefine.CARD_MAX_CAP, max_user_lv = MasterData.MaxLevel(), banner_data = EnableBanner ? Banners : new DbBannerData[0],
            };
        }

        static BaseAPI.ResponseBase LoginBonusReceive(Account a, Call c)
        {
            var given = new List<HttpItemData>();
            if (!a.user.is_received_login_bonus) {
                a.user.is_received_login_bonus = true;
                a.missionPer.login_count++;
                a.missionDaily.login_count++;
                foreach (var b in LoginBonus) { a.Give(b.category_id, b.item_entity_id, b.count, c.now); given.Add(b); }
            }
            return new HomeLoginBonusAPI.Response { user = a.user, bonuses = given.ToArray() };
        }

        static bool WeekEnded(DateTime weekStart, DateTime now) { return weekStart.AddDays(7) <= now; }

        /// <summary>The finished weeks' reward, once: the incentive into the account (cards that do not fit into the presents).</summary>
        static BaseAPI.ResponseBase RankingWeeklyIncentive(Account a, Call c)
        {
            var given = new List<HttpItemData>();
            if (c.Int(2) == WEEKLY_RANKING_ID && a.rankingWeeks.RemoveWhere(w => WeekEnded(w, c.now)) > 0) {
                foreach (var it in WeeklyRankingIncentive) {
                    if (!a.Give(it.category_id, it.item_entity_id, it.count, c.now)) a.AddPresent("Weekly ranking", "", it.category_id, it.item_entity_id, it.count, c.now);
                    given.Add(it);
                }
            }
            return new RankingWeeklyIncentiveAPI.Response { user = a.user, cards = a.cards.ToArray(), items = a.ItemRows(), seeds = a.SeedRows(), card_books = a.cardBooks.ToArray(), incentives = given.ToArray() };
        }

        static BaseAPI.ResponseBase OpenNotice(Account a, Call c)
        {
            var n = a.notices.FirstOrDefault(x => x.notice_id == c.Str(2));
            if (n == null) return Fail(WebAPIErrorCode.UNKNOWN, c);
            n.is_opened = true;
            return new HomeOpenNoticeAPI.Response { notice = n };
        }

        static BaseAPI.ResponseBase ReceivePresents(Account a, Call c)
        {
            var r = c.Body<HomeReceivePresentAPI.Request>();
            var ids = new HashSet<int>(r == null || r.present_ids == null ? new int[0] : r.present_ids);
            var taken = a.presents.Where(x => ids.Contains(x.present_id)).ToList();
            int newCards = taken.Where(x => x.category_id == (int)GlobalDefine.CategoryType.CARD).Sum(x => x.count);
            if (newCards > 0 && a.cards.Count + newCards > a.user.card_slot_cap) return Fail(WebAPIErrorCode.CARD_SLOT_SHORTAGE, c);
            foreach (var x in taken) { a.Give(x.category_id, x.item_entity_id, x.count, c.now); a.presents.Remove(x); }
            return new HomeReceivePresentAPI.Response { user = a.user, cards = a.cards.ToArray(), items = a.ItemRows(), seeds = a.SeedRows(),
                card_books = a.cardBooks.ToArray(), presents = a.presents.ToArray() };
        }

        // ---- farm ----
        static BaseAPI.ResponseBase FarmGrowth(Account a, Call c)
        {
            var r = c.Body<FarmGrowthAPI.Request>();
            var farm = a.farms.FirstOrDefault(f => f.farm_id == c.Int(2));
            if (r == null || farm == null || !farm.is_purchased || !farm.is_empty || a.SeedRow(r.seed_entity_id).count <= 0)
                return Fail(WebAPIErrorCode.UNKNOWN, c);
            Account.Add(a.seeds, r.seed_entity_id, -1);
            a.user.water = Math.Max(0, a.user.water - r.cost_water);
            a.user.manure = Math.Max(0, a.user.manure - r.cost_manure);
            farm.seed_entity_id = r.seed_entity_id;
            farm.card_entity_id = r.card_entity_id;
            farm.is_empty = false;
            farm.start_at = Account.Fmt(c.now);
            farm.end_at = Account.Fmt(c.now.AddSeconds(Math.Max(0, r.growth_time)));
            a.farmLevelCap[farm.farm_id] = r.card_level_cap;
            return new FarmGrowthAPI.Response { user = a.user, farm = farm, seed = a.SeedRow(r.seed_entity_id) };
        }

        static BaseAPI.ResponseBase FarmHarvest(Account a, Call c)
        {
            var farm = a.farms.FirstOrDefault(f => f.farm_id == c.Int(2));
            // Whether the crop is grown is the client's check (its clock runs on game time).
            if (farm == null || farm.is_empty) return Fail(WebAPIErrorCode.UNKNOWN, c);
            if (a.cards.Count >= a.user.card_slot_cap) return Fail(WebAPIErrorCode.CARD_SLOT_SHORTAGE, c);
            int cap; a.farmLevelCap.TryGetValue(farm.farm_id, out cap);
            var card = a.AddCard(farm.card_entity_id, cap, c.now);
            Account.Add(a.harvestPer, card.card_entity_id, 1);
            Account.Add(a.harvestDaily, card.card_entity_id, 1);
            farm.is_empty = true;
            farm.seed_entity_id = 0;
            farm.card_entity_id = 0;
            farm.start_at = farm.end_at = Account.Fmt(c.now);
            return new FarmHarvestAPI.Response { user = a.user, farm = farm, card = card, card_book = a.TouchBook(card),
                harvest_histories_per = Account.HarvestRows(a.harvestPer), harvest_histories_daily = Account.HarvestRows(a.harvestDaily) };
        }

        static BaseAPI.ResponseBase FarmItemGrowth(Account a, Call c)
        {
            int id = (int)GlobalDefine.ItemType.GROWTH;
            var farm = a.farms.FirstOrDefault(f => f.farm_id == c.Int(3));
            if (farm == null || farm.is_empty || a.ItemRow(id).count <= 0) return Fail(WebAPIErrorCode.UNKNOWN, c);
            Account.Add(a.items, id, -1);
            farm.end_at = Account.Fmt(c.now);
            return new FarmItemGrowthAPI.Response { farm = farm, item = a.ItemRow(id) };
        }

        static BaseAPI.ResponseBase FarmItemFarmDeed(Account a, Call c)
        {
            int id = (int)GlobalDefine.ItemType.FARM_DEED;
            var farm = a.farms.FirstOrDefault(f => f.farm_id == c.Int(3));
            if (farm == null || farm.is_purchased || a.ItemRow(id).count <= 0) return Fail(WebAPIErrorCode.UNKNOWN, c);
            Account.Add(a.items, id, -1);
            farm.is_purchased = true;
            a.user.purchased_farm_deed_count++;
            return new FarmItemFarmDeedAPI.Response { user = a.user, farm = farm, item = a.ItemRow(id) };
        }

        // ---- cards and decks ----
        static BaseAPI.ResponseBase CardSell(Account a, Call c)
        {
            var r = c.Body<CardSellAPI.Request>();
            var ids = r == null || r.sell_card_ids == null ? new string[0] : r.sell_card_ids;
            if (ids.Any(id => a.FindCard(id) == null)) return Fail(WebAPIErrorCode.UNKNOWN, c);
            a.RemoveCards(ids);
            a.user.water = Math.Min(a.user.water + r.water, GlobalDefine.PLAYER_WATER_CAP);
            a.user.manure = Math.Min(a.user.manure + r.manure, GlobalDefine.PLAYER_MANURE_CAP);
            a.missionPer.sell_count += ids.Length;
            a.missionDaily.sell_count += ids.Length;
            return new CardSellAPI.Response { user = a.user, cards = a.cards.ToArray(), mission_per = a.missionPer, mission_daily = a.missionDaily };
        }

        static BaseAPI.ResponseBase CardLock(Account a, Call c, bool locked)
        {
            string[] ids = locked ? c.Body<CardLockAPI.Request>()?.cards : c.Body<CardUnlockAPI.Request>()?.cards;
            foreach (var id in ids ?? new string[0]) { var card = a.FindCard(id); if (card != null) card.is_locked = locked; }
            if (locked) return new CardLockAPI.Response { cards = a.cards.ToArray() };
            return new CardUnlockAPI.Response { cards = a.cards.ToArray() };
        }

        static BaseAPI.ResponseBase CardHybrid(Account a, Call c)
        {
            var r = c.Body<CardHybridAPI.Request>();
            var baseCard = r == null ? null : a.FindCard(r.base_card_id);
            var materials = r == null || r.material_card_ids == null ? new string[0] : r.material_card_ids;
            if (baseCard == null || materials.Any(id => id == r.base_card_id || a.FindCard(id) == null)) return Fail(WebAPIErrorCode.UNKNOWN, c);
            if (a.user.water < r.cost_water || a.user.manure < r.cost_manure) return Fail(WebAPIErrorCode.UNKNOWN, c);
            a.RemoveCards(materials);
            a.user.water -= r.cost_water;
            a.user.manure -= r.cost_manure;
            baseCard.exp += r.exp;
            if (r.is_broken_limit_level) baseCard.level_cap += GlobalDefine.HYBRID_LIMIT_BREAK_LEVEL;
            a.missionPer.hybrid_count++;
            a.missionDaily.hybrid_count++;
            return new CardHybridAPI.Response { user = a.user, cards = a.cards.ToArray(), mission_per = a.missionPer, mission_daily = a.missionDaily, card_book = a.TouchBook(baseCard) };
        }

        static BaseAPI.ResponseBase CardBookRewardReceive(Account a, Call c)
        {
            var r = c.Body<CardBookRewardAPI.Request>();
            var rewards = new List<HttpItemData>();
            foreach (var id in r == null || r.card_entity_ids == null ? new int[0] : r.card_entity_ids) {
                var book = a.cardBooks.FirstOrDefault(b => b.card_entity_id == id);
                if (book == null || book.reward_state == CARD_BOOK_RECEIVED) continue;
                book.reward_state = CARD_BOOK_RECEIVED;
                a.Give(CardBookReward.category_id, CardBookReward.item_entity_id, CardBookReward.count, c.now);
                rewards.Add(new HttpItemData(CardBookReward.category_id, CardBookReward.item_entity_id, CardBookReward.count));
            }
            return new CardBookRewardAPI.Response { user = a.user, card_books = a.cardBooks.ToArray(), rewards = rewards.ToArray() };
        }

        static BaseAPI.ResponseBase DeckEdit(Account a, Call c)
        {
            var r = c.Body<DeckEditAPI.Request>();
            if (r == null) return Fail(WebAPIErrorCode.UNKNOWN, c);
            foreach (var d in r.decks ?? new DbDeckData[0]) {
                var mine = a.decks.FirstOrDefault(x => x.deck_id == d.deck_id);
                if (mine == null) continue;
                mine.name = d.name;
                mine.leader_index = d.leader_index;
                var cards = new string[GlobalDefine.DECK_CARD_MAX];
                for (int i = 0; i < cards.Length && d.cards != null && i < d.cards.Length; i++) cards[i] = d.cards[i];
                mine.cards = cards;
            }
            a.user.last_used_deck_id = r.last_used_deck_id;
            return new DeckEditAPI.Response { user = a.user, decks = a.DeckRows() };
        }

        // ---- battle ----
        static DbClearData Clear(List<DbClearData> list, int w, int ar, int s)
        {
            var row = list.FirstOrDefault(x => x.world_id == w && x.area_id == ar && x.stage_id == s);
            if (row == null) { row = new DbClearData { world_id = w, area_id = ar, stage_id = s, is_new = true }; list.Add(row); }
            return row;
        }

        static DbCardData[] DeckCards(Account a, int deckId)
        {
            var deck = a.decks.FirstOrDefault(d => d.deck_id == deckId);
            return deck == null ? new DbCardData[0] : deck.cards.Select(a.FindCard).Where(x => x != null).ToArray();
        }

        static BaseAPI.ResponseBase BattleStart(Account a, Call c)
        {
            var r = c.Body<BattleStartAPI.Request>();
            // Whether the stamina suffices is the client's check (its clock runs on game time).
            if (r == null) return Fail(WebAPIErrorCode.UNKNOWN, c);
            a.ShiftStamina(r.cost_stamina, c.now);
            a.user.last_used_deck_id = r.use_deck_id;
            return new BattleStartAPI.Response { user = a.user, deck_cards = DeckCards(a, r.use_deck_id), disabled_cards = new int[0] };
        }

        static BaseAPI.ResponseBase BattleResult(Account a, Call c)
        {
            var r = c.Body<BattleResultAPI.Request>();
            if (r == null) return Fail(WebAPIErrorCode.UNKNOWN, c);
            int w = c.Int(2), ar = c.Int(3), s = c.Int(4);
            a.user.exp += r.user_exp;
            a.user.stamina_cap = a.StaminaCap;
            foreach (var e in r.card_exps ?? new BattleResultAPI.CardExp[0]) {
                var card = a.FindCard(e.card_id);
                if (card != null) { card.exp += e.exp; a.TouchBook(card); }
            }
            foreach (var it in r.items ?? new HttpItemData[0]) {
                if (!a.Give(it.category_id, it.item_entity_id, it.count, c.now)) a.AddPresent("Battle reward", "", it.category_id, it.item_entity_id, it.count, c.now);
            }
            foreach (var list in new[] { a.questsPer, a.questsDaily }) {
                var row = Clear(list, w, ar, s);
                row.is_new = false;
                if (r.battle_result == 1) row.win_count++; else if (r.battle_result == 0) row.draw_count++; else row.lose_count++;
                row.is_achieved_kill_all |= r.is_achieved_kill_all;
                row.is_achieved_kill_king |= r.is_achieved_kill_king;
                row.is_achieved_capture |= r.is_achieved_capture;
                row.is_achieved_stalemate |= r.is_achieved_stalemate;
            }
            foreach (var u in r.unlock_stages ?? new BattleResultAPI.UnlockStage[0]) Clear(a.questsPer, u.world_id, u.area_id, u.stage_id);
            if (r.battle_result >= 0) a.rankingWeeks.Add(Kayac.Lobi.SDK.LobiRankingAPIBridge.WeekStart(c.now));   // a win or a draw scores in this week's ranking
            return new BattleResultAPI.Response { user = a.user, deck_cards = DeckCards(a, r.use_deck_id), items = a.ItemRows(), seeds = a.SeedRows(),
                quests_per = a.questsPer.ToArray(), quests_daily = a.questsDaily.ToArray(), card_books = a.cardBooks.ToArray() };
        }

        // ---- gacha: GET /gacha/{id}/{1 card, 2 seed, 11 cards, 12 seeds, 31 ticket card, 32 ticket seed} ----
        static BaseAPI.ResponseBase GachaPlay(Account a, Call c)
        {
            var gacha = Gachas.FirstOrDefault(g => g.gacha_id == c.Int(1));
            int kind = c.Int(2);
            if (gacha == null) return Fail(WebAPIErrorCode.GACHA_ID_TIMEOUT, c);
            bool seed = kind == 2 || kind == 12 || kind == 32;
            bool ticket = kind == 31 || kind == 32;
            int count = kind == 11 || kind == 12 ? 11 : 1;
            if (kind != 1 && kind != 2 && kind != 11 && kind != 12 && !ticket) return null;
            int ticketId = (int)GlobalDefine.ItemType.R_GACHA_TICKET;
            // The client reveals a drawn seed as the card of the same id, so a gacha gives only such seeds.
            var cardIds = new HashSet<int>(MasterData.Rows("FixedCardData").Select(r => MasterData.Int(r, "cardId")));
            var seedPool = MasterData.SeedIds().Where(cardIds.Contains).ToList();
            var cardPool = MasterData.GachaCards(ticket);
            if (seed ? seedPool.Count == 0 : cardPool.Count == 0) return Fail(WebAPIErrorCode.UNKNOWN, c);
            if (!seed && a.cards.Count + count > a.user.card_slot_cap) return Fail(WebAPIErrorCode.CARD_SLOT_SHORTAGE, c);
            if (ticket) {
                if (a.ItemRow(ticketId).count <= 0) return Fail(WebAPIErrorCode.UNKNOWN, c);
                Account.Add(a.items, ticketId, -1);
            } else if (!a.SpendGems(count == 1 ? gacha.price : gacha.price_10)) return Fail(WebAPIErrorCode.UNKNOWN, c);

            if (seed) {
                var got = Enumerable.Range(0, count).Select(_ => seedPool[random.Next(seedPool.Count)]).ToArray();
                foreach (var id in got) Account.Add(a.seeds, id, 1);
                if (kind == 2) return new GachaPlaySeedAPI.Response { user = a.user, seed = a.SeedRow(got[0]), effect_id = 1 };
                if (kind == 32) return new GachaPlayTicketRSeedAPI.Response { user = a.user, seed = a.SeedRow(got[0]), effect_id = 1, item = a.ItemRow(ticketId) };
                return new GachaPlay11SeedAPI.Response { user = a.user, seeds = got.Distinct().Select(a.SeedRow).ToArray(), chara_Ids = got, effect_id = 1 };
            }
            var drawn = Enumerable.Range(0, count).Select(_ => cardPool[random.Next(cardPool.Count)]).ToList();
            var cards = drawn.Select(row => a.AddCard(MasterData.Int(row, "cardId"), 0, c.now)).ToArray();
            int effect = Math.Max(1, drawn.Max(row => MasterData.Int(row, "rare")));
            if (kind == 1) return new GachaPlayAPI.Response { user = a.user, card = cards[0], card_book = a.TouchBook(cards[0]), effect_id = effect };
            if (kind == 31) return new GachaPlayTicketRAPI.Response { user = a.user, card = cards[0], card_book = a.TouchBook(cards[0]), effect_id = effect, item = a.ItemRow(ticketId) };
            return new GachaPlay11API.Response { user = a.user, cards = cards, card_books = cards.Select(a.TouchBook).Distinct().ToArray(),
                chara_Ids = cards.Select(x => x.card_entity_id).ToArray(), effect_id = effect };
        }

        // ---- shop ----
        static BaseAPI.ResponseBase ShopBuyItem(Account a, Call c)
        {
            var r = c.Body<ShopBuyItemAPI.Request>();
            if (r == null || r.item == null || !a.SpendGems(r.price)) return Fail(WebAPIErrorCode.UNKNOWN, c);
            a.Give(r.item.category_id, r.item.item_entity_id, r.item.count, c.now);
            return new ShopBuyItemAPI.Response { user = a.user, items = a.ItemRows(), seeds = a.SeedRows() };
        }

        static BaseAPI.ResponseBase ShopBuyGem(Account a, Call c)
        {
            var r = c.Body<ShopBuyGemAPI.Request>();
            if (r == null || string.IsNullOrEmpty(r.transaction_id)) return Fail(WebAPIErrorCode.INVALID_RECEIPT, c);
            if (a.usedTransactions.Contains(r.transaction_id)) return Fail(WebAPIErrorCode.EXIST_TRANSACTION_ID, c);
            string orderId = null;
            try {
                using (var doc = JsonDocument.Parse(r.receipt ?? "")) {
                    JsonElement v;
                    if (doc.RootElement.ValueKind == JsonValueKind.Object && doc.RootElement.TryGetProperty("orderId", out v)) orderId = v.GetString();
                }
            } catch (JsonException) { }
            if (orderId != r.transaction_id || r.signature != SignReceipt(r.receipt)) return Fail(WebAPIErrorCode.INVALID_RECEIPT, c);
            a.usedTransactions.Add(r.transaction_id);
            a.user.pay_coin += r.count;
            a.user.free_coin += r.bonus;
            return new ShopBuyGemAPI.Response { user = a.user };
        }

        // ---- missions and tutorial ----
        static BaseAPI.ResponseBase MissionAchieve(Account a, Call c)
        {
            var r = c.Body<MissionAchieveAPI.Request>();
            if (r == null) return Fail(WebAPIErrorCode.UNKNOWN, c);
            foreach (var pair in new[] { Tuple.Create(r.achievements_per, a.missionAchievedPer), Tuple.Create(r.achievements_daily, a.missionAchievedDaily) }) {
                foreach (var ach in pair.Item1 ?? new MissionAchieveAPI.Achievement[0]) {
                    if (pair.Item2.Contains(ach.mission_entity_id)) continue;
                    pair.Item2.Add(ach.mission_entity_id);
                    foreach (var pr in ach.presents ?? new MissionAchieveAPI.Present[0]) {
                        if (pr.item == null) continue;
                        // Cards wait in the present box (this answer carries no cards).
                        if (pr.item.category_id == (int)GlobalDefine.CategoryType.CARD) a.AddPresent(pr.title, pr.description, pr.item.category_id, pr.item.item_entity_id, pr.item.count, c.now);
                        else a.Give(pr.item.category_id, pr.item.item_entity_id, pr.item.count, c.now);
                    }
                }
            }
            return new MissionAchieveAPI.Response { user = a.user, items = a.ItemRows(), seeds = a.SeedRows(),
                mission_achieved_per = Account.AchievedRows(a.missionAchievedPer), mission_achieved_daily = Account.AchievedRows(a.missionAchievedDaily) };
        }

        static BaseAPI.ResponseBase TutorialProgress(Account a, Call c)
        {
            Tutorial.State bit;
            Type answer;
            switch (c.Str(2)) {
            case "create": bit = Tutorial.State.CREATE; answer = typeof(TutorialProgressCreateAPI.Response); break;
            case "tutorial": bit = Tutorial.State.TUTORIAL; answer = typeof(TutorialProgressTutorialAPI.Response); break;
            case "farm_a": bit = Tutorial.State.FARM_A; answer = typeof(TutorialProgressFarmAAPI.Response); break;
            case "farm_b": bit = Tutorial.State.FARM_B; answer = typeof(TutorialProgressFarmBAPI.Response); break;
            case "farm_c": bit = Tutorial.State.FARM_C; answer = typeof(TutorialProgressFarmCAPI.Response); break;
            case "deck": bit = Tutorial.State.DECK; answer = typeof(TutorialProgressDeckAPI.Response); break;
            case "battle": bit = Tutorial.State.BATTLE; answer = typeof(TutorialProgressBattleAPI.Response); break;
            case "end": bit = Tutorial.State.END; answer = typeof(TutorialProgressEndAPI.Response); break;
            case "hybrid": bit = Tutorial.State.HYBRID; answer = typeof(TutorialProgressHybridAPI.Response); break;
            default: return null;
            }
            if (bit != Tutorial.State.CREATE) {
                // Each step sets its bit and answers {user}.
                a.user.tutorial_progress |= (int)bit;
                var res = (BaseAPI.ResponseBase)Activator.CreateInstance(answer);
                answer.GetField("user").SetValue(res, a.user);
                return res;
            }
            // Creation names the player and gives the first card (as deck 0's leader) and the tutorial seed.
            var r = c.Body<TutorialProgressCreateAPI.Request>();
            if (r == null) return Fail(WebAPIErrorCode.UNKNOWN, c);
            a.user.name = r.user_name;
            var card = a.AddCard(r.card_entity_id, r.card_level_cap, c.now);
            Account.Add(a.seeds, r.seed_entity_id, 1);
            var deck = a.decks[0];
            deck.cards = new string[GlobalDefine.DECK_CARD_MAX];
            deck.cards[0] = card.card_id;
            deck.leader_index = 0;
            a.user.tutorial_progress |= (int)bit;
            return new TutorialProgressCreateAPI.Response { user = a.user, card = card, seed = a.SeedRow(r.seed_entity_id), deck = a.DeckRow(deck), card_book = a.TouchBook(card) };
        }

        // ---- etc ----
        static BaseAPI.ResponseBase EtcSerial(Account a, Call c)
        {
            var r = c.Body<EtcSerialAPI.Request>();
            string code = r == null ? null : r.code;
            HttpItemData gift;
            if (code == null || !Serials.TryGetValue(code, out gift)) return Fail(WebAPIErrorCode.SERIAL_NOT_FOUND, c);
            if (!a.usedSerials.Add(code)) return Fail(WebAPIErrorCode.SERIAL_ACQUIRED, c);
            a.AddPresent("Serial code", code, gift.category_id, gift.item_entity_id, gift.count, c.now);
            return new EtcSerialAPI.Response { is_enable_serial = EnableSerial, presents = a.presents.ToArray() };
        }

        static BaseAPI.ResponseBase EtcInvite(Account a, Call c)
        {
            var r = c.Body<EtcInviteAPI.Request>();
            string code = r == null ? null : r.code;
            if (code == null || code == a.user.invitation_code || !InviteCodes.Contains(code)) return Fail(WebAPIErrorCode.INVALID_INVITATION_CODE, c);
            if (a.invited) return Fail(WebAPIErrorCode.ALREADY_INVITED, c);
            a.invited = true;
            var p = a.AddPresent("Invitation", code, InviteIncentive.category_id, InviteIncentive.item_entity_id, InviteIncentive.count, c.now);
            return new EtcInviteAPI.Response { present = p, incentive = InviteIncentive };
        }

        // ---- transfer: GET issues a password, POST /transfer/ with the simple id and it hands over the account ----
        static BaseAPI.ResponseBase TransferPasswordIssue(Account a, Call c)
        {
            a.transferPassword = random.Next(10000000, 99999999).ToString();
            a.transferValidAt = c.now.AddDays(7);
            return new TransferPasswordIssueAPI.Response { password = a.transferPassword, valid_at = Account.Fmt(a.transferValidAt) };
        }

        static BaseAPI.ResponseBase Transfer(Call c)
        {
            var r = c.Body<TransferAPI.Request>();
            var a = account;
            if (r == null || a == null || r.simple_id != a.user.simple_id) return Fail(WebAPIErrorCode.INVALID_SIMPLE_ID, c);
            if (a.transferPassword == null) return Fail(WebAPIErrorCode.TRANSFER_NOT_FOUND, c);
            if (r.password != a.transferPassword) return Fail(WebAPIErrorCode.INVALID_TRANSFER_PASSWORD, c);
            if (a.transferValidAt < c.now) return Fail(WebAPIErrorCode.EXPIRED_TRANSFER_PASSWORD, c);
            a.transferPassword = null;
            a.accessKey = Guid.NewGuid().ToString("N");
            return new TransferAPI.Response { user_id = a.user_id, access_key = a.accessKey, user_name = a.user.name, simple_id = a.user.simple_id, lobi_ex_id = LobiExId(a), lobi_iv = LOBI_IV };
        }

        // ---- debug endpoints (no caller in the client; answered plainly) ----
        static BaseAPI.ResponseBase DebugCall(Account a, Call c, string p)
        {
            switch (p) {
            case "debug/card/add": {
                var r = c.Body<DebugCardAddAPI.Request>();
                foreach (var id in r == null || r.card_entity_ids == null ? new int[0] : r.card_entity_ids) a.AddCard(id, 0, c.now);
                return new DebugCardAddAPI.Response { user = a.user, cards = a.cards.ToArray() };
            }
            case "debug/card/exp": {
                var r = c.Body<DebugCardExpAPI.Request>();
                for (int i = 0; r != null && r.card_ids != null && i < r.card_ids.Length; i++) {
                    var card = a.FindCard(r.card_ids[i]);
                    if (card != null && r.exps != null && i < r.exps.Length) { card.exp += r.exps[i]; a.TouchBook(card); }
                }
                return new DebugCardExpAPI.Response { cards = a.cards.ToArray(), card_books = a.cardBooks.ToArray() };
            }
            case "debug/card/level_up":
                return new DebugCardLevelUpAPI.Response { cards = a.cards.ToArray(), card_books = a.cardBooks.ToArray() };
            case "debug/mission/achieve":
                return new DebugMissionAchieveAPI.Response { mission_per = a.missionPer, mission_daily = a.missionDaily };
            case "debug/quest/clear":
                return new DebugQuestClearAPI.Response { quests_per = a.questsPer.ToArray(), quests_daily = a.questsDaily.ToArray() };
            case "debug/harvest/push_up": {
                var r = c.Body<DebugPushUpHarvestCountAPI.Request>();
                foreach (var id in r == null || r.card_entity_ids == null ? new int[0] : r.card_entity_ids) { Account.Add(a.harvestPer, id, 1); Account.Add(a.harvestDaily, id, 1); }
                return new DebugPushUpHarvestCountAPI.Response { harvest_histories_per = Account.HarvestRows(a.harvestPer), harvest_histories_daily = Account.HarvestRows(a.harvestDaily) };
            }
            }
            return null;
        }
    }
}
