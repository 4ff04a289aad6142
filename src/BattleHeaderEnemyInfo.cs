/*
 * Fills the enemy's mana icon array in reverse: element i uses the icon numbered MANA_MAX - i,
 * written as two digits, so element 0 is the highest-numbered icon.
 */
using UnityEngine;

public class BattleHeaderEnemyInfo : BattleHeaderUserInfo
{
	protected override void Awake()
	{
		base.Awake();
		
		m_ManaObj = new GameObject[BattleDefine.MANA_MAX];
		for (int i = 0; i < BattleDefine.MANA_MAX; i++)
		{
			m_ManaObj[i] = transform.FindChild("EnemyManaIcon" + (BattleDefine.MANA_MAX - i).ToString("00") + "/EnemyManaIconOn").gameObject;
		}
	}
}
