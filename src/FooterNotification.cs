/*
 * Drives the red alert icons on the footer menu buttons. Awake caches six icon sprites under
 * FooterMenu and hides them all. Callers then refresh the home, farm and character icons through
 * the public update methods, and each of those returns without touching its icon while the
 * tutorial check is true. The home check reads unread notices, then unreceived presents, then
 * clearable missions through the MissionNotification added here. The farm check compares growth
 * plots with the current time, and the character check walks the card book against the card and
 * level tables.
 */
using UnityEngine;

public class FooterNotification : MonoBehaviour
{
   private MissionNotification m_Mission;
   private UISprite HomeAlert;
   private UISprite BattleAlert;
   private UISprite CharaAlert;
   private UISprite ShopAlert;
   private UISprite GachaAlert;
   private UISprite FarmAlert;
   
   private void Awake()
   {
      // Added to this same object, so the MissionType checker components it creates while checking
      // also live on the footer object.
      m_Mission = gameObject.AddComponent<MissionNotification>();
      
      Transform menuTransform = transform.FindChild("FooterMenu");
      
      HomeAlert = menuTransform.FindChild("HomeAlert/AlertIcon").GetComponent<UISprite>();
      BattleAlert = menuTransform.FindChild("BattleAlert/AlertIcon").GetComponent<UISprite>();
      CharaAlert = menuTransform.FindChild("CharaAlert/AlertIcon").GetComponent<UISprite>();
      ShopAlert = menuTransform.FindChild("ShopAlert/AlertIcon").GetComponent<UISprite>();
      GachaAlert = menuTransform.FindChild("GachaAlert/AlertIcon").GetComponent<UISprite>();
      FarmAlert = menuTransform.FindChild("FarmAlert/AlertIcon").GetComponent<UISprite>();
      
      // Icons start hidden, and only the update methods below turn any of them on again.
      HomeAlert.enabled = false;
      BattleAlert.enabled = false;
      CharaAlert.enabled = false;
      ShopAlert.enabled = false;
      GachaAlert.enabled = false;
      FarmAlert.enabled = false;
   }
   
   
   public void updateHomeIcon()
   {
      // During the tutorial the icon keeps whatever state it already had, which right after Awake
      // is hidden.
      if(isTutorial){
         return;
      }
      
      HomeAlert.enabled = checkHome();
   }
   
   public void updateFarmIcon(){
      if(isTutorial){
           return;
      }
      
      FarmAlert.enabled = isHarvest;
   }
   
   public void updateCharaIcon(){
      if(isTutorial){
         return;
      }
      
      bool isAvailable = checkAllAvailableCollectionReward();
      CharaAlert.enabled = isAvailable;
   }
   
   
   /// <summary>
   /// Tests three sources in order and stops at the first one that is true. The mission scan, which
   /// adds and destroys components, therefore runs only when there are no unread notices and no
   /// unreceived presents.
   /// </summary>
   private bool checkHome()
   {
      bool isAvailable = false;
      
      //(OK説明警告) ①お知らせに未読がある なら true
      isAvailable = isNoticeNotOpen;
      if(isAvailable){
         return isAvailable;
      }
      
      //(OK説明警告) ②プレゼントに未受取がある なら true
      isAvailable = isPresentNotReceived;
      if(isAvailable){
         return isAvailable;
      }
      
      //(OK説明警告) ③ミッションにクリアできるものがある
      isAvailable = m_Mission.checkClear();
      return isAvailable;
   }
   
   private bool isNoticeNotOpen{
      get{
         return ServerData.instance.noticeData.unReadNum > 0;
      }
   }
   
   private bool isPresentNotReceived{
      get{
         return ServerData.instance.presentBox.notReceiveNum > 0;
      }
   }
   
   private bool isHarvest{
      get{
         GrowthHolder holder = ServerData.instance.userGrowthData;
         System.DateTime now = TimeManager.instance.now;
         
         // A plot counts as ready when it is purchased, holds a seed (seedId not 0), and now is at
         // or past its endTime. Compare returns 0 when the two times are equal, so a plot that
         // ends exactly now already counts.
         for(int GrowthId=0; GrowthId<holder.growthList.Count; GrowthId++){
            if(!holder.growthList[GrowthId].isPurchased){
               continue;
            }
            if(holder.growthList[GrowthId].seedId == 0 ){
               continue;
            }
            if(System.DateTime.Compare(now, holder.growthList[GrowthId].endTime)>=0){
               return true;
            }
         }
         
         return false;
      }
   }  
   
   private bool checkAllAvailableCollectionReward()
   {
      CardBookHolder cardBookHolder = ServerData.instance.userCardBookData;
      
      // Entries already at DONE are skipped. The first remaining card that qualifies ends the scan
      // with true, and an empty list gives false.
      for(int cardBookId=0; cardBookId<cardBookHolder.cardBookList.Count; cardBookId++){
         CardBookData cardBookData = cardBookHolder.cardBookList[cardBookId];
         
         if(cardBookData.rewardState == (int)GlobalDefine.CardBookRewardState.DONE){
            continue;
         }
         
         //現在の武将の状態で武将レベルが収集ボーナスの解放武将レベル以上ならtrueを返す
         if(checkAvailableCollectionRewardImpl(cardBookData)){
            return true;
         }
      }
      
      return false;
   }
   
   
   private bool checkAvailableCollectionRewardImpl(CardBookData cardbookData)
   {
      try
      {
         FixedCardData.Param tableParam = FixedData.instance.cardData.findFromCardId(cardbookData.cardId);
         
         if(!tableParam.isReleased){
            return false;
         }
         
         // The level is worked out from the card's recorded maxExp on its level curve, bounded by
         // the card's levelCap. The reward opens once that level reaches initialLimitLevel.
         int cardCurrentLevel = FixedData.instance.levelCurveData.getCurrentLevel(
                                 tableParam.levelCurveId,
                                 cardbookData.maxExp,
                                 tableParam.levelCap);
                                 
         if(cardCurrentLevel < tableParam.initialLimitLevel){
            return false;
         }
         
         return true;
      }
      catch(UnityException e)
      {
         // Only UnityException is caught here; it is logged and that card counts as not ready. Any
         // other exception leaves the method.
         Debug.LogError(e);
         return false;
      }
   }
   
   
   private bool isTutorial
   {
      get{
         int tutorialProgress = ServerData.instance.userData.tutorialProgress;
         
         // The tutorial counts as ongoing while the 0x0080 bit of the progress value is clear. For
         // example, progress 0x007F gives true and 0x0080 gives false.
         return (tutorialProgress & 0x0080) == 0;
      }
   }
}
