using UnityEngine;

/// <summary>
/// LWF skill mana.
/// マナエフェクトを制御するよ
/// </summary>
public class LWFSkillMana : LWFSkillSimple {
	// マナエフェクトのオブジェクト
	private GameObject	m_Mana;
	
	public GameObject	mana{
		set{ m_Mana = value; }
	}
	
	// マナエフェクトを無効にする
	private void lwfEvent_HideIcon(){
		// The mana object is optional, so both events do nothing until it is set.
		if( m_Mana != null ) {
			m_Mana.SetActive ( false );
		}
	}
	
	// マナエフェクトを有効にする
	private void lwfEvent_ShowIcon(){
		if( m_Mana != null ) {
			m_Mana.SetActive ( true );
		}
	}
}
