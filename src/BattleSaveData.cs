using System.IO;
using System.Collections.Generic;
using MsgPack;

/// <summary>
/// 戦闘途中データ
/// Kept in GlobalDefine.battleSaveFilePath (msgpack, like SaveManager) so that a battle left
/// unfinished can be resumed from the title. state holds a BattleDefine.SavePoint as an int.
/// </summary>
public class BattleSaveData
{
	public int state;
	public int turnLimit;
	public int playerMana;
	public int enemyMana;
	public int penaltyCount;
	public int initialSeed;
	public int randomCount;
	public int actorBattlePosId;
	public int targetIndex;
	public int[] disabledCards;
	public FixedEnemyTableData.Param enemyDeck;
	public List<BattleSaveChara> cards = new List<BattleSaveChara>();

	/// <summary>
	/// Returns the saved card of that battleId, or null when that card was not saved.
	/// </summary>
	public BattleSaveChara getChara(int battleId)
	{
		for (int i = 0; i < cards.Count; i++)
		{
			if (cards[i].battleId == battleId)
			{
				return cards[i];
			}
		}
		return null;
	}

	public void save()
	{
		ObjectPacker packer = new ObjectPacker();
		byte[] data = packer.Pack(this);
		File.WriteAllBytes(GlobalDefine.battleSaveFilePath, data);
	}

	/// <summary>
	/// Without a save file the data stays as it is (NONE after reset).
	/// </summary>
	public void load()
	{
		if (!File.Exists(GlobalDefine.battleSaveFilePath))
		{
			return;
		}
		ObjectPacker packer = new ObjectPacker();
		byte[] data = File.ReadAllBytes(GlobalDefine.battleSaveFilePath);
		BattleSaveData saved = packer.Unpack<BattleSaveData>(data);
		state = saved.state;
		turnLimit = saved.turnLimit;
		playerMana = saved.playerMana;
		enemyMana = saved.enemyMana;
		penaltyCount = saved.penaltyCount;
		initialSeed = saved.initialSeed;
		randomCount = saved.randomCount;
		actorBattlePosId = saved.actorBattlePosId;
		targetIndex = saved.targetIndex;
		disabledCards = saved.disabledCards;
		enemyDeck = saved.enemyDeck;
		cards = (saved.cards != null) ? saved.cards : new List<BattleSaveChara>();
	}

	/// <summary>
	/// セーブデータをクリアする: back to NONE, in memory and in the file, so that the title no
	/// longer offers to resume.
	/// </summary>
	public void reset()
	{
		state = (int)BattleDefine.SavePoint.NONE;
		turnLimit = 0;
		playerMana = 0;
		enemyMana = 0;
		penaltyCount = 0;
		initialSeed = 0;
		randomCount = 0;
		actorBattlePosId = 0;
		targetIndex = 0;
		disabledCards = null;
		enemyDeck = null;
		cards.Clear();
		save();
	}
}
