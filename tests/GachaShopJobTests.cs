/*
 * Drives the gacha and shop screens end to end through the Play harness and checks both what is on
 * screen and what the server's account holds afterwards. Each test edits the server account
 * directly, then restarts and taps the title so the client reads the edited account before
 * reaching HOME. From HOME it moves by the footer to GACHA or SHOP, and the helpers chain in that
 * order: StartAtHome, then Go, then Draw or a shop-top tap. Purchases go through the in-app
 * billing class's test switch, which makes only the next purchase succeed.
 */
using System;
using System.Linq;
using GameServer;
using Xunit;

namespace Tests
{
    /// <summary>The gacha and shop jobs (J42-J53, J80), each from the start: HOME, then GACHA or SHOP by the footer.</summary>
    public class GachaShopJobTests : Play
    {
        /// <summary>
        /// Item key under which the account's items dictionary counts rare gacha tickets; the setup
        /// writes it and the ticket tests read it.
        /// </summary>
        const int TICKET = (int)GlobalDefine.ItemType.R_GACHA_TICKET;

        /// <summary>An account whose tutorial is finished, holding these gems (and rare tickets), at HOME.</summary>
        void StartAtHome(int gems, int tickets = 0)
        {
            StartNewAccount();
            var a = Server.account;
            // Sets every tutorial state bit, so the account counts as past the tutorial and the
            // title leads straight to HOME.
            foreach (Tutorial.State bit in Enum.GetValues(typeof(Tutorial.State))) a.user.tutorial_progress |= (int)bit;
            a.user.free_coin = gems;
            // The ticket entry is written only for a positive count, so accounts started without
            // tickets hold no ticket key at all.
            if (tickets > 0) a.items[TICKET] = tickets;
            // The account was changed on the server after it was created, so the game restarts and
            // the title tap makes the client load the changed account.
            Restart();
            Run("tap TitleTopSD.psd");
            Assert.Equal("HOME", Run("scene"));
        }

        /// <summary>
        /// Taps a footer button, waits three seconds for the change of screen, and fails unless the
        /// named scene is now current.
        /// </summary>
        void Go(string footerButton, string scene)
        {
            Run("tap FooterMenu/" + footerButton);
            Run("wait 3");
            Assert.Equal(scene, Run("scene"));
        }

        /// <summary>Taps a draw button, confirms it, and lets the reveal play.</summary>
        void Draw(string button)
        {
            Run("tap " + button);
            Run("tap GachaOk");
            Run("wait 3");
        }

        /// <summary>
        /// Runs StartAtHome, then Go to SHOP, then the shop-top button, so this sets up the gem
        /// balance only and never tickets.
        /// </summary>
        void StartAtShopScreen(int gems, string shopTopButton)
        {
            StartAtHome(gems);
            Go("Shop", "SHOP");
            Run("tap ShopTop/" + shopTopButton);
            Run("wait 1");
        }

        /// <summary>
        /// Looks up the card's display name in the master data, so the reveal can be matched to
        /// whichever card the draw gave.
        /// </summary>
        static string CardName(int cardId)
        {
            return FixedData.instance.cardData.findFromCardId(cardId).cardName;
        }

        [Fact]
        public void J42_GachaListShowsPricesAndHeldTickets()
        {
            StartAtHome(0, tickets: 2);
            Go("Gacha", "GACHA");

            string screen = Screen();
            // A single draw costs 50 and an eleven draw costs 500, which is ten times the single
            // price. The draw tests below rely on these amounts.
            Assert.Contains("1CharaPriceNum : 50", screen);
            Assert.Contains("11CharaPriceNum : 500", screen);
            Assert.Contains("HavingTicketNum : 2tickets", screen);
        }

        [Fact]
        public void J43_OneCardDrawSpendsGemsRevealsTheCardAndTheAccountHoldsIt()
        {
            StartAtHome(100);
            Go("Gacha", "GACHA");
            int gems = Server.account.Gems;

            Draw("StartGacha1Chara");

            // With 100 gems set, one draw leaves the balance read at GACHA minus 50.
            Assert.Equal(gems - 50, Server.account.Gems);
            var card = Assert.Single(Server.account.cards);
            Assert.Contains("CharaName : " + CardName(card.card_entity_id), Screen());
            Run("tap OutOfArea");
            Run("wait 3");
            // Tapping outside the reveal and waiting brings back the list with its single-draw
            // button.
            Assert.Contains("StartGacha1Chara : [button]", Screen());
        }

