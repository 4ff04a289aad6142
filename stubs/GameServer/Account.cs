// Stand-in for the game's server: the one player's account kept in memory, and the master data tables it draws from.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
    /// <summary>The one player's account, as the client's Db* rows.</summary>
    public class Account
    {
        public string user_id;
        public DbUserData user;
        public string accessKey;
        public List<DbCardData> cards = new List<DbCardData>();
        public SortedDictionary<int, int> items = new SortedDictionary<int, int>();
        public SortedDictionary<int, int> seeds = new SortedDictionary<int, int>();
        public List<DbFarmData> farms = new List<DbFarmData>();
        public Dictionary<int, int> farmLevelCap = new Dictionary<int, int>();   // the planted card's level cap, per field
        public List<DbDeckData> decks = new List<DbDeckData>();
        public List<DbClearData> questsPer = new List<DbClearData>();
        public List<DbClearData> questsDaily = new List<DbClearData>();
        public DbMissionData missionPer = new DbMissionData();
        public DbMissionData missionDaily = new DbMissionData();
        public SortedDictionary<int, int> harvestPer = new SortedDictionary<int, int>();
        public SortedDictionary<int, int> harvestDaily = new SortedDictionary<int, int>();
        public List<int> missionAchievedPer = new List<int>();
        public List<int> missionAchievedDaily = new List<int>();
        public List<DbCardBookData> cardBooks = new List<DbCardBookData>();
        public List<DbPresentData> presents = new List<DbPresentData>();
        public List<DbNoticeData> notices = new List<DbNoticeData>();
        public HashSet<string> usedSerials = new HashSet<string>();
        public HashSet<string> usedTransactions = new HashSet<string>();
        public bool invited;
        public SortedSet<DateTime> rankingWeeks = new SortedSet<DateTime>();   // the weeks (their Monday) in which the player scored in the weekly ranking, until its reward is sent
        public int sessions, sessionEnds;          // session starts and ends of this account
        public string transferPassword;
        public DateTime transferValidAt;
        int m_NextCard = 1;
        int m_NextPresent = 1;

        public static string Fmt(DateTime t) { return t.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture); }
        public static DateTime Parse(string s) { return DateTime.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }

        public Account(string name, DateTime now, Random rnd)
        {
            user = new DbUserData {
                simple_id = rnd.Next(100000000, 999999999).ToString(),
                invitation_code = "I" + rnd.Next(100000000, 999999999),
                name = name,
                water = GlobalDefine.INITIAL_WATER,
                manure = GlobalDefine.INITIAL_MANURE,
                free_coin = GlobalDefine.INITIAL_COIN,
                card_slot_cap = GlobalDefine.INITIAL_CARD_CAP,
                recovery_slot_cap = GlobalDefine.INITIAL_RECOVERY_SLOT_CAP,
                last_logined_at = Fmt(now),
                stamina_recovery_end_at = Fmt(now),
                account_deactivated_end_at = Fmt(now),
                created_at = Fmt(now),
            };
            user.stamina_cap = MasterData.StaminaCap(0);
            accessKey = Guid.NewGuid().ToString("N");
            for (int i = 0; i < GlobalDefine.FARM_BLOCK_CAP; i++) {
                farms.Add(new DbFarmData { farm_id = i, is_empty = true, start_at = Fmt(now), end_at = Fmt(now),
                    is_purchased = GlobalDefine.INITIAL_FARM_BLOCK[i] });
            }
            for (int i = 0; i < GlobalDefine.DECK_SLOT_CAP; i++) {
                decks.Add(new DbDeckData { deck_id = i, name = "Deck" + (i + 1), cards = new string[GlobalDefine.DECK_CARD_MAX] });
            }
            foreach (var n in Server.WelcomeNotices) {
                notices.Add(new DbNoticeData { notice_id = "n" + n.notice_entity_id, notice_entity_id = n.notice_entity_id, received_at = Fmt(now) });
            }
        }

        // ---- gems ----
        public int Gems { get { return user.free_coin + user.tapjoy_coin + user.pay_coin; } }

        /// <summary>Spends free gems first, then offer-wall gems, then paid ones; false when short.</summary>
        public bool SpendGems(int price)
        {
            if (price < 0 || Gems < price) return false;
            int take = Math.Min(user.free_coin, price); user.free_coin -= take; price -= take;
            take = Math.Min(user.tapjoy_coin, price); user.tapjoy_coin -= take; price -= take;
            user.pay_coin -= price;
            return true;
        }

        // ---- stamina: the client derives it from the recovery end time (one point per STAMINA_RECOVERY_SEC) ----
        public int StaminaCap { get { return MasterData.StaminaCap(user.exp); } }

        /// <summary>Moves the recovery end time by points (positive spends, negative recovers); never before now.</summary>
        public void ShiftStamina(int points, DateTime now)
        {
            var end = Parse(user.stamina_recovery_end_at);
            if (end < now) end = now;
            end = end.AddSeconds((double)points * GlobalDefine.STAMINA_RECOVERY_SEC);
            if (end < now) end = now;
            user.stamina_recovery_end_at = Fmt(end);
        }

        // ---- cards ----
        public DbCardData FindCard(string id) { return cards.FirstOrDefault(c => c.card_id == id); }

        public DbCardData AddCard(int entityId, int levelCap, DateTime now)
        {
            if (levelCap <= 0) levelCap = MasterData.CardLevelCap(entityId);
            var card = new DbCardData { card_id = "c" + (m_NextCard++).ToString("D6"), card_entity_id = entityId, level_cap = levelCap,
                brand = MasterData.CardBrand(entityId), got_at = Fmt(now) };
            cards.Add(card);
            TouchBook(card);
            return card;
        }

        /// <summary>The picture book keeps, per card kind, the highest exp reached.</summary>
        public DbCardBookData TouchBook(DbCardData card)
        {
            var book = cardBooks.FirstOrDefault(b => b.card_entity_id == card.card_entity_id);
            if (book == null) { book = new DbCardBookData { card_entity_id = card.card_entity_id }; cardBooks.Add(book); }
            book.max_exp = Math.Max(book.max_exp, card.exp);
            return book;
        }

        public void RemoveCards(IEnumerable<string> ids)
        {
            var set = new HashSet<string>(ids ?? new string[0]);
            cards.RemoveAll(c => set.Contains(c.card_id));
            foreach (var d in decks) {
                for (int i = 0; i < d.cards.Length; i++) if (d.cards[i] != null && set.Contains(d.cards[i])) d.cards[i] = null;
            }
        }

        // ---- goods: category 1 card, 2 gem, 3 item, 4 seed (GlobalDefine.CategoryType) ----
        public static void Add(SortedDictionary<int, int> bag, int id, int count)
        {
            int have; bag.TryGetValue(id, out have); bag[id] = Math.Max(0, have + count);
        }

        /// <summary>Moves one thing into the account; cards that do not fit return false.</summary>
        public bool Give(int category, int id, int count, DateTime now)
        {
            switch ((GlobalDefine.CategoryType)category) {
            case GlobalDefine.CategoryType.CARD:
                if (cards.Count + count > user.card_slot_cap) return false;
                for (int i = 0; i < count; i++) AddCard(id, 0, now);
                return true;
            case GlobalDefine.CategoryType.GEM:
                if (id == (int)GlobalDefine.ItemType.GEM_TAPJOY) user.tapjoy_coin += count; else user.free_coin += count;
                return true;
            case GlobalDefine.CategoryType.SEED:
                Add(seeds, id, count);
                return true;
            case GlobalDefine.CategoryType.ITEM:
                GiveItem(id, count, now);
                return true;
            }
            return true;
        }

        /// <summary>Water, manure and the cap items change the user row; the others are counted as items.</summary>
        public void GiveItem(int id, int count, DateTime now)
        {
            switch ((GlobalDefine.ItemType)id) {
            case GlobalDefine.ItemType.WATER: user.water = Math.Min(user.water + count, GlobalDefine.PLAYER_WATER_CAP); break;
            case GlobalDefine.ItemType.MANURE: user.manure = Math.Min(user.manure + count, GlobalDefine.PLAYER_MANURE_CAP); break;
            case GlobalDefine.ItemType.CARD_CAP: user.card_slot_cap += count; user.purchased_card_slot_count += count; break;
            case GlobalDefine.ItemType.RECOVERY_CAP: user.recovery_slot_cap += count; user.purchased_recovery_slot_count += count; break;
            default: Add(items, id, count); break;
            }
        }

        public DbPresentData AddPresent(string title, string description, int category, int id, int count, DateTime now)
        {
            var p = new DbPresentData { present_id = m_NextPresent++, title = title, description = description,
                category_id = category, item_entity_id = id, count = count, received_at = Fmt(now.AddDays(GlobalDefine.PRESENT_RECEIVE_LIMITED_DAY)) };   // the client reads it as the deadline
            presents.Add(p);
            return p;
        }

        // ---- rows as the client reads them ----
        public DbItemData[] ItemRows() { return items.Select(kv => new DbItemData { item_entity_id = kv.Key, count = kv.Value }).ToArray(); }
        public DbItemData ItemRow(int id) { int n; items.TryGetValue(id, out n); return new DbItemData { item_entity_id = id, count = n }; }
        public DbSeedData[] SeedRows() { return seeds.Select(kv => new DbSeedData { seed_entity_id = kv.Key, count = kv.Value }).ToArray(); }
        public DbSeedData SeedRow(int id) { int n; seeds.TryGetValue(id, out n); return new DbSeedData { seed_entity_id = id, count = n }; }
        public DbDeckData DeckRow(DbDeckData d) { return new DbDeckData { deck_id = d.deck_id, name = d.name, leader_index = d.leader_index, cards = (string[])d.cards.Clone() }; }
        public DbDeckData[] DeckRows() { return decks.Select(DeckRow).ToArray(); }
        public static DbHarvestHistoryData[] HarvestRows(SortedDictionary<int, int> h) { return h.Select(kv => new DbHarvestHistoryData { card_entity_id = kv.Key, count = kv.Value }).ToArray(); }
        public static DbMissionAchievementData[] AchievedRows(List<int> ids) { return ids.Select(i => new DbMissionAchievementData { mission_entity_id = i }).ToArray(); }
        public DbNoticeEntityData[] NoticeEntities() { return Server.WelcomeNotices.Where(e => notices.Any(n => n.notice_entity_id == e.notice_entity_id)).ToArray(); }
    }

    /// <summary>The client's master data files (src/MasterData/&lt;TypeName&gt;.json), read by field name.</summary>
    public static class MasterData
    {
        static readonly Dictionary<string, JsonElement> s_Tables = new Dictionary<string, JsonElement>();

        /// <summary>The copy beside the program, else src/MasterData of the tree this file was built from.</summary>
        static string Folder([System.Runtime.CompilerServices.CallerFilePath] string thisFile = "")
        {
            var here = Path.Combine(AppContext.BaseDirectory, "MasterData");
            if (Directory.Exists(here)) return here;
            var src = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(thisFile) ?? ".", "..", "..", "src", "MasterData"));
            return Directory.Exists(src) ? src : here;
        }

        /// <summary>The rows of a table: "param", else every sheet's "list".</summary>
        public static List<JsonElement> Rows(string typeName)
        {
            JsonElement root;
            lock (s_Tables) {
                if (!s_Tables.TryGetValue(typeName, out root)) {
                    var file = Path.Combine(Folder(), typeName + ".json");
                    root = File.Exists(file) ? JsonDocument.Parse(File.ReadAllText(file)).RootElement.Clone() : default(JsonElement);
                    s_Tables[typeName] = root;
                }
            }
            var rows = new List<JsonElement>();
            if (root.ValueKind != JsonValueKind.Object) return rows;
            JsonElement list;
            if (root.TryGetProperty("param", out list) && list.ValueKind == JsonValueKind.Array) rows.AddRange(list.EnumerateArray());
            if (root.TryGetProperty("sheets", out list) && list.ValueKind == JsonValueKind.Array) {
                foreach (var sheet in list.EnumerateArray()) {
                    JsonElement l;
                    if (sheet.TryGetProperty("list", out l) && l.ValueKind == JsonValueKind.Array) rows.AddRange(l.EnumerateArray());
                }
            }
            return rows;
        }

        public static int Int(JsonElement row, string name)
        {
            JsonElement v;
            if (row.ValueKind == JsonValueKind.Object && row.TryGetProperty(name, out v)) {
                if (v.ValueKind == JsonValueKind.Number) return (int)v.GetDouble();
                int n; if (v.ValueKind == JsonValueKind.String && int.TryParse(v.GetString(), out n)) return n;
            }
            return 0;
        }

        public static string Str(JsonElement row, string name)
        {
            JsonElement v;
            return row.ValueKind == JsonValueKind.Object && row.TryGetProperty(name, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
        }

        static JsonElement Card(int cardId) { return Rows("FixedCardData").FirstOrDefault(r => Int(r, "cardId") == cardId); }
        public static int CardLevelCap(int cardId) { var c = Card(cardId); int cap = Int(c, "initialLimitLevel"); return cap > 0 ? cap : Math.Max(1, Int(c, "levelCap")); }
        public static int CardBrand(int cardId) { return Int(Card(cardId), "brandId"); }

        /// <summary>Cards a gacha may give: released vegetables (category 1) when the table marks them, else every card.</summary>
        public static List<JsonElement> GachaCards(bool rareOnly)
        {
            var all = Rows("FixedCardData");
            var pool = all.Where(r => Int(r, "categoryId") == (int)GlobalDefine.CardCategoryType.VEGE && IsReleased(r)).ToList();
            if (pool.Count == 0) pool = all;
            if (rareOnly && pool.Count > 0) {
                int lowest = pool.Min(r => Int(r, "rare"));
                var rare = pool.Where(r => Int(r, "rare") > lowest).ToList();
                if (rare.Count > 0) pool = rare;
            }
            return pool;
        }

        static bool IsReleased(JsonElement r)
        {
            JsonElement v;
            return !r.TryGetProperty("isReleased", out v) || v.ValueKind != JsonValueKind.False;
        }

        public static List<int> SeedIds() { return Rows("FixedSeedData").Select(r => Int(r, "seedId")).Where(i => i != 0).ToList(); }

        public static int Level(int exp)
        {
            int lv = 1;
            foreach (var r in Rows("FixedUserLevelData")) if (Int(r, "exp") <= exp) lv = Math.Max(lv, Int(r, "level"));
            return lv;
        }

        public static int MaxLevel()
        {
            var rows = Rows("FixedUserLevelData");
            return rows.Count == 0 ? 99 : rows.Max(r => Int(r, "level"));
        }

        public static int StaminaCap(int exp)
        {
            int lv = Level(exp);
            var row = Rows("FixedUserLevelData").FirstOrDefault(r => Int(r, "level") == lv);
            int cap = Int(row, "staminaCap");
            return cap > 0 ? cap : 10;
        }
    }
}
