using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The background jobs (sessions, resume, local push, tracking, downloads, stamina) and the footer's travel.</summary>
    public class BackgroundJobTests : Play
    {
        /// <summary>
        /// The server's account object; changing it reaches the client only when the client next
        /// loads the account.
        /// </summary>
        static GameServer.Account Account { get { return GameServer.Server.account; } }

        /// <summary>Like StartFinishedAccount, with the account changed on the server before the title is tapped.</summary>
        void StartFinishedAccount(Action<GameServer.Account> change)
        {
            StartNewAccount();
            // ORs every Tutorial.State value into tutorial_progress, so the tutorial counts as
            // done however many states the enum has.
            foreach (Tutorial.State bit in Enum.GetValues(typeof(Tutorial.State)))
                Account.user.tutorial_progress |= (int)bit;
            // The change runs after the tutorial bits so it can override them, and before Restart
            // so the restarted client reads it on the title tap.
            change(Account);
            Restart();
            Run("tap TitleTopSD.psd");
            Assert.Equal("HOME", Run("scene"));
        }

        void Pause(bool paused) { Run(paused ? "pause" : "resume"); }

        /// <summary>
        /// The badge is the UISprite on the button's AlertIcon child; enabled means it is shown.
        /// </summary>
        UISprite Badge(string name) { return Player.Game.Resolve("CommonFooterMenuSD.psd/FooterMenu/" + name + "/AlertIcon").GetComponent<UISprite>(); }

        /// <summary>
        /// Reads the log file from disk rather than Debug.Lines.
        /// </summary>
        string Log() { return File.ReadAllText(Path.Combine(DataDir, "player.log")); }

        [Fact]
        public void J73_ARegisteredPlayerStartsASessionAndPausingEndsIt()
        {
            StartFinishedAccount();
            // one at registration, one when the restarted program opens with a user id
            Assert.Equal(2, Account.sessions);

            Pause(true);

            // Pausing ends the session but starts no new one.
            Assert.Equal(2, Account.sessions);
            Assert.Equal(1, Account.sessionEnds);
        }

        [Fact]
        public void J74_ResumingAtHomeReloadsTheAccountAndTheFarmBadgeFollows()
        {
            StartFinishedAccount(a =>
            {
                var now = GameServer.Server.Now();
                var field = a.farms.First(f => f.is_purchased);
                field.seed_entity_id = GameServer.MasterData.SeedIds()[0];
                field.is_empty = false;
                field.start_at = GameServer.Account.Fmt(now);
                // The field finishes growing 60 seconds after the current server time.
                field.end_at = GameServer.Account.Fmt(now.AddSeconds(60));
            });
            Assert.False(Badge("FarmAlert").enabled);   // still growing

            Pause(true);
            // Moves the server clock two minutes ahead, past the field's 60-second end, while the
            // game is paused.
            GameServer.Server.ClockOffset = TimeSpan.FromMinutes(2);   // two minutes away
            Account.user.water = 777;                                    // changed elsewhere meanwhile
            Pause(false);

            // Resuming at HOME fetched the account again, so the server's change shows on the
            // client.
            Assert.Equal(777, ServerData.instance.userData.water);
            Assert.True(Badge("FarmAlert").enabled);     // grown by now
        }

        [Fact]
        public void J74_ResumingInTheFarmLeavesTheAccountAsItWas()
        {
            StartFinishedAccount();
            Run("tap CommonFooterMenuSD.psd/FooterMenu/Farm");
            Assert.Equal("FARM", Run("scene"));
            int water = ServerData.instance.userData.water;
            // The server now holds 100 more water than the client; the assert below checks that
            // resuming in FARM fetched nothing.
            Account.user.water = water + 100;

            Pause(true);
            Pause(false);

            Assert.Equal(water, ServerData.instance.userData.water);
        }

        [Fact]
        public void J75_PausingSchedulesTheHarvestAndStaminaAlertsAndResumingCancelsThem()
        {
            StartFinishedAccount(a =>
            {
                var now = GameServer.Server.Now();
                a.user.stamina_recovery_end_at = GameServer.Account.Fmt(now.AddSeconds(600));
                var field = a.farms.First(f => f.is_purchased);
                field.seed_entity_id = GameServer.MasterData.SeedIds()[0];
                field.is_empty = false;
                field.start_at = GameServer.Account.Fmt(now);
                field.end_at = GameServer.Account.Fmt(now.AddSeconds(3600));
            });
            var push = UnityEngine.Object.FindObjectOfType<FelloPush>();

            Pause(true);

            var harvest = push.scheduledNotifications["HARVEST"];
            var stamina = push.scheduledNotifications["STAMINA"];
            Assert.Equal("Notification harvest.", harvest.message);
            Assert.Equal("Notification stamina recovery.", stamina.message);
            // Harvest is due 3600 s after the server time at setup; the lower bound leaves room
            // for time passing before the pause.
            Assert.InRange((harvest.date - DateTime.UtcNow).TotalSeconds, 3500, 3600);
            Assert.InRange((stamina.date - DateTime.UtcNow).TotalSeconds, 500, 600);

            Pause(false);

            // Resuming removed both alerts, leaving none scheduled.
            Assert.Empty(push.scheduledNotifications);
        }

        [Fact]
        public void J75_NoAlertIsScheduledWhileNotificationsAreOff()
        {
            StartFinishedAccount(a => a.user.stamina_recovery_end_at = GameServer.Account.Fmt(GameServer.Server.Now().AddSeconds(600)));
            Run("tap Menu");
            Run("tap Setting");
            // Notifications are turned off through the settings menu before pausing.
            Run("tap PushOFF");

            Pause(true);

            Assert.Empty(UnityEngine.Object.FindObjectOfType<FelloPush>().scheduledNotifications);
        }

        [Fact]
        public void J76_TheItemShopButtonSendsItsTrackingEvent()
        {
            StartFinishedAccount();
            Run("tap CommonFooterMenuSD.psd/FooterMenu/Shop");
            Assert.Equal("SHOP", Run("scene"));

            Run("tap ShopTop/ItemShop");

            // The event name and its number as the tracking call writes them to the log.
            Assert.Contains("[Partytrack]SendEvent -> ITEM_FROM_MENU : 1006", Log());
        }

        [Fact]
        public void J77_TheTitleDownloadsListedContentOnceAndACardsIconLoadsAsABlank()
        {
            // Two content files are listed, one of them the common shaders.
            GameServer.Server.DlcFiles = new[] { "1/Card00001Icon.unity3d", "1/CommonShader.unity3d" };
            Run("tap Accept");
            // asked for before the content came: the icon's file is not there yet
            var bundles = AssetBundleManager.instance;
            // Asks for card 1's icon before the download, when its file is not on disk yet.
            bundles.StartCoroutine(bundles.downloadAndLoadAssetForCard(1, AssetBundleManager.ImageType.Icon, typeof(GameObject)));
            // One second of the game clock lets the coroutine run.
            Run("wait 1");
            Run("tap TitleTopSD.psd");
            Assert.Contains("Body : Dlc completed.", Screen());
            bundles.StartCoroutine(bundles.downloadAndLoadAssetForCard(1, AssetBundleManager.ImageType.Icon, typeof(GameObject)));
            Run("wait 1");
            // The icon is pooled under the name this lookup uses even though its file was missing.
            Assert.NotNull(bundles.getAssetFromPool("Card00001IconIcon", typeof(GameObject)));
            Run("tap smallConfirmDialog/Ok/OkSmall");
            Assert.Equal("TUTORIAL", Run("scene"));
            // The file is saved under its own name, without the "1/" folder from the list.
            Assert.True(File.Exists(Path.Combine(GlobalDefine.dlcSavePath, "Card00001Icon.unity3d")));
            Assert.True(AtlasResolutionManager.findComponent().checkDowloadCompleted());
            Assert.True(LWFDLCLoader.findComponent().checkDowloadCompleted());

            bundles.StartCoroutine(bundles.downloadAndLoadAssetForCard(1, AssetBundleManager.ImageType.Icon, typeof(GameObject)));
            Run("wait 1");

            Assert.NotNull(bundles.getAssetFromPool("Card00001IconIcon", typeof(GameObject)));

            // the content is on disk, the common shaders among it: the next start downloads nothing
            Restart();
            Run("tap TitleTopSD.psd");
            // Nothing is listed as new, so the title leads straight to TUTORIAL with no download
            // dialog.
            Assert.Equal("TUTORIAL", Run("scene"));
        }

        [Fact]
        public void J77_AFileTheServerDoesNotHoldEndsInTheDownloadErrorAndIsTriedAgainAtTheNextStart()
        {
            // listed in a folder, which the server stand-in does not serve (404)
            GameServer.Server.DlcFiles = new[] { "1/old/Card00001Icon.unity3d" };
            Run("tap Accept");
            Run("tap TitleTopSD.psd");
            // A file missing on the server ends the download in an error dialog and returns to
            // TITLE.
            Assert.Contains("Body : Tutorial download error.", Screen());
            Run("tap confirmDialog/Ok/OkSmall");
            Assert.Equal("TITLE", Run("scene"));

            // the version was not raised: the file is listed again once the server holds it
            GameServer.Server.DlcFiles = new[] { "1/Card00001Icon.unity3d" };
            // Tapping the title again lists the file again because the version was not raised.
            Run("tap TitleTopSD.psd");
            Assert.Contains("Body : Dlc completed.", Screen());
        }

        [Fact]
        public void J81_StaminaRegeneratesOnePointEach300SecondsUpToTheCap()
        {
            int cap = 0;
            StartFinishedAccount(a =>
            {
                // Captured inside the callback so the asserts can use the cap.
                cap = a.StaminaCap;
                // 850 s left at 300 s per point means ceil(850/300) = 3 points missing, so cap-3
                // is shown at first.
                a.user.stamina_recovery_end_at = GameServer.Account.Fmt(GameServer.Server.Now().AddSeconds(850));
            });
            // Reads the stamina label as "current/cap" text.
            string Shown() { return UICamera.Describe(Player.Game.Resolve("PlayerProfile/PlayerStaminaNum")); }

            Assert.Equal((cap - 3) + "/" + cap, Shown());
            Run("wait 300");
            // After 300 s, 550 s remain: ceil(550/300) = 2 points missing.
            Assert.Equal((cap - 2) + "/" + cap, Shown());
            Run("wait 900");
            // After another 900 s the recovery time is past, and stamina stays at the cap.
            Assert.Equal(cap + "/" + cap, Shown());
        }

        [Fact]
        public void Footer_TravelsThroughEveryScene_AndLeavingCharaSavesTheDecks()
        {
            StartFinishedAccount();
            foreach (var scene in new[] { "Battle", "Chara", "Shop", "Farm", "Gacha", "Home" })
            {
                // The server's deck is renamed just before leaving CHARA; the save on leaving
                // overwrites it with the client's "Deck1".
                if (scene == "Shop") Account.decks[0].name = "Not saved";
                Run("tap CommonFooterMenuSD.psd/FooterMenu/" + scene);
                Assert.Equal(scene.ToUpperInvariant(), Run("scene"));
            }
            // leaving CHARA sent the client's decks back
            Assert.Equal("Deck1", Account.decks[0].name);
        }

        [Fact]
        public void Footer_TheCurrentScenesButtonReturnsToItsTopScreen()
        {
            StartFinishedAccount();
            Run("tap CommonFooterMenuSD.psd/FooterMenu/Chara");
            var top = GameObject.Find("CharaTopSD.psd");
            Run("tap CharaTop/CharaMenuList/ScrollView/Items/Item/EditDeck");
            // Opening deck editing hides the CHARA top screen.
            Assert.False(top.activeSelf);

            // Tapping the button of the scene already shown returns to its top screen instead of
            // loading a scene.
            Run("tap CommonFooterMenuSD.psd/FooterMenu/Chara");

            Assert.Equal("CHARA", Run("scene"));
            Assert.True(top.activeSelf);
        }

        [Fact]
        public void Footer_TheShopsBackButtonReturnsToTheSceneBefore()
        {
            StartFinishedAccount();
            Run("tap CommonFooterMenuSD.psd/FooterMenu/Gacha");
            Run("tap GachaTopBuyCoins");
            Assert.Equal("SHOP", Run("scene"));
            // Waits two seconds of game clock so the gem shop can open.
            Run("wait 2");   // the gem shop opens once the store is set up

            Run("tap HeaderMenu/Caption/ShopCoinShopList/Back");

            // Back leads to GACHA, the scene the shop was opened from, not to HOME.
            Assert.Equal("GACHA", Run("scene"));
        }
    }
}
