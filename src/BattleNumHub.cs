/*
 * Holds five BattleNum generators, for damage, stat up, stat down, HP up and HP down, and exposes
 * each through a read-only property.
 */
using UnityEngine;

public class BattleNumHub : MonoBehaviour {
	public BattleNum m_BattleNumDamage;
	public BattleNum m_BattleNumUp;
	public BattleNum m_BattleNumDown;
	public BattleNum m_BattleNumHpUp;
	public BattleNum m_BattleNumHpDown;

	public BattleNum Damage {
		get { return m_BattleNumDamage; }
	}

	public BattleNum Up {
		get { return m_BattleNumUp; }
	}

	public BattleNum Down {
		get { return m_BattleNumDown; }
	}

	public BattleNum HpUp {
		get { return m_BattleNumHpUp; }
	}

	public BattleNum HpDown {
		get { return m_BattleNumHpDown; }
	}
}
