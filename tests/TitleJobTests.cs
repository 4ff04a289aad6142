using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The title's jobs from the program's start: the server stand-in and the Player on a fresh data folder.</summary>
    public class TitleJobTests : Play
    {
        /// <summary>
        /// Resolves a define name through the loaded fixed text table, so assertions compare
        /// against whatever message the data holds.
        /// </summary>
        static string Text(string define) { return FixedData.instance.textData.findFromDefineName(define).message; }
        static string Address(string define) { return FixedData.instance.addressData.findFromDefineName(define).address; }
        /// <summary>
        /// Reads the Player's log from the data folder; tests search it for call lines such as
        /// "/title/top" or "Call : " entries.
        /// </summary>
        string Log() { return File.ReadAllText(Path.Combine(DataDir, "player.log")); }

        [Fact]
        public void J7_TheTitleAsksTheServerSetsUpSoundAndShowsTheTermsOnAFirstStart()
        {
            Assert.Equal("TITLE", Run("scene"));
            // The title's first call is the DNS lookup, and the host it returns must be what
            // dnsData saved.
            Assert.Equal(GameServer.Server.DnsHost, SaveManager.instance.dnsData.host);
            Assert.Contains("/title/top", Log());
            // Reference identity: the audio player works on the very settings object SaveManager
            // holds, so a volume change is saved with it.
            Assert.Same(SaveManager.instance.soundSettingsData, AudioPlayer.findComponent().settings);
            string screen = Screen();
            Assert.Contains("Accept : [button]", screen);
            // The title tap target stays hidden until the terms are accepted.
            Assert.DoesNotContain("TitleTopSD.psd", screen);
        }

        [Fact]
        public void J1_AcceptIsKeptDeclineShowsItsBackDialogAndTheLinkOpensTheTerms()
        {
            Run("tap Decline");
            Assert.Contains("Back : [button]", Screen());
            Run("tap DeclineDialog/Back");
            Assert.DoesNotContain("DeclineDialog", Screen());

            Run("tap OpenUsePolicy");
            var web = UnityEngine.Object.FindObjectOfType<WebViewObject>();
            Assert.Equal(Address("TERM"), web.url);
            Assert.True(web.visibility);
            Run("tap WebViewHeader/Close");

            Run("tap Accept");
            Assert.Contains("GameStart", Screen());
            // After a restart on the same folder, the agreement is read back from the save, so the
            // terms are skipped.
            Restart();
            Assert.True(SaveManager.instance.localUserData.isUsePolicyAgree);
            Assert.DoesNotContain("Accept", Screen());
            Assert.Contains("GameStart", Screen());
        }

        [Fact]
        public void J2_AFirstStartRegistersAndOpensTheTutorial_AFinishedOneOpensHome()
        {
            StartNewAccount();
            Assert.Equal(SaveManager.instance.localUserData.userId, GameServer.Server.account.user_id);
            Assert.Contains("/session/start", Log());

            StartFinishedAccount();
            Assert.Equal(GameServer.Server.account.user.name, ServerData.instance.userData.userName);
        }

        [Fact]
        public void J8_TheTutorialNameGoesToTheServer_AnEmptyOneIsUndoneAndALongOneCut()
        {
            StartNewAccount();
            Run("tap NameFrame");
            // Entering an empty name undoes the edit, and the field falls back to the
            // INITIAL_PLAYER_NAME text.
            TouchScreenKeyboard.Current.Enter("");
            Run("wait 0.1");
            Assert.Contains("InputName : " + Text("INITIAL_PLAYER_NAME"), Screen());

            Run("tap NameFrame");
            Run("type InputName Hanakosan12");
            Run("tap ConfirmOk");
            // "Hanakosan12" has eleven characters, and the confirmation shows only its first
            // eight, "Hanakosa".
            Assert.Contains("ConfirmName : \"Hanakosa\"", Screen());
            Run("tap Yes");
            Assert.Equal("Hanakosa", GameServer.Server.account.user.name);
            // Confirming with Yes sends the name and sets the CREATE bit in the server's
            // tutorial_progress.
            Assert.NotEqual(0, GameServer.Server.account.user.tutorial_progress & (int)Tutorial.State.CREATE);
        }

        [Fact]
        public void J9_J10_TheFreeDrawRevealsTheFirstCardAndTheIntroEndsOnTheFarm()
        {
            StartNewAccount();
            Run("tap ConfirmOk");
            Run("tap Yes");
            Run("wait 1");
            Run("tap StartGacha");
            Run("wait 1");
            // The revealed card is taken from the server's first card, and its name is looked up
            // in the card data.
            int card = GameServer.Server.account.cards[0].card_entity_id;
            Assert.Contains("CharaName : " + FixedData.instance.cardData.findFromCardId(card).cardName, Screen());

            Run("tap OutOfArea");
            Run("wait 1");
            Assert.Equal("FARM", Run("scene"));
            Assert.NotEqual(0, GameServer.Server.account.user.tutorial_progress & (int)Tutorial.State.TUTORIAL);
        }

        [Fact]
        public void J3_ASavedBattleIsOfferedAtTheTitle_YesResumesItNoDropsItForHome()
        {
            StartFinishedAccount();
            BattleSaveData save = BattleData.instance.saveData;
            // Marks the battle save as stopped at SELECT_GAME and writes it, so the next title
            // start offers to resume it.
            save.state = (int)BattleDefine.SavePoint.SELECT_GAME;
            save.turnLimit = 7;
            save.save();

            Restart();
            Run("tap TitleTopSD.psd");
            Assert.Contains("Body : " + Text("MSG_RETURN_BATTLE_CONFIRM"), Screen());
            Run("tap YesSmall");
            Assert.Equal("BATTLE_FIELD", Run("scene"));

            Restart();
            Run("tap TitleTopSD.psd");
            Run("tap NoSmall");
            Assert.Equal("HOME", Run("scene"));
            // Declining deletes the battle save, so a later start would not ask again.
            Assert.False(BattleData.instance.isSaveExist);
        }

        [Fact]
        public void J4_ContactOpensTheContactAddress()
        {
            Run("tap Accept");
            Run("tap Support");
            Run("tap Contact");
            var web = UnityEngine.Object.FindObjectOfType<WebViewObject>();
            Assert.Equal(Address("CONTACT"), web.url);
            Assert.True(web.visibility);
        }

        [Fact]
        public void J5_ATransferCodeShowsThisAccountsIdAndPassword_NotBeforeRegistration()
        {
            Run("tap Accept");
            Run("tap Support");
            // Before registration the issue button is disabled. Tapping the title registers an
            // account, and after the restart the button works.
            Assert.Contains("MigrationCodeIssue : [button disabled]", Screen());
            Run("tap SupportMenu/Close");
            Run("tap TitleTopSD.psd");

            Restart();
            Run("tap Support");
            Run("tap MigrationCodeIssue");
            string screen = Screen();
            Assert.Contains("IssueUserID : " + GameServer.Server.account.user.simple_id, screen);
            Assert.Contains("IssueMigrationCode : " + GameServer.Server.account.transferPassword, screen);
        }

        [Fact]
        public void J6_ATransferOnAFreshFolderTakesTheAccount_AWrongPasswordIsRefused()
        {
            StartNewAccount();
            GameServer.Account account = GameServer.Server.account;
            // Gives the server account a known password that stays valid for one more day, so that
            // only the typed code decides the outcome.
            account.transferPassword = "12345678";
            account.transferValidAt = GameServer.Server.Now().AddDays(1);
            // A second folder acts as a new install with no user. The finally block shuts it down
            // and deletes it, because Dispose removes only DataDir.
            string other = DataDir + "-other";
            try
            {
                Engine.Shutdown();
                Game = new Player.Game(other);
                Run("tap Accept");
                Run("tap Support");
                Run("tap MigrationCodeInput");
                Run("tap IDInputFrame");
                Run("type InputUserID " + account.user.simple_id);
                Run("tap CodeInputFrame");
                Run("type InputMigrationCode 87654321");
                Run("tap MigrationCodeInput/Ok");
                Assert.Contains("Body : " + Text("MSG_TRANSFER_INVALID_PASSWORD"), Screen());
                // A refused code leaves the new install's own local user in place.
                Assert.NotEqual(account.user_id, SaveManager.instance.localUserData.userId);

                Run("tap OkSmall");
                Run("tap CodeInputFrame");
                Run("type InputMigrationCode 12345678");
                Run("tap MigrationCodeInput/Ok");
                Assert.Contains("Body : " + Text("MSG_TRANSFER_SUCCESS"), Screen());
                Assert.Equal(account.user_id, SaveManager.instance.localUserData.userId);
                Assert.Equal(account.accessKey, SaveManager.instance.localUserData.accessKey);
            }
            finally
            {
                Engine.Shutdown();
                try { Directory.Delete(other, true); } catch (IOException) { }
            }
        }

        [Fact]
        public void J82_TheHostFromDnsIsUsedByEveryLaterCall()
        {
            string host = GameServer.Server.DnsHost;
            try
            {
                // The host is set before Restart, so the title's DNS answer is "localhost". The
                // finally block restores it because the server's state is shared with the other
                // tests.
                GameServer.Server.DnsHost = "localhost";
                Restart();
                StartNewAccount();
                Assert.Equal("localhost", SaveManager.instance.dnsData.host);
                var calls = Log().Split('\n').Where(l => l.Contains("Log: Call : ")).ToList();
                // Takes the calls after the last "/dns" line. For example, if it is the third of
                // five calls, the index is 2 and Skip(3) keeps the last two. With no DNS line at
                // all, -1 + 1 keeps every call.
                var later = calls.Skip(calls.FindLastIndex(l => l.EndsWith("/dns")) + 1).ToList();
                Assert.Contains(later, l => l.EndsWith("/user"));
                Assert.All(later, l => Assert.Contains("://localhost:", l));
            }
            finally { GameServer.Server.DnsHost = host; }
        }

        [Fact]
        public void J78_AServerThatDoesNotAnswerGivesTheConnectionErrorAfterRetries_RetryWorksOnceItIsBack()
        {
            Run("tap Accept");
            GameServer.Server.Stop();
            Run("tap TitleTopSD.psd");
            Assert.Contains("Body : " + Text("MSG_NETWORK_CAN_NOT_CONNECT"), Screen());
            // Four "/version/dlc/" calls are expected: the first attempt plus three retries, all
            // made before the connection error is shown.
            Assert.Equal(1 + 3, Log().Split('\n').Count(l => l.Contains("Call : ") && l.Contains("/version/dlc/")));

            GameServer.Server.Start();
            // With the server back up, retrying continues the same registration, and the tutorial
            // opens.
            Run("tap YesSmall");
            Assert.Equal("TUTORIAL", Run("scene"));
        }
    }
}
