using System;
using UnityEngine;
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
            // the skill prefabs come as content from the title's download
            GameServer.Server.DlcFiles = new[] { "1/SkillPrefabs.unity3d" };
            Restart();
            Run("tap TitleTopSD.psd");
            Run("tap smallConfirmDialog/Ok/OkSmall");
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

        /// <summary>The player's turns until the battle ends: press a living unit, drag it onto the first cell lit for it; the enemy's turns pass.</summary>
        string Fight(int maxTurns)
        {
            var trace = new System.Text.StringBuilder();
            for (int n = 0; n < maxTurns && Run("scene") == "BATTLE_FIELD" && !BattleFieldController.getComponent().GetComponent<PhaseGameResult>().enabled; n++)
            {
                var bc = BattleFieldController.getComponent();
                if (bc != null && bc.isTurnPlayer && bc.GetComponent<PhaseSelectAction>().enabled)
                {
                    for (int i = 7; i <= 12; i++)
                    {
                        var unit = GameObject.Find("CharaIcon" + i.ToString("00"));
                        if (unit == null || !unit.GetComponent<BattleChara>().isAlive) continue;
                        string icon = "CharaIcon" + i.ToString("00") + "/CharaIcon/BattleCharaIcon";
                        // the cells a press lights for this unit, as the code lights them
                        var ch = unit.GetComponent<BattleChara>();
                        ch.highlight.showHighlight(ch.battlePosId, ch.moves, true);
                        string lit = System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.Select(System.Linq.Enumerable.Range(1, 12), k => "BattleMainLight/" + k), k => Player.Game.Resolve(k) != null);
                        ch.highlight.hideHighlight();
                        if (lit == null) continue;
                        trace.Append(Run("drag " + icon + " " + lit)).Append('\n');
                        break;
                    }
                }
                Run("wait 10");
            }
            return trace.ToString();
        }

        /// <summary>J59, J61: a battle fought by dragging units to their lit cells ends (whoever opens); the tap sends /battle/result with the code's result, the server counts it on the stage, and the score goes to the ranking.</summary>
        [Fact]
        public void BattleFoughtToItsEndSendsTheResult()
        {
            StartWithDeck();
            OpenStage();
            Run("tap StartBattle");
            Assert.Contains("dragged 60_Battle/CharaIcon", Fight(40));
            var bc = BattleFieldController.getComponent();
            Assert.True(bc.GetComponent<PhaseGameResult>().enabled);
            var result = bc.result;
            Run("tap 60_Battle");
            var row = System.Linq.Enumerable.Single(GameServer.Server.account.questsPer, q => q.world_id == 1 && q.area_id == 1 && q.stage_id == 1);
            Assert.Equal(1, result == BattleDefine.Result.WIN ? row.win_count : result == BattleDefine.Result.DRAW ? row.draw_count : row.lose_count);
            string log = System.IO.File.ReadAllText(System.IO.Path.Combine(DataDir, "player.log"));
            Assert.Contains("Call : http://127.0.0.1:60100/battle/result/1/1/1", log);
            Assert.Contains("{\"status_code\":\"0\",\"result\":{\"success\":\"1\"}}", log);
            Assert.DoesNotContain("Can't find skill", log);
        }

        /// <summary>J62: after the result is sent the result scene shows the user's and each unit's exp and the header's water and manure as the account holds them; Next opens the map, the stage marked cleared after a win.</summary>
        [Fact]
        public void ResultSceneShowsGainsAndLeavesForTheMap()
        {
            StartWithDeck();
            int exp = GameServer.Server.account.user.exp;
            OpenStage();
            Run("tap StartBattle");
            Fight(40);
            bool won = BattleFieldController.getComponent().result == BattleDefine.Result.WIN;
            Run("tap 60_Battle");
            Run("wait 20");
            Assert.Equal("BATTLE_RESULT", Run("scene"));
            var u = GameServer.Server.account.user;
            string result = Screen();
            Assert.Contains("GetPlayerExpNum : +" + (u.exp - exp) + "EXP", result);
            Assert.Contains("GetExpNum : +", result);
            Assert.Contains("WaterNum : " + u.water, result);
            Assert.Contains("ManureNum : " + u.manure, result);
            Run("tap ResultReward/Next");
            Assert.Equal("BATTLE", Run("scene"));
            Run("tap AreaIconBattleField");
            Assert.Equal(won, Player.Game.Resolve("0001/ClearIcon") != null);
        }

        /// <summary>J15: an account past the battle tutorial opens the map with the end movie; when it ends /tutorial/progress/end records the tutorial finished and the footer is free.</summary>
        [Fact]
        public void TutorialEndIsRecordedOnTheMap()
        {
            StartWithDeck(clearBits: (int)Tutorial.State.END);
            Run("wait 30");
            Assert.NotEqual(0, GameServer.Server.account.user.tutorial_progress & (int)Tutorial.State.END);
            Run("tap Home");
            Assert.Equal("HOME", Run("scene"));
        }

        /// <summary>J60: on the player's turn Withdraw asks first (No keeps the battle on); Yes ends it, and the result sent counts as a loss.</summary>
        [Fact]
        public void WithdrawAfterConfirmCountsAsALoss()
        {
            StartWithDeck();
            OpenStage();
            Run("tap StartBattle");
            var bc = BattleFieldController.getComponent();
            for (int n = 0; n < 10 && !(bc.isTurnPlayer && bc.GetComponent<PhaseSelectAction>().enabled); n++) Run("wait 10");
            Run("tap BattleHeaderMenu/Withdraw");
            Assert.Contains("Body : Battle field warning escape.", Screen());
            Run("tap YesNo/NoSmall");
            Assert.True(bc.GetComponent<PhaseSelectAction>().enabled);
            Run("tap BattleHeaderMenu/Withdraw");
            Run("tap YesNo/YesSmall");
            Assert.Equal(BattleDefine.Result.ESCAPE, bc.result);
            Run("wait 5");
            Run("tap 60_Battle");
            var row = System.Linq.Enumerable.Single(GameServer.Server.account.questsPer, q => q.world_id == 1 && q.area_id == 1 && q.stage_id == 1);
            Assert.Equal(1, row.lose_count);
        }

        /// <summary>J3: a battle left at the player's turn is offered again at the title; Yes opens the field at that turn.</summary>
        [Fact]
        public void TitleResumesASavedBattle()
        {
            StartWithDeck();
            OpenStage();
            Run("tap StartBattle");
            var bc = BattleFieldController.getComponent();
            for (int n = 0; n < 10 && !(bc.isTurnPlayer && bc.GetComponent<PhaseSelectAction>().enabled); n++) Run("wait 10");
            var saved = BattleData.instance.saveData;
            string turn = saved.state + "/" + saved.playerMana + "/" + saved.enemyMana;
            Restart();
            Run("tap TitleTopSD.psd");
            Run("tap smallConfirmDialog/Ok/OkSmall");
            Assert.Contains("Body : Return to the unfinished battle?", Screen());
            Run("tap YesNo/YesSmall");
            Assert.Equal("BATTLE_FIELD", Run("scene"));
            Run("wait 10");
            bc = BattleFieldController.getComponent();
            Assert.True(bc.isTurnPlayer && bc.GetComponent<PhaseSelectAction>().enabled);
            saved = BattleData.instance.saveData;
            Assert.Equal(turn, saved.state + "/" + saved.playerMana + "/" + saved.enemyMana);
        }

        /// <summary>J14: the first battle of a new account is the guided one: its guided turns pass as the player drags the leader, and /tutorial/progress/battle records it done.</summary>
        [Fact]
        public void BattleTutorialIsGuidedAndRecorded()
        {
            StartWithDeck(clearBits: (int)(Tutorial.State.BATTLE | Tutorial.State.END));
            Run("tap AreaIconBattleField");
            Run("tap 0001/SelectStageItemBg");
            Run("tap StartBattle");
            Assert.Contains("dragged 60_Battle/CharaIcon07/CharaIcon/BattleCharaIcon onto BattleMainLight/4", Fight(40));
            Assert.NotEqual(0, GameServer.Server.account.user.tutorial_progress & (int)Tutorial.State.BATTLE);
        }
    }
}
