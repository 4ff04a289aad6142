/*
 * Runs the HOME screen and its sub-screens (missions, presents, notices, ranking, banners,
 * character) end to end and checks the header, the badges and the server account. Most tests start
 * from Home, which finishes an account, closes the first login-bonus dialog and installs a leader
 * card. They then change the server account directly and call ReloadHome so that the top data is
 * fetched again. The lookups go by object name or path: Shown returns what the player sees on an
 * object, and Visible reports whether the object resolves.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The Home jobs, each from the program's start: the title, HOME and its screens.</summary>
    public class HomeJobTests : Play
    {
        /// <summary>
        /// The server's live account. Edits to it reach the screen only after ReloadHome.
        /// </summary>
        static GameServer.Account Account { get { return GameServer.Server.account; } }

        /// <summary>What the player sees on an object (label text, sprite, button), by name or path.</summary>
        static string Shown(string nameOrPath) { var go = Player.Game.Resolve(nameOrPath); return go == null ? null : UICamera.Describe(go); }

        /// <summary>
        /// Only checks whether Resolve finds the object, so a test can tell an open dialog from a
        /// closed one.
        /// </summary>
        static bool Visible(string nameOrPath) { return Player.Game.Resolve(nameOrPath) != null; }

        /// <summary>A text of the master data by its define name.</summary>
        static string Text(string define) { return calvonor.SingletonMono<FixedData>.instance.textData.findFromDefineName(define).message; }

        /// <summary>
        /// HOME for a finished account, the first login bonus dialog closed; the account holds the card the
        /// tutorial gives as deck 1's leader (the character and greeting are that card's), as after the tutorial.
        /// </summary>
        void Home()
        {
            // A finished account arrives at HOME with the day's login-bonus dialog open, so that
            // dialog is closed first.
            StartFinishedAccount();
            Run("tap GiftDialog1/OkSmall");
            // Card id 1 is placed in deck 1's first slot, and it supplies the HOME character and
            // greeting once the page reloads.
            var card = Account.AddCard(1, 0, GameServer.Server.Now());
            Account.decks[0].cards[0] = card.card_id;
            ReloadHome();
        }

        /// <summary>The player quits and starts again: HOME, with /home/top read anew.</summary>
        void ReloadHome()
        {
            // Restart and the title tap make the client fetch the home top data again, which picks
            // up any server-side edits to the account.
            Restart();
            Run("tap TitleTopSD.psd");
            Assert.Equal("HOME", Run("scene"));
        }

        [Fact]
        public void J17_HomeShowsTheAccountInTheHeaderAndBadges()
        {
            Home();
            Account.user.water = 123;
            // Two presents make the gift badge read 2. The one notice the account already holds
            // makes the info badge read 1.
            Account.AddPresent("Gift", "", (int)GlobalDefine.CategoryType.GEM, (int)GlobalDefine.ItemType.GEM, 3, GameServer.Server.Now());
            Account.AddPresent("Gift", "", (int)GlobalDefine.CategoryType.GEM, (int)GlobalDefine.ItemType.GEM, 3, GameServer.Server.Now());
            ReloadHome();

            Assert.Equal(Account.user.name, Shown("PlayerProfile/PlayerName"));
            Assert.Equal("1", Shown("PlayerProfile/PlayerLvNum"));
            Assert.Equal("123", Shown("PlayerProfile/WaterNum"));
            Assert.Equal(Account.user.manure.ToString(), Shown("PlayerProfile/ManureNum"));
            Assert.Equal(Account.Gems.ToString(), Shown("PlayerProfile/HavingCoinNum"));
            Assert.Equal("2", Shown("GiftAlertIcon/AlertIconMark/GiftNum"));
            Assert.Equal("1", Shown("InfoAlertIcon/AlertIconMark/InfoNum"));
            Assert.False(string.IsNullOrEmpty(Shown("HomeWordsWindow/WordsText")));
        }

        [Fact]
        public void J18_TheFirstHomeOfADayGivesTheLoginBonusOnce()
        {
            StartFinishedAccount();
            // The balance is read after the bonus has already been given, so closing the dialog
            // must leave the header at this value.
            int gems = Account.Gems;

            Assert.Equal(Text("LOGIN_BONUS_TITLE"), Shown("GiftDialog1/Title"));
            Assert.True(Account.user.is_received_login_bonus);
            Run("tap GiftDialog1/OkSmall");
            Assert.Equal(gems.ToString(), Shown("PlayerProfile/HavingCoinNum"));

            // A second start on the same day must show no bonus dialog and add no gems.
            ReloadHome();
            Assert.False(Visible("GiftDialog1"));
            Assert.Equal(gems, Account.Gems);
        }

        [Fact]
        public void J20_AClearedMissionIsClaimedAndItsRewardLands()
        {
            Home();
            int gems = Account.Gems;
            Run("tap Mission");
            // Mission 1000001 shows as cleared, 1/1, for a finished account.
            Assert.Equal("1/1", Shown("1000001/AchievementNum"));

            // a mission not cleared yet: its detail keeps the receive button covered
            Run("tap 4000004/ViewDetail");
            Assert.True(Visible("MissionDetailWindow/ReceiveItemUnselectable"));
            Run("tap MissionDetailWindow/ReceiveItem");   // the tap lands on the cover
            // The tap on the covered button claims nothing, so no mission is recorded and the
            // balance is unchanged.
            Assert.Empty(Account.missionAchievedPer);
            Assert.Equal(gems, Account.Gems);
            Run("tap MissionDetailWindow/Close");

            Run("tap 1000001/ViewDetail");
            Assert.False(Visible("MissionDetailWindow/ReceiveItemUnselectable"));
            Run("tap MissionDetailWindow/ReceiveItem");

            // Claiming records the mission in missionAchievedPer, raises the balance, removes the
            // row and opens the reward dialog.
            Assert.Contains(1, Account.missionAchievedPer);
            Assert.True(Account.Gems > gems);
            Assert.False(Visible("1000001"));
            Assert.Equal(Text("MSG_HOME_MISSION_PRESENT_RECEIVE"), Shown("GiftDialog1/Title"));
            Run("tap GiftDialog1/OkSmall");
            Assert.Equal(Account.Gems.ToString(), Shown("PlayerProfile/HavingCoinNum"));
        }

        [Fact]
        public void J21_PresentsAreReceivedOneAndTenAtATime()
        {
            Home();
            // Twelve presents of 2 gems each, so the totals can be followed: one take leaves 11,
            // and each take-all removes up to ten.
            for (int i = 0; i < 12; i++)
                Account.AddPresent("Gift " + i, "", (int)GlobalDefine.CategoryType.GEM, (int)GlobalDefine.ItemType.GEM, 2, GameServer.Server.Now());
            int gems = Account.Gems;
            ReloadHome();
            Run("tap Gift");
            Assert.Equal("Gift 0", Shown("0001/GiftName"));

            Run("tap 0001/GetGift");
            Assert.Equal(11, Account.presents.Count);
            Run("tap GiftDialog1/OkSmall");
            Assert.Equal((gems + 2).ToString(), Shown("PlayerProfile/HavingCoinNum"));

            Run("tap GetGiftAll");
            // Take-all takes ten of the 11 presents and leaves 1; the second take-all empties the
            // box. The total is 12 × 2 = 24 gems.
            Assert.Equal(1, Account.presents.Count);
            Run("tap confirmDialog/Ok/OkSmall");
            Run("tap GetGiftAll");
            Run("tap confirmDialog/Ok/OkSmall");
            Assert.Empty(Account.presents);
            Assert.Equal((gems + 24).ToString(), Shown("PlayerProfile/HavingCoinNum"));
            // With the box empty, the empty message shows and the take-all button is hidden.
            Assert.True(Visible("HomeGiftListSD.psd/GiftMessage"));
            Assert.False(Visible("GetGiftAll"));
        }

        [Fact]
        public void CardsThatDoNotFitTheSlotsStayInThePresentBox()
        {
            Home();
            // The account already holds the leader card, so a present of card_slot_cap cards
            // cannot fit; the present stays whole and the card count stays at one.
            Account.AddPresent("Cards", "", (int)GlobalDefine.CategoryType.CARD, 1, Account.user.card_slot_cap, GameServer.Server.Now());
            ReloadHome();
            Run("tap Gift");
            Run("tap 0001/GetGift");
            Assert.Equal(Text("MSG_PRESENT_RECEIVE_CARD_SHORTAGE"), Shown("smallConfirmDialog/Body"));
            Assert.Single(Account.presents);
            Assert.Single(Account.cards);
        }

        [Fact]
        public void J22_OpeningAnUnreadNoticeMarksItReadAndClearsItsBadge()
        {
            Home();
            Run("tap Info");
            Assert.Equal("Welcome", Shown("n1/Text"));
            Run("tap n1/ViewDetail");
            Assert.Equal("Welcome to the farm.", Shown("InformationDetailWindow/InformationBody/ScrollView/Items/Item/Body"));
            // Opening the detail marks the account's only notice as read on the server.
            Assert.True(Account.notices.Single().is_opened);

            Run("tap InformationDetailWindow/Close");
            Run("tap TitleInformationList/Back");
            // Once the account has no unread notice, the info badge is gone after returning to
            // HOME.
            Assert.False(Visible("InfoAlertIcon"));
        }

        [Fact]
        public void J23_TheRankingScreenShowsThisPlayersRankAndScore()
        {
            Home();
            var lobi = calvonor.SingletonMono<Lobi>.instance;
            // Sends a score of 4321 through the ranking singleton's coroutine, and the ranking
            // screen must then show that score.
            lobi.StartCoroutine(lobi.sendScore("1000", 4321, null));
            Run("tap Ranking");
            Assert.Equal("4321", Shown("ThisWeekRanking/ThisWeekPointNum"));
            Assert.StartsWith("1", Shown("ThisWeekRanking/ThisWeekRankNum"));
        }

        [Fact]
        public void J24_CommunityOpensTheLobiPageOutsideTheApp()
        {
            Home();
            // The list of opened addresses is cleared first, so only the address opened by this
            // tap is checked.
            Application.OpenedURLs.Clear();
            Run("tap Chat");
            Assert.Contains(Application.OpenedURLs, u => u.StartsWith("https://web.lobi.co/game/"));
        }

        [Fact]
        public void J25_BannersFromHomeTopShowAndOpenTheirAddress()
        {
            Home();
            // Each banner's image comes from the server's banner list, in order.
            Assert.Equal(GameServer.Server.Banners[0].image_url, Shown("Banner00/Banner/Background"));
            Assert.Equal(GameServer.Server.Banners[1].image_url, Shown("Banner01/Banner/Background"));
            Run("tap Banner01/Banner");
            var web = UnityEngine.Object.FindObjectOfType<WebViewObject>();
            Assert.Equal(GameServer.Server.Banners[1].url, web.url);
            // The tap opens the banner's address in the in-game web view and makes the view
            // visible.
            Assert.True(web.visibility);

            // one banner does not scroll, and its tap still opens its address
            var banners = GameServer.Server.Banners;
            // The banner list is static server state, so the finally block restores it for the
            // tests that follow.
            GameServer.Server.Banners = new[] { banners[0] };
            try
            {
                ReloadHome();
                Run("tap Banner00/Banner");
                Assert.Equal(banners[0].url, UnityEngine.Object.FindObjectOfType<WebViewObject>().url);
            }
            finally { GameServer.Server.Banners = banners; }
        }

        [Fact]
        public void J26_TappingTheCharacterTogglesItsSpeechBubble()
        {
            Home();
            string greeting = Shown("HomeWordsWindow/WordsText");
            // The greeting must be one of the HOME_GREET lines in the character message data.
            Assert.Contains(greeting, calvonor.SingletonMono<FixedData>.instance.messageCharaData.param.SelectMany(p => p.HOME_GREET));
            // The first tap hides the bubble; the second brings it back with the same greeting.
            Run("tap HomeTop/CharaPose");
            Assert.False(Visible("HomeWordsWindow"));
            Run("tap HomeTop/CharaPose");
            Assert.Equal(greeting, Shown("HomeWordsWindow/WordsText"));
        }

        [Fact]
        public void J27_TheMenuButtonOpensEtc()
        {
            Home();
            Run("tap HomeTop/Menu");
            Assert.Equal("ETC", Run("scene"));
        }

        [Fact]
        public void J28_WithNoOfferHomeGoesOn()
        {
            Home();
            // The offer controller is not blocking input, so the Mission tap below reaches the
            // mission list.
            Assert.False(calvonor.SingletonMono<TapjoyController>.instance.isCollider);
            Run("tap Mission");
            Assert.True(Visible("1000001"));
        }

        [Fact]
        public void J79_TheFooterHomeBadgeFollowsNoticesPresentsAndMissions()
        {
            Home();
            var badge = Player.Game.Resolve("FooterMenu/HomeAlert/AlertIcon").GetComponent<UISprite>();
            Assert.True(badge.enabled);
            Run("tap Info");
            Run("tap n1/ViewDetail");
            Run("tap InformationDetailWindow/Close");
            // Reading the notice is not enough to clear the footer badge, because a mission is
            // still waiting to be claimed.
            Assert.True(badge.enabled);   // the cleared mission is still to claim
            Run("tap TitleInformationList/Back");
            Run("tap Mission");
            // Both claimable missions are claimed, and only then does the footer badge turn off.
            foreach (var mission in new[] { "1000001", "101000101" })   // "Finish the tutorial" and the day's login
            {
                Run("tap " + mission + "/ViewDetail");
                Run("tap MissionDetailWindow/ReceiveItem");
                Run("tap GiftDialog1/OkSmall");
            }
            Assert.False(badge.enabled);

            Account.AddPresent("Gift", "", (int)GlobalDefine.CategoryType.GEM, (int)GlobalDefine.ItemType.GEM, 1, GameServer.Server.Now());
            ReloadHome();
            // The badge is resolved again here, because the earlier reference belongs to the
            // screen from before the restart.
            Assert.True(Player.Game.Resolve("FooterMenu/HomeAlert/AlertIcon").GetComponent<UISprite>().enabled);
        }
    }
}
