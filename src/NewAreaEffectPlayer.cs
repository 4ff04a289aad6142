/*
 * Plays the new-area reveal on the battle map. playEffect takes the new area ids from the save
 * data and, one area at a time, pans the area-select screen to it, plays the aura on it and then
 * the cut-in, waiting for each step to finish. The id list is then cleared and saved, and the fade
 * collider stays on for the whole run. Every area is found by the path
 * SelectArea/Area/AreaNNN/AreaIcon.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NewAreaEffectPlayer : MonoBehaviour
{
    public NewAreaAuraEffect m_AuraEffect;
    public NewAreaCutinEffect m_CutinEffect;
	BattleMapController m_BattleMapController;
	AudioPlayer m_AudioPlayer;

	public BattleMapController battleMapController
	{
		get{ return m_BattleMapController; }
	}

	public void Awake()
	{
		m_BattleMapController = GameObject.Find("BattleMap").GetComponent<BattleMapController>();
		m_AudioPlayer = AudioPlayer.findComponent();
	}

	public IEnumerator playEffect()
	{
		calvonor.SingletonMono<Fade>.instance.isCollider = true;
		var saveData = calvonor.SingletonMono<SaveManager>.instance;
		var questPlayData = saveData.questPlayData;
		var areaIdList = questPlayData.newAreaIdList;
		foreach( int areaId in areaIdList )
		{
			yield return StartCoroutine( moveCameraToAreaPos(areaId) );
			yield return StartCoroutine( playAuraEffect(areaId) );
			yield return StartCoroutine( playCutinEffect() );
		}
		questPlayData.newAreaIdList.Clear();
		saveData.save();
        
		calvonor.SingletonMono<Fade>.instance.isCollider = false;
	}

	public void hideTargetArea( int areaId )
	{
		// Area id 7 gives "SelectArea/Area/Area007/AreaIcon"; the AreaNNN parent is deactivated,
		// not the icon itself.
		string areaObjPath = "SelectArea/Area/Area"+areaId.ToString("000")+"/AreaIcon";
		Transform target = battleMapController.areaSelectScreen.transform.FindChild( areaObjPath );
		if( target == null ){
			Debug.LogError("Not Found Such AreaObjct:"+areaObjPath);
			return;
		}
		target.parent.gameObject.SetActive(false);
	}

	public IEnumerator moveCameraToAreaPos( int areaId )
	{
		string areaObjPath = "SelectArea/Area/Area"+areaId.ToString("000")+"/AreaIcon";
		Transform target = battleMapController.areaSelectScreen.transform.FindChild( areaObjPath );
		if( target == null ){
			Debug.LogError("Not Found Such AreaObjct:"+areaObjPath);
			yield break;
		}
		// Adds the icon's local position to its parent's to place it within the area container,
		// then raises it 50 units before panning for 1.0f.
		Vector3 targetPos = target.localPosition + target.parent.localPosition + Vector3.up*50;
		yield return StartCoroutine( battleMapController.areaSelectScreen.moveToTargetPos(targetPos, 1.0f) );
	}

	public IEnumerator playAuraEffect( int areaId )
	{
		string areaObjPath = "SelectArea/Area/Area"+areaId.ToString("000")+"/AreaIcon";
		Transform target = battleMapController.areaSelectScreen.transform.FindChild( areaObjPath );
		if( target == null ){
			Debug.Log("Not Found Such Area : "+ areaObjPath );
			yield break;
		}
		// The icon's world position is turned into the battle map's local space before its x and y
		// go to the effect.
		Vector3 pos = m_BattleMapController.transform.InverseTransformPoint(target.transform.position);
		// The AreaNNN parent is the object hideTargetArea deactivates, so the aura's showIcon
		// turns it back on.
		m_AuraEffect.targetAreaObj = target.parent.gameObject;
		m_AuraEffect.playEffect( pos.x, pos.y, "run" );
		m_AudioPlayer.playSE( "ji_quest_newarea1", false );
		// yield return 0 waits one frame between checks.
		while( m_AuraEffect.isPlaying() ){
			yield return 0;
		}
	}

	public IEnumerator playCutinEffect()
	{
		m_CutinEffect.playEffect( "run" );
		m_AudioPlayer.playSE( "ji_quest_newarea2", false );
		while( m_CutinEffect.isPlaying() ){
			yield return 0;
		}
	}
}
