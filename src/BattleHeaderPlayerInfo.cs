/*
 * Fills the player's mana icon array in order: element i uses the icon numbered i + 1, written as
 * two digits, so element 0 is "PlayerManaIcon01".
 */
using UnityEngine;

public class BattleHeaderPlayerInfo : BattleHeaderUserInfo
{
	protected override void Awake()
	{
		base.Awake();
		
		m_ManaObj = new GameObject[BattleDefine.MANA_MAX];
		for (int i = 0; i < BattleDefine.MANA_MAX; i++)
		{
			m_ManaObj[i] = transform.FindChild("PlayerManaIcon" + (i+1).ToString("00") + "/PlayerManaIconOn").gameObject;
		}
	}
}
