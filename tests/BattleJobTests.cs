using System;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The battle jobs from the program's start: HOME, the footer's Battle button, the map (/quest/top),
    /// an area, a stage, the sortie screen and /battle/start.
    /// </summary>
    [Collection("engine")]
    public class BattleJobTests : Play
    {
        /// <summary>A finished account whose deck 0 holds the first four cards; HOME open again.</summary>
        void StartWithDeck(int stamina = -1, int gems = -1, int clearBits = 0)
        {
            StartFinishedAccount();
            var a = GameServer.Server.account;
            a.user.tutorial_progress &= ~clearBits;
            var now = GameServer.Server.Now();
            for (int i = 0; i < 4; i++) a.decks[0].cards[i] = a.AddCard(1 + i, 0, now).card_id;
            // stamina is the client's cap less the points still to recover
            if (stamina >= 0) a.user.stamina_recovery_end_at = GameServer.Account.Fmt(now.AddSeconds((a.StaminaCap - stamina) * GlobalDefine.STAMINA_RECOVERY_SEC));
            if (gems >= 0) { a.user.free_coin = gems; a.user.pay_coin = 0; a.user.tapjoy_coin = 0; }
            Restart();
            Run("tap TitleTopSD.psd");
            Assert.Equal(clearBits == 0 ? "HOME" : "BATTLE", Run("scene"));
        }

        void OpenStage()
        {
            Run("tap Battle");
            Assert.Equal("BATTLE", Run("scene"));
            Run("tap AreaIconBattleField");
            Run("tap 0001/SelectStageItemBg");
        }

        /// <summary>J54, J55: the map shows the opened area; its stage list shows stage 1-1 and its cost; the sortie screen opens.</summary>
        [Fact]
        public void MapShowsOpenAreaAndStageOpensSortie()
        {
            StartWithDeck();
            Run("tap Battle");
            Assert.Contains("AreaIconBattleField : [button]", Screen());
            Run("tap AreaIconBattleField");
            string list = Screen();
            Assert.Contains("CaptionSelectStage : Sprout Field", list);
            Assert.Contains("StageName : Stage 1-1", list);
            Assert.Contains("StaminaCostNum : 3", list);
            Run("tap 0001/SelectStageItemBg");
            string sortie = Screen();
            Assert.Contains("StageStory : Battle 1-1.", sortie);
            Assert.Contains("SallyPlayerDeckName : Deck1", sortie);
            Assert.Contains("StartBattle : [button]", sortie);
        }

        /// <summary>J55, J56: with no stamina left the stage offers recovery for gems; Yes spends them on the server and fills the stamina.</summary>
        [Fact]
        public void NoStaminaRecoversWithGems()
        {
            StartWithDeck(stamina: 0, gems: 100);
            OpenStage();
            Assert.Contains("Battle map not enough stamina: ", Screen());
            Assert.DoesNotContain("StageStory : Battle 1-1.", Screen());
            Run("tap YesNo/YesSmall");
            var a = GameServer.Server.account;
            Assert.Equal(100 - GlobalDefine.STAMINA_RECOVER_USE_GEM, a.Gems);
            Assert.True(GameServer.Account.Parse(a.user.stamina_recovery_end_at) <= GameServer.Server.Now());
            Run("tap 0001/SelectStageItemBg");
            Assert.Contains("StageStory : Battle 1-1.", Screen());
        }

        /// <summary>J58: the sortie spends the stage's stamina on the server, saves the battle and opens the field with both decks.</summary>
        [Fact]
        public void SortieSpendsStaminaAndOpensBattleField()
        {
            StartWithDeck();
            var before = GameServer.Account.Parse(GameServer.Server.account.user.stamina_recovery_end_at);
            OpenStage();
            Run("tap StartBattle");
            Assert.Equal("BATTLE_FIELD", Run("scene"));
            var after = GameServer.Account.Parse(GameServer.Server.account.user.stamina_recovery_end_at);
            Assert.True(after - (before > GameServer.Server.Now() ? before : GameServer.Server.Now()) > TimeSpan.FromSeconds(2.5 * GlobalDefine.STAMINA_RECOVERY_SEC));
            Assert.True(BattleData.instance.isSaveExist);
            string field = Screen();
            Assert.Contains("PlayerName : Deck1", field);
            Assert.Contains("PlayerName : Enemy 1-1 deck ", field);
        }

        /// <summary>J58's check: with an empty deck the sortie is refused and no stamina is spent.</summary>
        [Fact]
        public void EmptyDeckSortieIsRefused()
        {
            StartFinishedAccount();
            string end = GameServer.Server.account.user.stamina_recovery_end_at;
            OpenStage();
            Run("tap StartBattle");
            Assert.Equal("BATTLE", Run("scene"));
            Assert.Contains("Battle map deck empty warning.", Screen());
            Assert.Equal(end, GameServer.Server.account.user.stamina_recovery_end_at);
        }

        /// <summary>J57: the sortie screen's EditDeck saves the decks and opens CHARA's deck edit.</summary>
        [Fact]
        public void EditDeckFromSortieOpensChara()
        {
            StartWithDeck();
            OpenStage();
            Run("tap 00/EditDeck");
            Assert.Equal("CHARA", Run("scene"));
            Assert.Contains("Deck1", Screen());
        }

        /// <summary>J13: an account before the battle tutorial opens the map guided: area icon, stage, start; the sortie opens the field.</summary>
        [Fact]
        public void BattleMapTutorialGuidesToTheFirstSortie()
        {
            StartWithDeck(clearBits: (int)(Tutorial.State.BATTLE | Tutorial.State.END));
            Run("tap AreaIconBattleField");
            Run("tap 0001/SelectStageItemBg");
            Assert.Contains("StageStory : Battle 1-1.", Screen());
            Run("tap StartBattle");
            Assert.Equal("BATTLE_FIELD", Run("scene"));
        }
    }
}
