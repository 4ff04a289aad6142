/*
 * Drives the menu (ETC) scene through the Play harness. Tests reach the menu from a finished
 * account, tap buttons by name, and check the screen text, the web view, the server's account, and
 * settings read back after Restart. Run takes a command such as tap, type, wait or scene and
 * returns text. Screen gives the widgets as lines of name : value, which the asserts search. Tests
 * that change the screen width or the server's switches put them back in Dispose or finally, so
 * the next test starts from the same values.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The menu (ETC) jobs, from HOME's Menu button.</summary>
    public class EtcJobTests : Play
    {
        /// <summary>
        /// J66 widens the screen; the width goes back to 640 before the base cleanup runs.
        /// </summary>
        public override void Dispose()
        {
            UnityEngine.Screen.width = 640;
            base.Dispose();
        }

        /// <summary>
        /// Starts a finished account and taps HOME's Menu. The scene check fails the test early if
        /// the menu did not open.
        /// </summary>
        void OpenMenu()
        {
            StartFinishedAccount();
            Run("tap Menu");
            Assert.Equal("ETC", Run("scene"));
        }

        /// <summary>
        /// Searches the scene each time it is called, so every assert reads the web view's current
        /// url and visibility.
        /// </summary>
        static WebViewObject WebView() { return Object.FindObjectOfType<WebViewObject>(); }

        [Fact]
        public void J63_HelpOpensTheHelpPageInTheWebViewAndCloseHidesIt()
        {
            OpenMenu();

            // Help loads its page into the web view, shows it, and adds a Close button.
            Run("tap Help");
            Assert.Equal("https://example.com/help-menu.html", WebView().url);
            Assert.True(WebView().visibility);
            Assert.Contains("Close : [button]", Screen());
            Run("tap WebViewHeader/Back");            // no page before this one: it stays
            Assert.Equal("https://example.com/help-menu.html", WebView().url);

            Run("tap Close");
            Assert.False(WebView().visibility);
        }

        [Fact]
        public void J68_CreditContactAndTermsOpenTheirPages()
        {
            OpenMenu();

            // Each page is closed before the next button is tapped, so every tap loads its page
            // into the same web view.
            Run("tap Credit");
            Assert.Equal("https://example.com/credit.html", WebView().url);
            Run("tap Close");
            Run("tap Contact");
            Assert.Equal("https://example.com/contact.html", WebView().url);
            Run("tap WebViewHeader/Back");            // the credit page closed with its opening: it stays
            Assert.Equal("https://example.com/contact.html", WebView().url);
            Run("tap Close");
            // The terms page shows the view again after the Close before it.
            Run("tap UsePolicy");
            Assert.Equal("https://example.com/term.html", WebView().url);
            Assert.True(WebView().visibility);
        }

        [Fact]
        public void J64_ProfileShowsTheAccountAndGemsAndARenameReachesTheServerAndHeader()
        {
            StartFinishedAccount();
            // Gem counts are set on the server's account, then the game restarts, so the profile
            // shows what the next login reads.
            var user = GameServer.Server.account.user;
            user.pay_coin = 30;
            user.free_coin = 12;
            user.tapjoy_coin = 3;
            Restart();
            Run("tap TitleTopSD.psd");
            Run("tap Menu");

            Run("tap Profile");
            string screen = Screen();
            Assert.Contains("UserNameText : Player", screen);
            Assert.Contains("UserIdText : " + user.simple_id, screen);
            Assert.Contains("PlayerLvNum : 1", screen);
            // The detail shows the paid gems, 30, then the sum of the other two kinds, 12 + 3 =
            // 15.
            Run("tap JemDetail");
            Assert.Contains("Body : Profile gem detail: 30 15", Screen());   // paid, then free + Tapjoy
            Run("tap OkSmall");

            Run("tap EditUserName");
            // Typing into the name field sends the rename: the server account and the header's
            // PlayerName both change.
            Run("type UserNameText Farmer");
            Assert.Equal("Farmer", GameServer.Server.account.user.name);
            Assert.Contains("PlayerName : Farmer", Screen());

            // an empty name is not taken: the name before editing is sent again
            Run("tap EditUserName");
            // The empty text goes straight to the on-screen keyboard, and the wait gives the
            // request a second to finish.
            TouchScreenKeyboard.Current.Enter("");
            Run("wait 1");
            Assert.Equal("Farmer", GameServer.Server.account.user.name);
            Assert.Contains("UserNameText : Farmer", Screen());
        }

        [Fact]
        public void J64_ANameLongerThanTheLimitIsCutToIt()
        {
            OpenMenu();
            Run("tap Profile");

            Run("tap EditUserName");
            // 26 letters are typed and the server keeps only the first PLAYER_NAME_MAX_LENGTH of
            // them.
            Run("type UserNameText ABCDEFGHIJKLMNOPQRSTUVWXYZ");

            Assert.Equal("ABCDEFGHIJKLMNOPQRSTUVWXYZ".Substring(0, GlobalDefine.PLAYER_NAME_MAX_LENGTH), GameServer.Server.account.user.name);
        }

        [Fact]
        public void J65_SoundVolumesAreSavedOnBackAndTheNextStartHasThem()
        {
            OpenMenu();
            Run("tap Setting");
            // type sets a slider's value. The three volumes are saved by Back, and the restart
            // below checks them.
            Run("type SliderSoundBgm 0.25");
            Run("type SliderSoundSe 0.5");
            Run("type SliderSoundVoice 0.75");
            Run("tap Back");

            Restart();
            var sound = SaveManager.instance.soundSettingsData;
            // After the restart the saved floats come back exactly, and the sliders show them once
            // Setting is opened again through the title and menu.
            Assert.Equal(new[] { 0.25f, 0.5f, 0.75f }, new[] { sound.bgmVolume, sound.seVolume, sound.voiceVolume });
            Run("tap TitleTopSD.psd");
            Run("tap Menu");
            Run("tap Setting");
            string screen = Screen();
            Assert.Contains("SliderSoundBgm : [slider 0.25]", screen);
            Assert.Contains("SliderSoundSe : [slider 0.5]", screen);
            Assert.Contains("SliderSoundVoice : [slider 0.75]", screen);
        }

        [Fact]
        public void J66_SwitchingToHDAsksThenSavesItAndReloadsTheTitle()
        {
            UnityEngine.Screen.width = GlobalDefine.RESOLUTION_CUT_OFF;   // a screen large enough for HD; the save began with SD
            OpenMenu();
            Run("tap Setting");

            Run("tap SDMode");                       // the setting in use: nothing to confirm
            Assert.DoesNotContain("Resolution change", Screen());
            // Tapping the mode not in use opens a confirmation. No keeps resolution 1.
            Run("tap HDMode");
            Assert.Contains("Body : Resolution change hd.", Screen());
            Run("tap NoSmall");
            Assert.Equal(1, SaveManager.instance.graphicSettingsData.resolution);

            Run("tap HDMode");
            // Yes leaves for TITLE. The next start reads resolution 2 and a DLC version of 0.
            Run("tap YesSmall");
            Assert.Equal("TITLE", Run("scene"));
            Restart();
            Assert.Equal(2, SaveManager.instance.graphicSettingsData.resolution);
            Assert.Equal(0, SaveManager.instance.versionData.dlcVersion);
        }

        [Fact]
        public void J67_NotificationsOffGoesToThePushSdkAndIsSaved()
        {
            OpenMenu();
            Run("tap Setting");

            Run("tap PushOFF");
            // PushOFF turns off the push component's notifications at once. After Back and a
            // restart, the saved flag is off and the component starts with notifications off too.
            Assert.False(Object.FindObjectOfType<FelloPush>().notificationsEnabled);
            Run("tap Back");

            Restart();
            Assert.False(SaveManager.instance.notificationSettingsData.isNotificationsEnabled);
            Assert.False(Object.FindObjectOfType<FelloPush>().notificationsEnabled);
        }

        [Fact]
        public void J69_AKnownSerialGivesItsPresentOnceAndOthersShowTheirMessage()
        {
            OpenMenu();
            Run("tap SerialCode");

            Run("tap InputFrame");
            // A serial the server knows gives one present on the account and one entry in the
            // game's present box.
            Run("type SerialCode SERIAL0000000001");
            Run("tap ConfirmOk");
            Assert.Contains("Body : Serial code present.", Screen());
            Assert.Single(GameServer.Server.account.presents);
            Assert.Equal(1, ServerData.instance.presentBox.presentList.Count);
            Run("tap OkSmall");

            // Sending the same code again gives the acquired message and no second present.
            Run("tap ConfirmOk");
            Assert.Contains("Body : Serial code acquired.", Screen());
            Run("tap OkSmall");

            Run("tap InputFrame");
            // An unknown code shows the invalid message, and the presents stay at one.
            Run("type SerialCode NOSUCHCODE");
            Run("tap ConfirmOk");
            Assert.Contains("Body : Serial code invalid.", Screen());
            Assert.Single(GameServer.Server.account.presents);
        }

        [Fact]
        public void J70_AFriendsInviteCodeGivesItsIncentiveOnceOwnCodeIsRefused()
        {
            OpenMenu();
            Run("tap InviteCode");
            Assert.Contains("ActiveCodeNum : Not invitee.", Screen());

            Run("tap InputFrame");
            // The player's own invitation code is refused.
            Run("type InputCode " + GameServer.Server.account.user.invitation_code);
            Run("tap ConfirmOk");
            Assert.Contains("Body : Invalid invitation code.", Screen());
            Run("tap OkSmall");

            Run("tap InputFrame");
            // Another code gives a 20-gem present, shown in the incentive dialog, and the status
            // turns to Invitee.
            Run("type InputCode I123456789");
            Run("tap ConfirmOk");
            string screen = Screen();
            Assert.Contains("Title : Invite incentive.", screen);
            Assert.Contains("Body1 : Gem 20gems", screen);
            Assert.Single(GameServer.Server.account.presents);
            Run("tap OkSmall");
            Assert.Contains("ActiveCodeNum : Invitee.", Screen());

            // A second send after being invited is refused and adds no present.
            Run("tap ConfirmOk");
            Assert.Contains("Body : Already invited.", Screen());
            Assert.Single(GameServer.Server.account.presents);
        }

        [Fact]
        public void J71_SharingHandsOwnCodeToLineMailTwitterTheStoreAndTheClipboard()
        {
            OpenMenu();
            string code = GameServer.Server.account.user.invitation_code;
            Run("tap InviteCode");
            Assert.Contains("IssueCode : " + code, Screen());
            // Clears the recorded URLs so the four share taps below are the only entries, in tap
            // order.
            Application.OpenedURLs.Clear();

            Run("tap IconLINE");
            Run("tap IconMail");
            Run("tap IconTwitter");
            Run("tap IconReview");

            var urls = Application.OpenedURLs;
            Assert.Equal(4, urls.Count);
            Assert.StartsWith("http://line.naver.jp/R/msg/text/?", urls[0]);
            Assert.StartsWith("mailto:?body=", urls[1]);
            Assert.StartsWith("http://twitter.com/intent/tweet?text=", urls[2]);
            // The three message links must carry the invite code. The review link only has to open
            // a store page.
            Assert.All(urls.Take(3), u => Assert.Contains(code, u));
            Assert.StartsWith("market://details?id=", urls[3]);

            // CodeCopy puts the code on the clipboard that AndroidJavaObject.primaryClip reads,
            // and confirms with a dialog.
            Run("tap CodeCopy");
            Assert.Equal(code, AndroidJavaObject.primaryClip);
            Assert.Contains("Body : Invite code copy.", Screen());
        }

        [Fact]
        public void SerialAndInviteEntriesAreHiddenWhileTheServerHasThemOff()
        {
            // The switches are static server state shared by the tests, so finally turns them back
            // on even if an assert fails.
            GameServer.Server.EnableSerial = false;
            GameServer.Server.EnableInvite = false;
            try
            {
                OpenMenu();
                string screen = Screen();
                // Neither entry's name appears anywhere in the screen text, while Help shows that
                // the menu did load.
                Assert.DoesNotContain("SerialCode", screen);
                Assert.DoesNotContain("InviteCode", screen);
                Assert.Contains("Help : [button]", screen);
            }
            finally
            {
                GameServer.Server.EnableSerial = true;
                GameServer.Server.EnableInvite = true;
            }
        }

        [Fact]
        public void J72_BackToTitleThenTheTitleLeadsHomeAgain()
        {
            OpenMenu();

            // BackTitle leads to TITLE, and tapping the title's top image logs in again to HOME.
            Run("tap BackTitle");
            Assert.Equal("TITLE", Run("scene"));
            Run("tap TitleTopSD.psd");
            Assert.Equal("HOME", Run("scene"));
        }
    }
}
