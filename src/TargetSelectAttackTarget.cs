/*
 * Targets the card at the actor's deck targetIndex. select() rebuilds a one-element list from
 * getExistCardData, and getTarget and getTargetList read that list, so select must run before
 * them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Target select attack target.
/// </summary>
public class TargetSelectAttackTarget : TargetSelectBase {
	
	private List<BattleChara>	m_TargetList;
	
	public override IEnumerator select(){
		m_TargetList = new List<BattleChara>();
		m_TargetList.Add ( battleController.getExistCardData ( skill.actor.deck.targetIndex ) );
		
		yield break;
	}
	
	public override BattleChara getTarget(){
		return m_TargetList[0];
	}
	
	public override List<BattleChara> getTargetList(){
		return m_TargetList;
	}
}
