using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The battle save (BattleData.saveData, the file GlobalDefine.battleSaveFilePath): a battle
    /// saved at a turn comes back after a restart with the same units, mana and turn, and each save
    /// point tells the battle field where to resume. The engine runs an empty scene.
    /// </summary>
    [Collection("engine")]
    public class BattleTests : IDisposable
    {
        readonly string m_Data = Path.Combine(Path.GetTempPath(), "battle-" + Guid.NewGuid().ToString("N"));

        /// <summary>A unit as the battle field holds it after initializeAttack: its stack list exists.</summary>
        class Unit : BattleCharaPlayer
        {
            protected override void Awake()
            {
                base.Awake();
                m_StackSkillList = new List<SkillStackBase>();
            }
        }

        public void Dispose()
        {
            Engine.Shutdown();
            try { Directory.Delete(m_Data, true); } catch (IOException) { }
        }

        /// <summary>Starts (or restarts) the game on the same data folder, as the title does: the save is loaded.</summary>
        BattleData Restart()
        {
            Directory.CreateDirectory(m_Data);
            string table = Path.Combine(m_Data, "scenes.json");
            File.WriteAllText(table, "[{\"name\":\"EMPTY\",\"objects\":[]}]");
            Engine.Start(m_Data, table);
            BattleData battle = BattleData.instance;
            battle.saveData.load();
            return battle;
        }

        static Unit MakeUnit(int battleId, int posId, int hp, int attack, bool promoted)
        {
            Unit unit = new GameObject("Chara" + battleId).AddComponent<Unit>();
            unit.battleId = battleId;
            unit.battlePosId = posId;
            unit.baseMaxHp = 300;
            unit.hp = hp;
            unit.baseAttack = 40;
            unit.attack = attack;
            unit.isPromoted = promoted;
            unit.skillPriority = battleId + 1;
            unit.baseMoves = new bool[] { true, false, true, false, false, false, true, false, true };
            return unit;
        }

        [Fact]
        public void ABattleSavedAtATurnLoadsBackWithTheSameUnitsManaAndTurn()
        {
            BattleData battle = Restart();
            Assert.False(battle.isSaveExist);

            // What BattleFieldController.save(START_TURN) stores at the start of the player's turn.
            BattleSaveData save = battle.saveData;
            save.state = (int)BattleDefine.SavePoint.START_TURN;
            save.turnLimit = 7;
            save.playerMana = 3;
            save.enemyMana = 5;
            save.penaltyCount = 1;
            save.initialSeed = 1234;
            save.randomCount = 42;
            save.disabledCards = new[] { 6 };
            save.enemyDeck = new FixedEnemyTableData.Param { deckId = 2, deckName = "Enemy deck", leaderIndex = 1, cardId = new[] { 11, 12, 0, 0, 0, 0 } };
            save.cards.Clear();
            save.cards.Add(new BattleSaveChara(MakeUnit(0, 7, 120, 55, true)));
            save.cards.Add(new BattleSaveChara(MakeUnit(10, 2, 0, 40, false)));
            save.save();

            battle = Restart();
            save = battle.saveData;
            Assert.True(battle.isSaveExist);
            Assert.True(battle.isSaveSeed);
            Assert.True(battle.isRestoreSave);
            Assert.Equal((int)BattleDefine.SavePoint.START_TURN, save.state);
            Assert.Equal(7, save.turnLimit);
            Assert.Equal(3, save.playerMana);
            Assert.Equal(5, save.enemyMana);
            Assert.Equal(1, save.penaltyCount);
            Assert.Equal(1234, save.initialSeed);
            Assert.Equal(42, save.randomCount);
            Assert.Equal(new[] { 6 }, save.disabledCards);
            Assert.Equal("Enemy deck", save.enemyDeck.deckName);
            Assert.Equal(new[] { 11, 12, 0, 0, 0, 0 }, save.enemyDeck.cardId);

            BattleSaveChara player = save.getChara(0);
            Assert.Equal(7, player.battlePosId);
            Assert.Equal(120, player.hp);
            Assert.Equal(300, player.baseHp);
            Assert.Equal(55, player.attack);
            Assert.Equal(40, player.baseAttack);
            Assert.True(player.isPromoted);
            Assert.Equal(1, player.skillPriority);
            Assert.Equal(new bool[] { true, false, true, false, false, false, true, false, true }, player.baseMoves);
            Assert.Empty(player.stackSkill);
            BattleSaveChara enemy = save.getChara(10);
            Assert.Equal(2, enemy.battlePosId);
            Assert.Equal(0, enemy.hp);
            Assert.Null(save.getChara(1));
        }

        [Fact]
        public void EachSavePointResumesAtItsStepAndAFinishedBattleIsNotOffered()
        {
            BattleData battle = Restart();
            // [save point, a save exists, its seed is replayed, the decks are restored]
            var points = new[] {
                (BattleDefine.SavePoint.SELECT_GAME, true, false, false),
                (BattleDefine.SavePoint.START_GAME, true, true, false),
                (BattleDefine.SavePoint.START_TURN, true, true, true),
                (BattleDefine.SavePoint.SELECT_ACTION, true, true, true),
            };
            foreach (var (point, exists, seed, restore) in points)
            {
                battle.saveData.state = (int)point;
                battle.saveData.save();
                battle = Restart();
                Assert.Equal((int)point, battle.saveData.state);
                Assert.Equal(exists, battle.isSaveExist);
                Assert.Equal(seed, battle.isSaveSeed);
                Assert.Equal(restore, battle.isRestoreSave);
            }

            // The result screen clears the save; the title then offers nothing.
            battle.saveData.reset();
            battle = Restart();
            Assert.False(battle.isSaveExist);
        }
    }
}
