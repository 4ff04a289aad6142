/*
 * Targets the skill's own actor. select() builds a one-element list holding skill.actor, and
 * getTarget and getTargetList read that list, so select must run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Target select actor.
/// </summary>
public class TargetSelectActor : TargetSelectBase {

	private List<BattleChara>	m_TargetList;

	public override IEnumerator select(){
		createList();
		
		yield break;
	}
	
	public override BattleChara getTarget(){
		return m_TargetList[0];
	}
	
	public override List<BattleChara> getTargetList(){
		return m_TargetList;
	}
	
	private void createList(){
		m_TargetList = new List<BattleChara>();
		m_TargetList.Add ( skill.actor );
	}
}