        [Fact]
        public void J44_OneSeedDrawShowsTheSeedMessageAndTheAccountHoldsTheSeed()
        {
            StartAtHome(100);
            Go("Gacha", "GACHA");

            Draw("StartGacha1Seed");
            Run("tap OutOfArea");

            // Seeds are counted over every seed id, so the test does not depend on which seed the
            // draw gave.
            Assert.Equal(1, Server.account.seeds.Values.Sum());
            Assert.Contains("Gacha get seed single.", Screen());
        }

        [Fact]
        public void J45_ElevenCardDrawSkipsToTheListOfElevenAndTheAccountHoldsThem()
        {
            StartAtHome(600);
            Go("Gacha", "GACHA");
            int gems = Server.account.Gems;

            // 600 gems covers the 500 price. Skip jumps past the eleven reveals to the summary
            // list.
            Draw("StartGacha11Chara");
            Run("tap Skip");
            Run("wait 3");

            Assert.Equal(gems - 500, Server.account.Gems);
            Assert.Equal(11, Server.account.cards.Count);
            Assert.Contains("Chara11", Screen());
        }

        [Fact]
        public void J46_ElevenSeedDrawGivesElevenSeeds()
        {
            StartAtHome(600);
            Go("Gacha", "GACHA");

            Draw("StartGacha11Seed");
            Run("tap Skip");
            Run("wait 3");

            Assert.Equal(11, Server.account.seeds.Values.Sum());
            Assert.Contains("Chara11", Screen());
        }

        [Fact]
        public void J47_TicketDrawUsesTheTicketNotGemsAndTheTicketButtonsGo()
        {
            StartAtHome(0, tickets: 1);
            Go("Gacha", "GACHA");

            // Drawn with zero gems, so success shows that the ticket paid. The count goes from 1
            // to 0 and the ticket button leaves the screen.
            Draw("StartTicketGachaChara");
            Run("tap OutOfArea");
            Run("wait 3");

            Assert.Equal(0, Server.account.items[TICKET]);
            Assert.Single(Server.account.cards);
            Assert.DoesNotContain("StartTicketGachaChara", Screen());
        }

        [Fact]
        public void J48_TooFewGemsShowTheShortfallAndLeadToTheGemShop()
        {
            StartAtHome(20);
            Go("Gacha", "GACHA");
            // The shortfall is taken from the balance the server holds at GACHA, not from the 20
            // that was set; for example 20 gems gives 50 - 20 = 30.
            int shortfall = 50 - Server.account.Gems;

            Draw("StartGacha1Chara");
            Assert.Contains("CoinNum : " + shortfall, Screen());
            Assert.Empty(Server.account.cards);

            Run("tap GachaCoinErrorDialog/BuyCoins");
            Run("wait 3");
            Assert.Equal("SHOP", Run("scene"));
            Assert.Contains("More20 : [button]", Screen());
        }

        [Fact]
        public void J48_AFullCardListLeadsToTheItemShop()
        {
            StartAtHome(100);
            // Fills every card slot up to the account's cap with card id 1, then restarts so the
            // client sees the full list before drawing.
            for (int i = 0; i < Server.account.user.card_slot_cap; i++) Server.account.AddCard(1, 0, DateTime.Now);
            Restart();
            Run("tap TitleTopSD.psd");
            Go("Gacha", "GACHA");

            Draw("StartGacha1Chara");
            Assert.Contains("Gacha card cap max.", Screen());
            // Accepting the cap dialog leads to the item shop, where the card box for more slots
            // is offered.
            Run("tap YesNo2/YesSmallRed");
            Run("wait 3");

            Assert.Equal("SHOP", Run("scene"));
            Assert.Contains("ItemName : Card Box", Screen());
        }

        [Fact]
        public void J49_BuyingASeedSpendsGemsShowsTheCompletionAndTheAccountHoldsIt()
        {
            StartAtShopScreen(10, "ItemShop");
            int gems = Server.account.Gems;

            Run("tap 005_000006/Buy");
            Run("tap ShopConfirmDialog/Confirm/YesNo/Yes");

            // This seed costs 2 gems and adds one seed of id 1, and the completion dialog shows
            // the new count of 1.
            Assert.Equal(gems - 2, Server.account.Gems);
            Assert.Equal(1, Server.account.seeds[1]);
            Assert.Contains("HavingItemNumAfter : 1", Screen());
        }

