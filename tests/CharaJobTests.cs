/*
 * Drives the CHARA screens as a player would, and checks what is shown and what the server account
 * holds. Each test first edits the account on GameServer.Server, then restarts the game so the
 * title loads that state. It then taps from the title through the footer's Chara button into one
 * job. Shown reads what one object displays, or null when its path resolves to nothing. The
 * asserts then compare the account's cards, decks, resources and tutorial flags.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The CHARA jobs, each from the title: HOME, the footer's Chara button, then the job.</summary>
    public class CharaJobTests : Play
    {
        /// <summary>
        /// Path to one deck slot, formatted with a two-digit slot index ("00" to "05"). Append
        /// "Empty" to tap an empty slot, or "CharaThumb" to grab the card in it as a drag end.
        /// </summary>
        const string Slot = "PlayerDeckList/Root/00/{0}/CharaIcon/Thumb/CharaThumbImage/";
        /// <summary>
        /// Path to one row of a card selection list, formatted with a two-digit row index. The
        /// tests rely on these lists putting the strongest card first.
        /// </summary>
        const string ListCard = "Block_02/{0}/CharaThumbImage/Thumb/CharaThumbImage/CharaThumb";

        /// <summary>
        /// The server's live account: tests change it and then call Restart so the game starts from
        /// those changes.
        /// </summary>
        static GameServer.Account Account { get { return GameServer.Server.account; } }

        /// <summary>A finished account holding these cards (given on the server), at CHARA's top.</summary>
        void OpenChara(params int[] cardIds)
        {
            // The account must be prepared and its cards added before Restart, or the restarted
            // game would not see them.
            StartFinishedAccount();
            foreach (int id in cardIds) Account.AddCard(id, 0, DateTime.Now);
            Restart();
            Run("tap TitleTopSD.psd");
            Run("tap FooterMenu/Chara");
            Assert.Equal("CHARA", Run("scene"));
        }

        /// <summary>What the player sees on one object (label text, sprite, "[button]"...).</summary>
        static string Shown(string path)
        {
            // Resolve gives null for a path that matches nothing, so Shown returns null rather
            // than throwing.
            var go = Player.Game.Resolve(path);
            return go == null ? null : UICamera.Describe(go);
        }

        string Tap(string path) { return Run("tap " + path); }

        [Fact]
        public void J35_EditADeck_CardsPlacedAndSwappedAreKeptOnLeaving()
        {
            OpenChara(1, 2, 3, 4, 5, 6);
            Tap("EditDeck");
            // the list is sorted strongest first: cost 8, 6, 5, 4...
            for (int i = 0; i < 3; i++)
            {
                // Each pass opens empty slot i, picks list row i and confirms, so slots 0 to 2
                // take the three strongest cards.
                Tap(string.Format(Slot, i.ToString("00")) + "Empty");
                Tap(string.Format(ListCard, i.ToString("00")));
                Tap("SelectChara");
            }
            // Costs 8 + 6 + 5 = 19 against the deck cap of 22.
            Assert.Equal("19/22", Shown("DeckCostNum"));
            // a fourth card of cost 4 would pass the cap of 22: the list offers it greyed out
            Tap(string.Format(Slot, "03") + "Empty");
            // A fourth card of cost 4 would make 19 + 4 = 23, which passes 22, so its row is
            // disabled.
            Assert.Equal("[button disabled]", Shown(string.Format(ListCard, "03")));
            Tap("CommonSelectCharaList/Back");
            // the leader (slot 0) is swapped with slot 1 by dragging
            Run("drag " + string.Format(Slot, "00") + "CharaThumb " + string.Format(Slot, "01") + "CharaThumb");
            Tap("DeckEditDeck/Back");

            var deck = Account.decks[0];
            // Empty slots are null and map to 0; filled ones map through FindCard to their entity
            // id.
            var ids = deck.cards.Select(c => c == null ? 0 : Account.FindCard(c).card_entity_id).ToArray();
            // After the swap the deck reads 5, 6, 4. Card 6 now sits in slot 1, and leader_index
            // follows it to 1.
            Assert.Equal(new[] { 5, 6, 4, 0, 0, 0 }, ids);
            Assert.Equal(1, deck.leader_index);
        }

        [Fact]
        public void J35_DeckPaging_TheRightArrowGoesOneDeckOn()
        {
            OpenChara(1);
            Tap("EditDeck");
            Assert.Equal("No.1", Shown("DeckEditDeck/DeckNo"));
            // Two steps right from No.1 reach No.3; one step left then gives No.2.
            Tap("SelectPlayerDeckRight");
            Tap("SelectPlayerDeckRight");
            Assert.Equal("No.3", Shown("DeckEditDeck/DeckNo"));
            Tap("SelectPlayerDeckLeft");
            Assert.Equal("No.2", Shown("DeckEditDeck/DeckNo"));
        }

        [Fact]
        public void J36_RenameADeck_TheNameIsCutToTwelveCharactersAndSaved()
        {
            OpenChara(1);
            Tap("EditDeck");
            Tap("EditDeckName");
            Run("type keyboard Vegetable Squad Deluxe");
            // "Vegetable Squad Deluxe" is cut after its twelfth character, inside "Squad".
            Assert.Equal("Vegetable Sq", Shown("DeckEditDeck/DeckName"));
            Tap("DeckEditDeck/Back");
            Assert.Equal("Vegetable Sq", Account.decks[0].name);
        }

        [Fact]
        public void J37_Hybrid_MaterialsLeaveAndTheBaseGainsExp()
        {
            OpenChara(2, 3, 4, 5);
            // Taken before the hybrid so the spent amounts can be checked afterwards.
            int water = Account.user.water, manure = Account.user.manure;
            Tap("CharaHybrid");
            Tap("BaseChara/CharaIcon/Thumb/CharaThumbImage/Empty");
            // The base is row 00; after it, rows 01 and 02 of the material list are cards 4 and 3.
            Tap(string.Format(ListCard, "00"));          // the strongest (card 5) as base
            Tap("SelectChara");
            Tap("MaterialCharaItem01/CharaIcon/Thumb/CharaThumbImage/Empty");
            Tap(string.Format(ListCard, "01"));          // cards 4 and 3 as materials
            Tap(string.Format(ListCard, "02"));
            Tap("SelectTogetherMenu/Ok");
            Assert.Equal("21", Shown("RequiredMaterials/WaterNum"));
            Assert.Equal("15", Shown("RequiredMaterials/ManureNum"));
            Tap("HybridStart");
            Assert.Contains("water 21 manure 15", Shown("confirmDialog/Body"));
            // the code rolls the hybrid's rate (HybridData.acceptRate: x1 at 80%, x1.5 at 15%, x2 at 5%):
            // a fixed seed gives the plain x1
            UnityEngine.Random.seed = 1;
            Tap("YesSmall");
            // the finish screen's bubble told the old and new level, exp, hp and attack (the stand-in
            // LWF ends its effects at once, so it is closed again by now)
            var bubble = GameObject.Find("CommonFooterMenuSD.psd").transform.Find("WordsWindow/WordsText");
            // In order: level 1 to 5, exp 0 to 350, hp 300 to 336, attack 90 to 104. The
            // [00FF00]...[-] tags are NGUI colour markup marking the new values.
            Assert.Equal("Chara hybrid message: 1 [00FF00]5[-] 0 [00FF00]350[-] 300 [00FF00]336[-] 90 [00FF00]104[-]", bubble.GetComponent<UILabel>().text);

            // The materials 3 and 4 are gone, and base card 5 now has 350 exp.
            Assert.Equal(new[] { 2, 5 }, Account.cards.Select(c => c.card_entity_id).ToArray());
            Assert.Equal(350, Account.cards.Single(c => c.card_entity_id == 5).exp);
            Assert.Equal(water - 21, Account.user.water);
            Assert.Equal(manure - 15, Account.user.manure);
        }

        [Fact]
        public void J38_SellCards_TheyLeaveAndWaterAndManureAreGained_ALockedCardIsOfferedGreyedOut()
        {
            OpenChara(1, 2, 4, 5);
            // The lock is set on the server after OpenChara, so a second Restart and the taps back
            // into CHARA are needed for the game to see it.
            Account.cards.Single(c => c.card_entity_id == 1).is_locked = true;
            Restart();
            Run("tap TitleTopSD.psd");
            Tap("FooterMenu/Chara");
            int water = Account.user.water, manure = Account.user.manure;
            Tap("CharaSell");
            // strongest first: 5, 4, 2, then the locked 1, which cannot be chosen
            Assert.Equal("[button disabled]", Shown(string.Format(ListCard, "03")));
            // Rows 00 and 01 are cards 5 and 4.
            Tap(string.Format(ListCard, "00"));
            Tap(string.Format(ListCard, "01"));
            Tap("SelectTogetherMenu/Ok");
            // level 1 sells for 1.1 times the table's price: 55 + 44 water, 27 + 22 manure
            Assert.Contains("99 49", Shown("confirmDialog/Body"));
            Tap("YesSmall");

            // Only the locked card 1 and the unpicked card 2 are left.
            Assert.Equal(new[] { 1, 2 }, Account.cards.Select(c => c.card_entity_id).ToArray());
            Assert.Equal(water + 99, Account.user.water);
            Assert.Equal(manure + 49, Account.user.manure);
        }

        [Fact]
        public void J39_CardList_OpensACardsDetailAndItsLargeView()
        {
            OpenChara(1, 5);
            Tap("CharaList");
            Tap(string.Format(ListCard, "00"));
            Assert.Equal("White Radish", Shown("CharaConfirmDialog/CharaInfo/CharaName"));
            Tap("ViewCharaDetail");
            Assert.Equal("White Radish", Shown("DivCharaName/CharaName"));
            // Level 1 of a cap of 40.
            Assert.Equal("1/40", Shown("DivCharaName/CharaLvNum"));
            Tap("DivCharaCard/CharaCard");
            Assert.Equal("[button]", Shown("LargeViewDialog/Close"));
        }

        [Fact]
        public void J39_CardList_SortedByAcquisitionDateFromTheSortDialog()
        {
            StartFinishedAccount();
            // Card 5 is acquired first, three days ago, then card 1, then card 3.
            Account.AddCard(5, 0, DateTime.Now.AddDays(-3));
            Account.AddCard(1, 0, DateTime.Now.AddDays(-2));
            Account.AddCard(3, 0, DateTime.Now.AddDays(-1));
            Restart();
            Run("tap TitleTopSD.psd");
            Tap("FooterMenu/Chara");
            Tap("CharaList");
            // a choice closed without deciding changes nothing
            Tap("Caption/Sort/SortBg");
            Tap("SelectTypeHp");
            Tap("SelectSortDialog/Close");
            // Closing without DecideSort keeps the rarity sort label.
            Assert.NotNull(Player.Game.Resolve("Caption/Sort/SortLabel/SortLabelRarity"));
            Tap("Caption/Sort/SortBg");
            Tap("SelectTypeAcquisition");
            Tap("DecideSort");

            // oldest first: card 5 (attack 90), card 1 (40), card 3 (60); rarity would give 90, 60, 40
            var attacks = new[] { "00", "01", "02" }.Select(i => Shown("Block_02/" + i + "/CharaThumbImage/Thumb/CharaThumbImage/hpAtkInfo/CharaATNum"));
            Assert.Equal(new[] { "90", "40", "60" }, attacks.ToArray());
            Assert.NotNull(Player.Game.Resolve("Caption/Sort/SortLabel/SortLabelAcquisition"));
            Assert.Null(Player.Game.Resolve("SelectSortDialog"));
        }

        [Fact]
        public void J40_LockAndUnlockACard_FromTheListsDialog()
        {
            OpenChara(1, 5);
            Tap("CharaList");
            Tap(string.Format(ListCard, "00"));
            string lockIcon = "Block_02/00/CharaThumbImage/Thumb/CharaThumbImage/lockIcon";
            // The icon on the list row appears and disappears together with the account's
            // is_locked flag.
            Assert.Null(Player.Game.Resolve(lockIcon));
            Tap("CharaConfirmDialog/CharaInfo/LockIcon");
            Assert.True(Account.cards.Single(c => c.card_entity_id == 5).is_locked);
            Assert.NotNull(Player.Game.Resolve(lockIcon));
            Tap("CharaConfirmDialog/CharaInfo/LockIcon");
            Assert.False(Account.cards.Single(c => c.card_entity_id == 5).is_locked);
            Assert.Null(Player.Game.Resolve(lockIcon));
        }

        [Fact]
        public void J41_CardBook_AClaimableRewardIsReceivedOnceAndTheBadgeClears()
        {
            StartFinishedAccount();
            // card 1 once reached a level past its first limit: its book reward waits
            Account.cards.ForEach(c => Account.TouchBook(c));
            Account.AddCard(1, 0, DateTime.Now);
            // Setting max_exp on card 1's book entry makes its reward claimable when the game next
            // loads.
            Account.cardBooks.Single(b => b.card_entity_id == 1).max_exp = 100000;
            Restart();
            Run("tap TitleTopSD.psd");
            Tap("FooterMenu/Chara");
            // The same sprite is read before and after claiming, to see the badge switch off.
            var badge = Player.Game.Resolve("CharaMenuList/ScrollView/Items/Item/AlertIcon").GetComponent<UISprite>();
            Assert.True(badge.enabled);
            int gems = Account.user.free_coin;

            Tap("CharaCollection");
            Tap(string.Format(ListCard, "00"));             // card 1, the first of the book
            Assert.Equal("Red Tomato", Shown("CharaConfirmDialog/CharaInfo/CharaName"));
            Tap("CharaConfirmDialog/Close");
            Tap(string.Format(ListCard, "00"));             // a second look claims nothing more
            // Two looks at the card add only 5 gems in total, and the book entry's reward_state
            // becomes 2.
            Assert.Equal(gems + 5, Account.user.free_coin);
            Assert.Equal(2, Account.cardBooks.Single(b => b.card_entity_id == 1).reward_state);

            Tap("CharaConfirmDialog/Close");
            // Returning to CHARA's top refreshes the badge.
            Tap("FooterMenu/Chara");                        // back to CHARA's top
            Assert.False(badge.enabled);
        }

        [Fact]
        public void J12_DeckTutorial_GuidesAFollowerIntoTheDeckAndLeavesForBattle()
        {
            StartNewAccount();
            // the account as the first tutorial steps leave it: its first card leads deck 0, the farm done
            var first = Account.AddCard(1, 0, DateTime.Now);
            Account.decks[0].cards[0] = first.card_id;
            Account.AddCard(2, 0, DateTime.Now);
            Account.user.tutorial_progress = 31;
            Restart();
            Run("tap TitleTopSD.psd");
            Assert.Equal("CHARA", Run("scene"));
            Assert.Equal("[button disabled]", Shown("FooterMenu/Battle"));
            // the tutorial's lock: the top's other entries do nothing
            string top = Screen();
            foreach (string entry in new[] { "CharaList", "CharaHybrid", "CharaSell", "CharaCollection" })
            {
                Tap(entry);
                Assert.Equal(top, Screen());
            }

            Tap("EditDeck");
            // The second card goes into slot 1 and is then dragged onto slot 0.
            Tap(string.Format(Slot, "01") + "Empty");
            Tap(string.Format(ListCard, "01"));
            Tap("SelectChara");
            Run("drag " + string.Format(Slot, "01") + "CharaThumb " + string.Format(Slot, "00") + "CharaThumb");
            // The Battle button enables only once the deck step is done.
            Assert.Equal("[button]", Shown("FooterMenu/Battle"));
            Tap("FooterMenu/Battle");

            Assert.Equal("BATTLE", Run("scene"));
            // The DECK bit is set in the account's tutorial flags.
            Assert.NotEqual(0, Account.user.tutorial_progress & (int)Tutorial.State.DECK);
            Assert.Equal(2, Account.decks[0].cards.Count(c => c != null));
        }

        [Fact]
        public void J16_HybridTutorial_PlaysOnTheFirstShowingOnly()
        {
            StartFinishedAccount();
            // Clears only the HYBRID bit, so the other finished tutorials stay finished.
            Account.user.tutorial_progress &= ~(int)Tutorial.State.HYBRID;
            Restart();
            Run("tap TitleTopSD.psd");
            Tap("FooterMenu/Chara");
            Tap("CharaHybrid");

            // Opening the hybrid screen sets the HYBRID bit, and by the time it returns the
            // footer's Home button is enabled again.
            Assert.NotEqual(0, Account.user.tutorial_progress & (int)Tutorial.State.HYBRID);
            Assert.Equal("[button]", Shown("FooterMenu/Home"));
            Assert.Null(Player.Game.Resolve("Tutorial_Hybrid"));
        }

        [Fact]
        public void J37_Hybrid_TooLittleWaterShowsTheCostInRedAndCoversTheStartButton()
        {
            OpenChara(3, 4, 5);
            // The water is lowered on the server, then the game restarts so it reads the new
            // value.
            Account.user.water = 10;
            Restart();
            Run("tap TitleTopSD.psd");
            Tap("FooterMenu/Chara");
            Tap("CharaHybrid");
            Tap("BaseChara/CharaIcon/Thumb/CharaThumbImage/Empty");
            Tap(string.Format(ListCard, "00"));
            Tap("SelectChara");
            Tap("MaterialCharaItem01/CharaIcon/Thumb/CharaThumbImage/Empty");
            Tap(string.Format(ListCard, "01"));
            Tap("SelectTogetherMenu/Ok");

            // A red cost ends with the closing [-] of its NGUI colour tag.
            Assert.EndsWith("[-]", Shown("RequiredMaterials/WaterNum"));   // the cost in red
            Assert.NotNull(Player.Game.Resolve("CharaHybrid/HybridStartUnselectable"));
            // The cover object catches the tap, so no confirm dialog opens and all 3 cards stay.
            Tap("HybridStart");   // the tap lands on the cover
            Assert.Null(Player.Game.Resolve("confirmDialog/Body"));
            Assert.Equal(3, Account.cards.Count);
        }
    }
}
