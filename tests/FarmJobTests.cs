/*
 * Plays the farm scene of a finished account end to end. A test first gives the server's account
 * seeds, items or cards, then restarts so the game loads them at login, walks from HOME to FARM
 * and taps fields by object path. Block turns a zero-based field index into its button path, and
 * Plant runs the field, seed and Yes taps. GrowSeconds works out a card's growth time from the
 * master data so that a wait can pass it. Checks read both the server's account and the game's
 * ServerData. The last test follows a new account's tutorial through the farm into CHARA.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The farm's jobs from the start: plant, see the growth, harvest, open a field with a deed,
    /// the footer badge, the farm tutorial of a new account, and a card resting in the recovery house.
    /// </summary>
    public class FarmJobTests : Play
    {
        /// <summary>
        /// Full object paths for the farm's field area and for the yes and no buttons of the farm,
        /// common and small red dialogs.
        /// </summary>
        const string AREA = "MainScreen/Farm/FarmTopSD.psd/Fram/FarmArea/";
        const string YES = "MainScreen/Farm/FarmConfirmDialogSD.psd/FarmConfirmDialog/YesNo/Yes";
        const string COMMON_YES = "CommonDialogCamera/CommonConfirmDialogSD.psd/confirmDialog/YesNo/YesSmall";
        const string SMALL_YES_RED = "CommonDialogCamera/CommonConfirmDialogSD.psd/smallConfirmDialog/YesNo2/YesSmallRed";
        /// <summary>
        /// The seed listed as Vege Seed and tapped by the name 00001.
        /// </summary>
        const int VEGE_SEED = 1;

        /// <summary>
        /// Reads the server's account on each access, so asserts see its current state.
        /// </summary>
        static GameServer.Account Account { get { return GameServer.Server.account; } }

        /// <summary>
        /// Field index 0 maps to Block01: the index plus one, padded to two digits.
        /// </summary>
        static string Block(int field) { return AREA + "Block" + (field + 1).ToString("00") + "/BlockButton"; }

        /// <summary>A finished account that the server gives what the test sets up, then the farm through HOME's footer.</summary>
        void StartFarm(Action<GameServer.Account> setUp)
        {
            StartFinishedAccount();
            // setUp changes the server's account before the restart, so the game loads those items
            // at login.
            setUp(Account);
            Restart();
            Run("tap TitleTopSD.psd");
            Assert.Equal("HOME", Run("scene"));
            Run("tap Farm");
            Assert.Equal("FARM", Run("scene"));
        }

        void Plant(int field, int seedId)
        {
            Run("tap " + Block(field));
            // Seed entries are named by their id padded to five digits, so id 1 is 00001.
            Run("tap " + seedId.ToString("00000"));
            Run("tap " + YES);
        }

        static float GrowSeconds(int cardId)
        {
            var card = FixedData.instance.cardData.findFromCardId(cardId);
            // The rarity's growTime is scaled by 1 + cost × GROWTH_TIME_COST_WEIGHT. For example,
            // growTime 60 with cost 5 and a weight of 0.1 gives 60 × 1.5 = 90 seconds.
            return FixedData.instance.rareData.findFromRareId(card.rare).growTime * (1 + card.cost * GlobalDefine.GROWTH_TIME_COST_WEIGHT);
        }

        [Fact]
        public void J29_PlantingSpendsWaterManureAndSeed_AndTheFieldGrowsACardOfTheSeed()
        {
            StartFarm(a => a.Give((int)GlobalDefine.CategoryType.SEED, VEGE_SEED, 2, DateTime.Now));
            Run("tap " + Block(0));
            Assert.Contains("SeedName : Vege Seed", Screen());
            Run("tap 00001");
            string dialog = Screen();
            Assert.Contains("PlantSeedName : Vege Seed", dialog);
            // One planting costs 10 water and 5 manure, and the dialog shows the counts that will
            // remain before anything is spent.
            Assert.Contains("WaterNumAfter : " + (GlobalDefine.INITIAL_WATER - 10), dialog);
            Assert.Contains("ManureNumAfter : " + (GlobalDefine.INITIAL_MANURE - 5), dialog);
            Run("tap " + YES);

            // After Yes, field 0 holds the seed and a card id from 1 to 5. One seed of two is
            // left, and the water is spent on the server and on screen.
            var farm = Account.farms.First(f => f.farm_id == 0);
            Assert.False(farm.is_empty);
            Assert.Equal(VEGE_SEED, farm.seed_entity_id);
            Assert.Contains(farm.card_entity_id, new[] { 1, 2, 3, 4, 5 });
            Assert.Equal(1, Account.seeds[VEGE_SEED]);
            Assert.Equal(GlobalDefine.INITIAL_WATER - 10, Account.user.water);
            Assert.Contains("WaterNum : " + (GlobalDefine.INITIAL_WATER - 10), Screen());
        }

        [Fact]
        public void J29_TooLittleWaterShowsTheWaterWarning_AndNothingIsPlanted()
        {
            // 5 water is less than the 10 that one planting needs.
            StartFarm(a => { a.Give((int)GlobalDefine.CategoryType.SEED, VEGE_SEED, 1, DateTime.Now); a.user.water = 5; });
            Run("tap " + Block(0));
            Run("tap 00001");
            Assert.Contains("Farm worning water.", Screen());
            Assert.True(Account.farms.First(f => f.farm_id == 0).is_empty);
        }

        [Fact]
        public void J31_AGrowingFieldShowsItsSeedAndTheTimeLeft()
        {
            StartFarm(a => a.Give((int)GlobalDefine.CategoryType.SEED, VEGE_SEED, 1, DateTime.Now));
            Plant(0, VEGE_SEED);
            Run("tap " + Block(0));
            string screen = Screen();
            Assert.Contains("SeedName : Vege Seed", screen);
            // The time left is under ten minutes, written as hh:mm:ss.
            Assert.Matches(@"RemainingTime : 00:0\d:\d\d", screen);
        }

        [Fact]
        public void J31_GrowthPowderEndsAGrowthAtOnce_WithoutOneItIsNotOffered()
        {
            const int GROWTH = (int)GlobalDefine.ItemType.GROWTH;
            StartFarm(a => { a.Give((int)GlobalDefine.CategoryType.SEED, VEGE_SEED, 2, DateTime.Now); a.Give((int)GlobalDefine.CategoryType.ITEM, GROWTH, 1, DateTime.Now); });
            Plant(0, VEGE_SEED);
            Plant(1, VEGE_SEED);
            // Cards are counted before the harvest, so it shows as exactly one more.
            int cards = Account.cards.Count;
            Run("tap " + Block(0));
            Run("tap UseItem");
            Run("tap " + YES);
            // The only powder is used up on the server and in the game's item list.
            Assert.Equal(0, Account.items[GROWTH]);
            Assert.Equal(0, ServerData.instance.userItemData.itemList[GROWTH]);

            Run("tap " + Block(0));
            Run("tap FarmPlayHarvestSD.psd");
            Assert.Equal(cards + 1, Account.cards.Count);
            Run("tap " + Block(1));
            // Field 1 is still growing, and with no powder left its dialog offers no UseItem.
            Assert.Contains("RemainingTime", Screen());
            Assert.DoesNotContain("UseItem", Screen());
        }

        /// <summary>
        /// Path of the recovery house's slot list; slot 00 is its first slot.
        /// </summary>
        const string RECOVERY_SLOT = "MainScreen/Farm/FarmRecoveryTopSD.psd/SelectSlotList/SlotList/ScrollView/";
        const string NO = "MainScreen/Farm/FarmConfirmDialogSD.psd/FarmConfirmDialog/YesNo/No";

        /// <summary>From the farm top: the recovery house, slot 00, the first card of the list and its Select.</summary>
        void ChooseRecoveryCard()
        {
            Run("tap RecoveryHouse");
            Run("tap " + RECOVERY_SLOT + "00");
            // Taps the thumbnail of the first card in the selection list.
            Run("tap Block_02/00/CharaThumbImage/Thumb/CharaThumbImage/CharaThumb");
            Run("tap SelectChara");
        }

        [Fact]
        public void J33_ACardRestsInARecoverySlot_ForItsWaterAndManure_AndBackLeadsToTheFarmTop()
        {
            StartFarm(a => a.AddCard(1, 0, DateTime.Now));
            ChooseRecoveryCard();
            // a Lv 1 card costs 5 water and 3 manure
            Assert.Contains("WaterNumAfter : " + (GlobalDefine.INITIAL_WATER - 5), Screen());
            Assert.Contains("ManureNumAfter : " + (GlobalDefine.INITIAL_MANURE - 3), Screen());
            Run("tap " + YES);

            // After Yes, slot 00 shows the card's name, the water and manure are spent in the
            // game's data, and the footer switches to its recovery label.
            string name = FixedData.instance.cardData.findFromCardId(1).cardName;
            Assert.Equal(name, UICamera.Describe(Player.Game.Resolve(RECOVERY_SLOT + "00/CharaName")));
            Assert.Equal(GlobalDefine.INITIAL_WATER - 5, ServerData.instance.userData.water);
            Assert.Equal(GlobalDefine.INITIAL_MANURE - 3, ServerData.instance.userData.manure);
            Assert.Contains("Footer farm recovery.", Screen());

            Run("tap FarmRecoveryTop/Back");
            Assert.Contains("Footer farm top.", Screen());
            // Back returns to the farm top, where the house shows its effect while a card rests.
            Assert.Contains("RecoveryHouseEffect", Screen());
        }

        [Fact]
        public void J33_NoChangesNothing_TooLittleWaterShowsTheWarningAndFillsNoSlot_TheFooterLeaves()
        {
            // 4 water is one less than the 5 a Lv 1 card needs.
            StartFarm(a => { a.AddCard(1, 0, DateTime.Now); a.user.water = 4; });
            ChooseRecoveryCard();
            Run("tap " + NO);
            // No fills no slot, so the health data has nothing for slot 0.
            Assert.Null(ServerData.instance.userHealthData.find(0));

            // The card is chosen again from the list still shown, and this time Yes meets the
            // water check.
            Run("tap Block_02/00/CharaThumbImage/Thumb/CharaThumbImage/CharaThumb");
            Run("tap SelectChara");
            Run("tap " + YES);
            Assert.Contains("Health worning water.", Screen());
            Assert.Null(ServerData.instance.userHealthData.find(0));
            // The failed attempt spends nothing, so the water stays at 4.
            Assert.Equal(4, ServerData.instance.userData.water);

            // the footer's Farm leaves the card list and the house for the farm top
            Run("tap OkSmall");
            Run("tap FooterMenu/Farm");
            Assert.DoesNotContain("FarmRecoveryTopSD.psd", Screen());
            Assert.DoesNotContain("CommonSelectCharaList", Screen());
        }

        [Fact]
        public void J30_AGrownFieldIsHarvested_TheCardIsRevealedAndJoinsTheAccount()
        {
            StartFarm(a => a.Give((int)GlobalDefine.CategoryType.SEED, VEGE_SEED, 1, DateTime.Now));
            Plant(0, VEGE_SEED);
            int cardId = Account.farms.First(f => f.farm_id == 0).card_entity_id;
            int cards = Account.cards.Count;
            // Waits one second past the growth time so field 0 has grown.
            Run("wait " + (GrowSeconds(cardId) + 1));

            Run("tap " + Block(0));

            // The reveal stays until the player taps it.
            var param = FixedData.instance.cardData.findFromCardId(cardId);
            Assert.Contains("CharaName : " + param.cardName, Screen());
            Assert.Contains(param.harvestSpeech, Screen());
            Run("tap FarmPlayHarvestSD.psd");
            Assert.Equal(cards + 1, Account.cards.Count);
            // The harvested card is the account's last card and has the planted id. The field is
            // empty again and the count shows one more card.
            Assert.Equal(cardId, Account.cards.Last().card_entity_id);
            Assert.True(Account.farms.First(f => f.farm_id == 0).is_empty);
            Assert.Contains("CardNum : " + (cards + 1) + "/", Screen());
        }

        [Fact]
        public void J30_AtTheCardCapTheDialogLeadsToTheItemShop()
        {
            StartFarm(a => a.Give((int)GlobalDefine.CategoryType.SEED, VEGE_SEED, 1, DateTime.Now));
            Plant(0, VEGE_SEED);
            int cardId = Account.farms.First(f => f.farm_id == 0).card_entity_id;
            // Setting the cap to the current card count makes the harvest hit the cap.
            ServerData.instance.userData.cardCap = ServerData.instance.userCardData.cardNum;
            Run("wait " + (GrowSeconds(cardId) + 1));
            Run("tap " + Block(0));
            Assert.Contains("Farm card cap warning.", Screen());
            Run("tap " + SMALL_YES_RED);
            Assert.Equal("SHOP", Run("scene"));
            // Going to the shop leaves the crop in the field.
            Assert.False(Account.farms.First(f => f.farm_id == 0).is_empty);
        }

        [Fact]
        public void J32_AFarmDeedOpensALockedField_WithoutOneTheDialogLeadsToTheShop()
        {
            // The first field that starts locked, taken from INITIAL_FARM_BLOCK.
            int locked = Array.IndexOf(GlobalDefine.INITIAL_FARM_BLOCK, false);
            StartFarm(a => a.Give((int)GlobalDefine.CategoryType.ITEM, (int)GlobalDefine.ItemType.FARM_DEED, 1, DateTime.Now));
            Run("tap " + Block(locked));
            Assert.Contains("Farm buy land", Screen());
            Run("tap " + COMMON_YES);
            Assert.True(Account.farms.First(f => f.farm_id == locked).is_purchased);
            // The one deed is spent on buying the field.
            Assert.Equal(0, Account.items[(int)GlobalDefine.ItemType.FARM_DEED]);

            // The next locked field, with no deed left.
            int next = Array.IndexOf(GlobalDefine.INITIAL_FARM_BLOCK, false, locked + 1);
            Run("tap " + Block(next));
            Assert.Contains("Farm no land patent", Screen());
            Run("tap " + SMALL_YES_RED);
            Assert.Equal("SHOP", Run("scene"));
            Assert.False(Account.farms.First(f => f.farm_id == next).is_purchased);
        }

        [Fact]
        public void J34_TheFarmBadgeShowsOnceAFieldIsReady()
        {
            StartFarm(a => a.Give((int)GlobalDefine.CategoryType.SEED, VEGE_SEED, 1, DateTime.Now));
            Plant(0, VEGE_SEED);
            int cardId = Account.farms.First(f => f.farm_id == 0).card_entity_id;
            Run("tap Home");
            Assert.Equal("HOME", Run("scene"));
            // The badge is the AlertIcon sprite under the footer's FarmAlert, and its enabled flag
            // is what shows it.
            var badge = GameObject.Find("CommonFooterMenuSD.psd").transform.Find("FooterMenu/FarmAlert/AlertIcon").GetComponent<UISprite>();
            Assert.False(badge.enabled);

            // Time passes for the game and its server alike.
            Run("wait " + (GrowSeconds(cardId) + 1));
            GameServer.Server.ClockOffset = TimeSpan.FromSeconds(GrowSeconds(cardId) + 1);
            Run("tap Farm");
            Run("tap Home");
            // The sprite is looked up again after going to FARM and back, instead of reusing the
            // earlier reference.
            badge = GameObject.Find("CommonFooterMenuSD.psd").transform.Find("FooterMenu/FarmAlert/AlertIcon").GetComponent<UISprite>();
            Assert.True(badge.enabled);
        }

        [Fact]
        public void J11_TheFarmTutorialPlantsHarvestsAndGoesOnToChara()
        {
            // A new account: the taps and one-second waits take it past the first prompts and the
            // start gacha into the farm tutorial.
            StartNewAccount();
            Run("tap ConfirmOk");
            Run("tap Yes");
            Run("wait 1");
            Run("tap StartGacha");
            Run("wait 1");
            Run("tap OutOfArea");
            Run("wait 1");
            Assert.Equal("FARM", Run("scene"));

            Plant(0, Tutorial.SEED_ID);
            // Tutorial progress is a set of bit flags, so each step is checked by masking in its
            // own flag.
            Assert.NotEqual(0, Account.user.tutorial_progress & (int)Tutorial.State.FARM_A);
            int cardId = Account.farms.First(f => f.farm_id == 0).card_entity_id;
            Run("wait " + (GrowSeconds(cardId) + 1));
            Run("tap " + Block(0));
            Run("tap FarmPlayHarvestSD.psd");
            Run("wait 1");
            Assert.NotEqual(0, Account.user.tutorial_progress & (int)Tutorial.State.FARM_B);
            Assert.Contains(Account.cards, c => c.card_entity_id == cardId);

            // At the end, only Chara leads on: Home is shown but disabled.
            Assert.Contains("Chara : [button]", Screen());
            Assert.Contains("Home : [button disabled]", Screen());
            // Tapping Chara sets the third farm flag and moves to CHARA.
            Run("tap Chara");
            Assert.NotEqual(0, Account.user.tutorial_progress & (int)Tutorial.State.FARM_C);
            Assert.Equal("CHARA", Run("scene"));
        }
    }
}