        [Fact]
        public void J49_TooFewGemsForAnItemLeadToTheGemShop()
        {
            StartAtShopScreen(0, "ItemShop");

            // With zero gems the deed cannot be bought. The error's buy button opens the gem list,
            // and the deed count stays 0.
            Run("tap 010_000011/Buy");
            Run("tap CoinError/BuyCoins");

            Assert.Contains("More20 : [button]", Screen());
            Assert.Equal(0, Server.account.ItemRow((int)GlobalDefine.ItemType.FARM_DEED).count);
        }

        [Fact]
        public void J50_UnpaidPurchaseCreditsNothingAPaidOneCreditsOnce()
        {
            StartAtShopScreen(0, "CoinShop");
            // The coin shop asks for an age bracket first; choosing the over-20 bracket shows the
            // gem products.
            Run("tap AgeVerificationDialog/AgeVerification/More20");

            Run("tap 0001/Buy");
            // Without the test switch set, the store purchase fails with error 6 and no paid gems
            // are credited.
            Assert.Contains("Store purchase error: 6", Screen());
            Assert.Equal(0, Server.account.user.pay_coin);
            Run("tap OkSmall");

            GoogleIAB.TestSetNextPurchaseSucceeds();
            Run("tap 0001/Buy");
            // Product 0001 credits 5 paid gems and stores its transaction once in
            // usedTransactions.
            Assert.Equal(5, Server.account.user.pay_coin);
            Assert.Single(Server.account.usedTransactions);

            // the kept receipt is not replayed at the next start
            Restart();
            // The stored transaction is what keeps a restart from crediting the same 5 gems a
            // second time.
            Run("tap TitleTopSD.psd");
            Assert.Equal(5, Server.account.user.pay_coin);
        }

        [Fact]
        public void J80_APurchaseLeftUnconsumedIsCreditedAtTheNextStart()
        {
            StartAtHome(0);
            int free = Server.account.user.free_coin;
            // The player paid at the store, and the game was closed before it heard back.
            GoogleIAB.TestSetNextPurchaseSucceeds();
            // Buys at the store layer directly, so the game never handles the result before the
            // restart.
            GoogleIAB.purchaseProduct("gem_030", SaveManager.instance.localUserData.userId);
            Restart();
            Run("tap TitleTopSD.psd");

            // At the next start the pending purchase is credited: gem_030 gives 30 paid gems plus
            // 3 free gems on top of the balance read before.
            Assert.Equal(30, Server.account.user.pay_coin);
            Assert.Equal(free + 3, Server.account.user.free_coin);
        }

        [Fact]
        public void J51_TheLegalPagesOpenInTheWebView()
        {
            StartAtShopScreen(0, "CoinShop");
            Run("tap AgeVerificationDialog/AgeVerification/More20");

            // The legal-notice button opens its page in the in-game web view rather than outside
            // the app.
            Run("tap SCTA");

            var page = UnityEngine.Object.FindObjectOfType<WebViewObject>();
            Assert.Equal("https://example.com/law1.html", page.url);
        }

        [Fact]
        public void J52_FreeGemsSaysThereIsNoOffer()
        {
            StartAtShopScreen(0, "CoinShop");
            Run("tap AgeVerificationDialog/AgeVerification/More20");

            // With no offer available, the free-gems button ends in the offer service's
            // connect-error message.
            Run("tap 000_FreeCoinGet/Get");

            Assert.Contains("Tapjoy connect error.", Screen());
        }

        [Fact]
        public void J53_OwnedItemsListWhatTheAccountHolds()
        {
            StartAtHome(0, tickets: 1);
            Go("Shop", "SHOP");

            // The owned-items list reads the account, so the one ticket set at start shows as an R
            // Gacha Ticket row.
            Run("tap ShopTop/ItemList");

            Assert.Contains("ItemName : R Gacha Ticket", Screen());
        }

        [Fact]
        public void J53_OwnedItemsWithNoneShowTheNoItemsDialog()
        {
            // An account holding no items gets the empty-list dialog instead of rows.
            StartAtShopScreen(0, "ItemList");

            Assert.Contains("Shop not having item.", Screen());
        }
    }
}
