using System.Collections.Generic;

/// <summary>
/// 戦闘途中データのキャラ: a snapshot of one BattleChara, restored by BattleDeck.restore.
/// </summary>
public class BattleSaveChara
{
	public int battleId;
	public int hp;
	public int baseHp;
	public int attack;
	public int baseAttack;
	public int battlePosId;
	public int skillCost;
	public int skillPriority;
	public bool isPromoted;
	public bool[] baseMoves;
	/// <summary>
	/// One SkillStackBase.toSaveString() per stack skill the card holds.
	/// </summary>
	public List<string> stackSkill = new List<string>();

	// For msgpack.
	public BattleSaveChara()
	{
	}

	public BattleSaveChara(BattleChara chara)
	{
		battleId = chara.battleId;
		hp = chara.hp;
		baseHp = chara.baseMaxHp;
		attack = chara.attack;
		baseAttack = chara.baseAttack;
		battlePosId = chara.battlePosId;
		if (chara.skillNative != null)
		{
			skillCost = chara.skillNative.changeCost;
		}
		skillPriority = chara.skillPriority;
		isPromoted = chara.isPromoted;
		baseMoves = (bool[])chara.baseMoves.Clone();
		for (int i = 0; i < chara.stackSkillList.Count; i++)
		{
			stackSkill.Add(chara.stackSkillList[i].toSaveString());
		}
	}
}
