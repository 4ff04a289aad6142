/*
 * Reports whether any shown mission can be cleared. Daily missions are checked first, and fixed
 * missions only when no daily one clears. For each shown entry, the checker component named
 * MissionType plus its three-digit type id is fetched or added by name, given the mission, and
 * asked. All checker components are destroyed after every checkClear.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionNotification : MonoBehaviour {
   public bool checkClear()
   {
      bool isAvailable = false;
      
      isAvailable = checkClearDaily();
      if(!isAvailable){
         isAvailable = checkClearMission();
      }
      
      destroyComponents();
      
      return isAvailable;
   }
   
   
   private bool checkClearMission()
   {
      List<FixedMissionData.Param> tableParam = FixedData.instance.missionData.findOrderMission();
      
      foreach(FixedMissionData.Param item in tableParam){
         if(!item.isShow()){
            continue;
         }
         
         // Type 5 gives MissionType005. Missions that share a type reuse one component, with
         // setData called again for each mission.
         string missionTypeScriptName = "MissionType"+item.missionTypeId.ToString("000");
         MissionTypeBase missionTypeScript = gameObject.GetComponent(missionTypeScriptName) as MissionTypeBase;
         
         if(missionTypeScript == null){
            missionTypeScript = gameObject.AddComponent(missionTypeScriptName) as MissionTypeBase;
         }
         
         missionTypeScript.setData(GlobalDefine.MissionOrderType.FIXED,
                                   item.missionId);
                                   
         if(missionTypeScript.checkClear()){
            return true;
         }
      }
      
      
      return false;
   }
   
   private bool checkClearDaily()
   {
      List<FixedDailyMissionData.Param> tableParam = FixedData.instance.dailyMissionData.findOrderMission();
      
      foreach(FixedDailyMissionData.Param item in tableParam){
         if(!item.isShow()){
            continue;
         }
         
         string missionTypeScriptName = "MissionType"+item.missionTypeId.ToString("000");
         MissionTypeBase missionTypeScript = gameObject.GetComponent(missionTypeScriptName) as MissionTypeBase;
         
         if(missionTypeScript == null){
            missionTypeScript = gameObject.AddComponent(missionTypeScriptName) as MissionTypeBase;
         }
         
         missionTypeScript.setData(GlobalDefine.MissionOrderType.DAILY,
                                   item.missionId);
         
         if(missionTypeScript.checkClear()){
            return true;
         }
      }
      
      return false;
   }
   
   private void destroyComponents()
   {
      MissionTypeBase[] missionTypeClasses = gameObject.GetComponents<MissionTypeBase>();
      for(int i=0; i<missionTypeClasses.Length; i++){
         // Unity's Destroy takes effect at the end of the frame, so the components still exist for
         // the rest of it.
         Destroy(missionTypeClasses[i]);
      }
   }
}
