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
        /// <summary>A finished account whose deck 0 holds the strong cards at their level cap (the last the leader), then the first four cards or the given ones; HOME open again.</summary>
        void StartWithDeck(int stamina = -1, int gems = -1, int clearBits = 0, int[] cards = null, int[] strong = null)
        {
            StartFinishedAccount();
            var a = GameServer.Server.account;
            a.user.tutorial_progress &= ~clearBits;
            var now = GameServer.Server.Now();
            strong = strong ?? new int[0];
            cards = cards ?? new[] { 1, 2, 3, 4 };
            for (int i = 0; i < strong.Length; i++) { var c = a.AddCard(strong[i], 60, now); c.exp = 1000000; a.decks[0].cards[i] = c.card_id; }
            if (strong.Length > 0) a.decks[0].leader_index = strong.Length - 1;
            for (int i = 0; i < cards.Length; i++) a.decks[0].cards[strong.Length + i] = a.AddCard(cards[i], 0, now).card_id;
            // stamina is the client's cap less the points still to recover
            if (stamina >= 0) a.user.stamina_recovery_end_at = GameServer.Account.Fmt(now.AddSeconds((a.StaminaCap - stamina) * GlobalDefine.STAMINA_RECOVERY_SEC));
            if (gems >= 0) { a.user.free_coin = gems; a.user.pay_coin = 0; a.user.tapjoy_coin = 0; }
            // the content of the README's start comes from the title's download: the skill prefabs, the common shaders
            GameServer.Server.DlcFiles = new[] { "1/SkillPrefabs.unity3d", "1/CommonShader.unity3d" };
            Reopen();
            Assert.Equal(clearBits == 0 ? "HOME" : "BATTLE", Run("scene"));
        }

        /// <summary>Quits and starts the Player again on the account as the server holds it: the title, the content's dialog.</summary>
        void Reopen()
        {
            Restart();
            Run("tap TitleTopSD.psd");
            Run("tap smallConfirmDialog/Ok/OkSmall");
        }

        /// <summary>The server's record of stage 1-1 for the account.</summary>
        static DbClearData Stage11()
        {
            return System.Linq.Enumerable.Single(GameServer.Server.account.questsPer, q => q.world_id == 1 && q.area_id == 1 && q.stage_id == 1);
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

        /// <summary>J55: a stage whose cost is over the stamina cap (stage 2-3 costs 25, a level 1 cap is 21) is refused, and no sortie screen opens.</summary>
        [Fact]
        public void AStageCostOverTheStaminaCapIsRefused()
        {
            StartWithDeck();
            foreach (int stage in new[] { 1, 2, 3 }) GameServer.Server.account.questsPer.Add(new DbClearData { world_id = 1, area_id = 2, stage_id = stage });
            Run("tap Battle");
            Run("tap Area002");
            Assert.Contains("StageName : Stage 2-3", Screen());
            Run("tap 0003/SelectStageItemBg");
            Assert.Contains("Body : Battle map not enough stamina cap.", Screen());
            Assert.DoesNotContain("StageStory : Battle 2-3.", Screen());
        }

        /// <summary>J56: a held stamina item is offered before gems; Yes uses one on the server and fills the stamina.</summary>
        [Fact]
        public void NoStaminaRecoversWithAHeldItemFirst()
        {
            StartWithDeck(stamina: 0, gems: 100);
            GameServer.Account.Add(GameServer.Server.account.items, (int)GlobalDefine.ItemType.STAMINA, 1);
            Reopen();
            OpenStage();
            Assert.Contains("Body : Battle map not enough stamina: Stamina Drink 1", Screen());
            Run("tap YesNo/YesSmall");
            var a = GameServer.Server.account;
            Assert.Equal(new[] { 0, 100 }, new[] { a.ItemRow((int)GlobalDefine.ItemType.STAMINA).count, a.Gems });
            Assert.True(GameServer.Account.Parse(a.user.stamina_recovery_end_at) <= GameServer.Server.Now());
        }

        /// <summary>J56: with neither an item nor the gems, Yes says so and its Yes leads to the shop's gem page.</summary>
        [Fact]
        public void NoStaminaAndNoGemsLeadsToTheGemShop()
        {
            StartWithDeck(stamina: 0, gems: 0);
            OpenStage();
            Run("tap YesNo/YesSmall");
            Assert.Contains("Body : Battle map error no gem.", Screen());
            Run("tap YesNo2/YesSmallRed");
            Run("wait 3");
            Assert.Equal("SHOP", Run("scene"));
            Assert.Contains("MessageSelectChara : Footer shop gem shop.", Screen());
        }

        /// <summary>J58: the sortie spends the stage's stamina on the server, saves the battle and opens the field with both decks, whose units show their cards when tapped.</summary>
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
            // J59: a tap on a unit shows its card
            Assert.True(WaitForPlayerTurn());
            Assert.DoesNotContain("CharaName : Green Pepper", Screen());
            Run("tap 60_Battle/CharaIcon08/CharaIcon/BattleCharaIcon");
            Assert.Contains("CharaName : Green Pepper", Screen());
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

        /// <summary>J57: the sortie screen's EditDeck saves the decks and opens CHARA's deck edit; its Back returns to the same sortie screen.</summary>
        [Fact]
        public void EditDeckFromSortieOpensChara()
        {
            StartWithDeck();
            OpenStage();
            Run("tap 00/EditDeck");
            Assert.Equal("CHARA", Run("scene"));
            Assert.Contains("Deck1", Screen());
            Run("tap DeckEditDeck/Back");
            Run("wait 3");
            Assert.Equal("BATTLE", Run("scene"));
            Assert.Contains("StageStory : Battle 1-1.", Screen());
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

        /// <summary>
        /// The player's turn (waiting for it): of the cells the code lights for each unit whose icon takes a touch and drags, the drag that
        /// fells (or else hits) the enemy leader, else an attack on an enemy that can reach the own leader (felling it first), else one that
        /// fells another enemy, else an attack, else the step that comes nearest the enemy leader (by the unit furthest off);
        /// the own leader keeps out of reach unless it fells the enemy leader or no other unit can act (moveOnly: only
        /// steps onto empty cells).
        /// </summary>
        string Turn(bool moveOnly = false)
        {
            var bc = BattleFieldController.getComponent();
            if (!WaitForPlayerTurn()) return "";
            string best = null; int bestScore = int.MinValue;
            var enemyLeader = bc.enemyDeck.leader;
            foreach (var ch in bc.playerDeck.aliveList)
            {
                if (!ch.GetComponentInChildren<BattleIconDrag>().enabled || !ch.thumImage.charaThumbImage.collider.enabled) continue;
                ch.highlight.showHighlight(ch.battlePosId, ch.moves, true);
                for (int k = 1; k <= BattleDefine.FIELD_SIZE; k++)
                {
                    if (Player.Game.Resolve("BattleMainLight/" + k) == null) continue;
                    var t = bc.getCardData(k - 1);
                    if (moveOnly && t != null) continue;
                    int closer = Distance(ch.battlePosId, enemyLeader.battlePosId) - Distance(k - 1, enemyLeader.battlePosId);
                    bool threat = t != null && t.getCanMoveIndexs().Contains(bc.playerDeck.leader.battlePosId);
                    int score;
                    if (t == enemyLeader) score = t.hp <= ch.attack ? 1000 : 950;
                    else if (ch == bc.playerDeck.leader) score = t == null ? -50 : -100;
                    // a step: the nearer it comes the better, the unit furthest off first (so that several close in)
                    else if (t == null) score = 50 + 10 * closer + Distance(ch.battlePosId, enemyLeader.battlePosId);
                    else if (threat) score = t.hp <= ch.attack ? 900 : 800;
                    else score = t.hp <= ch.attack ? 500 : 200;
                    if (score > bestScore) { bestScore = score; best = ch.name + "/CharaIcon/BattleCharaIcon BattleMainLight/" + k; }
                }
                ch.highlight.hideHighlight();
            }
            return best == null ? "" : Run("drag " + best);
        }

        /// <summary>Steps between two cells of the field.</summary>
        static int Distance(int a, int b) { return Math.Abs(a / 3 - b / 3) + Math.Abs(a % 3 - b % 3); }

        /// <summary>Waits (at most ten waits) until the player may act; false when the battle ended first.</summary>
        bool WaitForPlayerTurn()
        {
            var bc = BattleFieldController.getComponent();
            for (int n = 0; n < 10 && Run("scene") == "BATTLE_FIELD" && !bc.GetComponent<PhaseGameResult>().enabled && !(bc.isTurnPlayer && bc.GetComponent<PhaseSelectAction>().enabled); n++) Run("wait 10");
            Run("wait 1");   // the turn's start settles (a guide shows, the buttons are set) before the player acts
            return bc.isTurnPlayer && bc.GetComponent<PhaseSelectAction>().enabled;
        }

        /// <summary>The player's turns until the battle ends; the enemy's turns pass.</summary>
        string Fight(int maxTurns)
        {
            var trace = new System.Text.StringBuilder();
            for (int n = 0; n < maxTurns && Run("scene") == "BATTLE_FIELD" && !BattleFieldController.getComponent().GetComponent<PhaseGameResult>().enabled; n++)
            {
                trace.Append(Turn()).Append('\n');
                Run("wait 10");
            }
            return trace.ToString();
        }

        /// <summary>This week's ranking score as the game reads it from the Lobi stand-in.</summary>
        long RankingScore()
        {
            string score = null;
            var lobi = calvonor.SingletonMono<Lobi>.instance;
            lobi.StartCoroutine(lobi.getRankingThisWeek("1000", r => { score = r.result.self_order.score; return Empty(); }));
            Run("wait 1");
            return string.IsNullOrEmpty(score) ? 0 : long.Parse(score);
        }

        static System.Collections.IEnumerator Empty() { yield break; }

        /// <summary>A strong deck: four cards at their level cap, the leader (card 4, which stage 1-3 asks for) on the back row.</summary>
        static readonly int[] Strong = { 5, 5, 5, 4 };

        /// <summary>J59, J61: a battle won by dragging units onto the enemies the code lights: the tap sends /battle/result as a win with its achievement, the server counts it on the stage and opens the next, and the ranking score grows by three times the stage's cost.</summary>
        [Fact]
        public void AWonBattleSendsTheWinAndItsScore()
        {
            StartWithDeck(cards: new int[0], strong: Strong);
            long score = RankingScore();
            OpenStage();
            Run("tap StartBattle");
            Assert.Contains("dragged 60_Battle/CharaIcon", Fight(40));
            Assert.Equal(BattleDefine.Result.WIN, BattleFieldController.getComponent().result);
            Run("tap 60_Battle");
            var rows = GameServer.Server.account.questsPer;
            var row = Stage11();
            Assert.Equal(1, row.win_count);
            Assert.True(row.is_achieved_kill_king || row.is_achieved_kill_all || row.is_achieved_capture || row.is_achieved_stalemate);
            Assert.Contains(rows, q => q.world_id == 1 && q.area_id == 1 && q.stage_id == 2);
            string log = System.IO.File.ReadAllText(System.IO.Path.Combine(DataDir, "player.log"));
            Assert.Contains("Call : http://127.0.0.1:60100/battle/result/1/1/1", log);
            Assert.DoesNotContain("Can't find skill", log);
            Assert.Equal(score + 3 * 3, RankingScore());
        }

        /// <summary>J19: a week after a won battle, HOME shows the reward dialog with last week's rank and points and the incentive, once; the next start shows none.</summary>
        [Fact]
        public void J19_LastWeeksRankGetsItsRewardOnce()
        {
            StartWithDeck(cards: new int[0], strong: Strong);
            OpenStage();
            Run("tap StartBattle");
            Fight(40);
            Run("tap 60_Battle");
            long score = RankingScore();
            var a = GameServer.Server.account;
            int gems = a.Gems;

            GameServer.Server.ClockOffset = TimeSpan.FromDays(7);
            Reopen();
            Assert.Equal("HOME", Run("scene"));
            string home = Screen();
            Assert.Contains("LastWeekPointNum : " + score, home);
            Assert.Contains("LastWeekRankNum : 1", home);
            Assert.Contains("ItemNum : x10", home);
            Assert.Equal(gems + 10 + 5, a.Gems);   // the incentive and the new day's login bonus

            Reopen();
            Assert.Equal("HOME", Run("scene"));
            Assert.DoesNotContain("LastWeekPointNum", Screen());
            Assert.Equal(gems + 15, a.Gems);
        }

        /// <summary>J59: a lone weak leader against stage 1-1 loses; the result counts as a loss and adds nothing to the ranking score.</summary>
        [Fact]
        public void ALostBattleCountsAsALoss()
        {
            StartWithDeck(cards: new[] { 1 });
            long score = RankingScore();
            OpenStage();
            Run("tap StartBattle");
            Fight(40);
            Assert.Equal(BattleDefine.Result.LOSE, BattleFieldController.getComponent().result);
            Run("tap 60_Battle");
            var row = Stage11();
            Assert.Equal(new[] { 0, 1 }, new[] { row.win_count, row.lose_count });
            Assert.Equal(score, RankingScore());
        }

        /// <summary>J62: after a win the result scene shows the exp and the user's level-up, the clear reward's dialog and a dropped seed as the code computed them, and the account holds them; Next opens the map with the stage marked cleared.</summary>
        [Fact]
        public void WonResultSceneShowsGainsAndLeavesForTheClearedMap()
        {
            StartWithDeck(cards: new[] { 1 }, strong: Strong);
            var a = GameServer.Server.account;
            a.user.exp = 15;   // 5 short of level 2
            int gems = a.Gems;
            OpenStage();
            Run("tap StartBattle");
            Fight(40);
            Assert.Equal(BattleDefine.Result.WIN, BattleFieldController.getComponent().result);
            Run("tap 60_Battle");
            Run("wait 20");
            Assert.Equal("BATTLE_RESULT", Run("scene"));
            string result = Screen();
            Assert.Contains("GetPlayerExpNum : +10EXP", result);
            Assert.Contains("PlayerLvNum : 2", result);
            Assert.Contains("WaterNum : " + a.user.water, result);
            Assert.Contains("Title : Stage achievement ", result);
            Assert.Equal(gems + 1, a.Gems);
            var seeds = BattleData.instance.reward.reward.dropSeedList;
            Run("tap OkSmall");
            Run("tap ResultReward/Next");
            if (seeds.Count > 0)
            {
                Assert.Contains("WordsText : Result get seed: ", Screen());
                Assert.True(a.seeds[seeds[0].seedId] > 0);
                Run("tap SeedImage");
                Run("wait 1");
                Run("tap SeedImage");
            }
            Run("wait 10");
            Assert.Equal("BATTLE", Run("scene"));
            Run("tap AreaIconBattleField");
            Assert.NotNull(Player.Game.Resolve("0001/ClearIcon"));
            Assert.Contains("StageName : Stage 1-2", Screen());
        }

        /// <summary>The strong deck, stages 1-2 and 1-3 open; the map open.</summary>
        void StartAtAreasLastStage()
        {
            StartWithDeck(cards: new int[0], strong: Strong);
            foreach (int stage in new[] { 2, 3 }) GameServer.Server.account.questsPer.Add(new DbClearData { world_id = 1, area_id = 1, stage_id = stage });
            Reopen();
            Run("tap Battle");
        }

        /// <summary>J59: the last turn of a stage's turn limit (stage 1-3: 20 turns, shown on the field) ends in a loss when the player's turn ends.</summary>
        [Fact]
        public void TheTurnLimitRunningOutIsALoss()
        {
            StartAtAreasLastStage();
            Run("tap AreaIconBattleField");
            Run("tap 0003/SelectStageItemBg");
            Run("tap StartBattle");
            Assert.Contains("TurnNum : 20", Screen());
            var deck = (BattleDeckPlayer)BattleFieldController.getComponent().playerDeck;
            deck.turnLimit = 1;   // the 20th turn
            Turn(moveOnly: true);
            Run("wait 10");
            Assert.Equal(BattleDefine.Result.LOSE, BattleFieldController.getComponent().result);
        }

        /// <summary>J54, J62: winning an area's last stage opens the next area: back on the map it shows, and its stage list opens.</summary>
        [Fact]
        public void WinningAnAreasLastStageOpensTheNextArea()
        {
            StartAtAreasLastStage();
            Assert.DoesNotContain("Area002", Screen());
            Run("tap AreaIconBattleField");
            Run("tap 0003/SelectStageItemBg");
            Run("tap StartBattle");
            Fight(40);
            Assert.Equal(BattleDefine.Result.WIN, BattleFieldController.getComponent().result);
            foreach (var command in new[] { "tap 60_Battle", "wait 20", "tap OkSmall", "tap ResultReward/Next", "tap SeedImage", "wait 1", "tap SeedImage", "wait 10" }) Run(command);
            Assert.Equal("BATTLE", Run("scene"));
            Run("tap Area002");
            Assert.Contains("CaptionSelectStage : Pest Woods", Screen());
            Assert.Contains("StageName : Stage 2-1", Screen());
        }

        /// <summary>J59: past the penalty turn without an attack (for a user above the penalty level) every living card takes the same penalty damage (or falls); when it fells both leaders the battle is a draw, and the result counts one.</summary>
        [Fact]
        public void APenaltyThatFellsBothLeadersIsADraw()
        {
            StartWithDeck(cards: new int[0], strong: Strong);
            GameServer.Server.account.user.exp = 100000;
            Reopen();
            OpenStage();
            Run("tap StartBattle");
            Assert.True(WaitForPlayerTurn());
            var bc = BattleFieldController.getComponent();
            bc.penalty.penaltyCount = BattleDefine.PENALTY_TURN - 1;
            bc.playerDeck.leader.hp = 1;
            bc.enemyDeck.leader.hp = 1;
            var others = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(bc.charaList, c => c.isAlive && c != bc.playerDeck.leader && c != bc.enemyDeck.leader));
            var before = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(others, c => c.hp));
            Turn(moveOnly: true);
            Run("wait 10");
            Assert.Equal(BattleDefine.Result.DRAW, bc.result);
            // the same damage to each, a card with less hp left felled
            var lost = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(others, (c, i) => before[i] - c.hp));
            int damage = System.Linq.Enumerable.Max(lost);
            Assert.True(damage > 0);
            Assert.Equal(System.Linq.Enumerable.Select(before, hp => Math.Min(hp, damage)), lost);
            Run("tap 60_Battle");
            var row = Stage11();
            Assert.Equal(1, row.draw_count);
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
            WaitForPlayerTurn();
            Run("tap BattleHeaderMenu/Withdraw");
            Assert.Contains("Body : Battle field warning escape.", Screen());
            Run("tap YesNo/NoSmall");
            Assert.True(bc.GetComponent<PhaseSelectAction>().enabled);
            Run("tap BattleHeaderMenu/Withdraw");
            Run("tap YesNo/YesSmall");
            Assert.Equal(BattleDefine.Result.ESCAPE, bc.result);
            Run("wait 5");
            Run("tap 60_Battle");
            var row = Stage11();
            Assert.Equal(1, row.lose_count);
        }

        /// <summary>J3: a battle left at the player's turn is offered again at the title; Yes opens the field at that turn.</summary>
        [Fact]
        public void TitleResumesASavedBattle()
        {
            StartWithDeck();
            OpenStage();
            Run("tap StartBattle");
            WaitForPlayerTurn();
            var saved = BattleData.instance.saveData;
            string turn = saved.state + "/" + saved.playerMana + "/" + saved.enemyMana;
            Reopen();
            Assert.Contains("Body : Return to the unfinished battle?", Screen());
            Run("tap YesNo/YesSmall");
            Assert.Equal("BATTLE_FIELD", Run("scene"));
            Run("wait 10");
            var bc = BattleFieldController.getComponent();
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
