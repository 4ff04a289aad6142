/*
 * Confirmation dialog for a gacha pull. showDialog records the gacha id and pattern type, fills in
 * the title, text, price and held amount for that pattern, and switches between gem and ticket
 * icons. The OK button then sends gem patterns and free patterns to separate checks. A gem pull
 * with too few coins opens the coin error dialog through the GachaController, and a pull blocked
 * by card capacity opens the shared small confirm dialog. Otherwise the controller's StartGacha is
 * called, so gachaController must be set before OK is pressed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GachaConfirmDialog : MonoBehaviour {
   private UILabel m_GachaName;
   private UILabel m_DialogText;
   private UILabel m_GachaPrice;
   private UILabel m_Coin;
   private UIButton m_GachaButton;
   private UIButton m_CloseButton;
   
   /// <summary>
   /// Collider added to the UnselectableArea child; clicking it closes the dialog the same way the
   /// close button does.
   /// </summary>
   private OutOfAreaCollider m_OutOfAreaColl;
   
   private GachaController m_GachaController;
   
   /// <summary>
   /// coin and price are captured in showDialog and compared later in selectGachaForGem, so coin is
   /// the amount held when the dialog opened, not when OK is pressed.
   /// </summary>
   private int coin;
   private int price;
   private int m_GachaId;
   private int m_GachaType;
   
   private List<Transform> m_GemIcons;
   private List<Transform> m_TicketIcons;
   
   private Item1100 m_GachaTicket;
   
   public GachaController gachaController{
      set{
         m_GachaController = value;
      }
   }
   
   public int gachaId{
      get{
         return m_GachaId;
      }
   }
   
   public int gachaType{
      get{
         return m_GachaType;
      }
   }
   
   private void Awake()
   {
      m_GachaName= transform.FindChild("Title").GetComponent<UILabel>();
      m_DialogText = transform.FindChild("ExplainText").GetComponent<UILabel>();
      m_GachaPrice = transform.FindChild("PriceNum").GetComponent<UILabel>();
      m_Coin = transform.FindChild("HavingNum").GetComponent<UILabel>();
      m_GachaButton = transform.FindChild("GachaOk").GetComponent<UIButton>();
      m_CloseButton = transform.FindChild("Close").GetComponent<UIButton>();
      
      
      m_GemIcons = new List<Transform>();
      m_TicketIcons = new List<Transform>();
      
      // Only direct children named exactly coinIcon or TicketIcon are collected; nested objects
      // are not searched.
      for(int i=0; i<transform.childCount; i++){
         Transform childTransform = transform.GetChild(i);
         
         if(childTransform.name == "coinIcon"){
            m_GemIcons.Add(childTransform);
         }
         
         else if(childTransform.name == "TicketIcon"){
            m_TicketIcons.Add(childTransform);
         }
      }
      
      // The havingNum of this added Item1100 component is shown as the held count for the free
      // patterns.
      m_GachaTicket = gameObject.AddComponent<Item1100>();
      
      Transform outOfAreaComponent = transform.FindChild("UnselectableArea");
      m_OutOfAreaColl = outOfAreaComponent.gameObject.AddComponent<OutOfAreaCollider>();
   }
   
   
   private void Start()
   {
      EventDelegate.Set(m_GachaButton.onClick,
                    () => {
                        selectGacha();
                        // SE再生
                        CommonSEPlayer.findComponent().playTap();
                     });
                     
      EventDelegate.Set(m_CloseButton.onClick,
                    () => {
                        hideDialog();
                        // SE再生
                        CommonSEPlayer.findComponent().playCancel();
                     });
                     
      // Clicking outside the dialog behaves like the close button, including the cancel sound.
      m_OutOfAreaColl.onClick = () => {
                                       hideDialog();
                                       // SE再生
                                       CommonSEPlayer.findComponent().playCancel();
                                    };
   }
   
   
   public void showDialog(DbGachaData i_GachaData,int i_GachaType)
   {
      m_GachaId = i_GachaData.gacha_id;
      m_GachaType = i_GachaType;
      
      coin = ServerData.instance.userData.coin;
      int gachaTicketNum = m_GachaTicket.havingNum;
      
      // Each pattern picks its own fields. The single and seed variants use price, and the multi
      // variants use price_10. The free variants show a price of 1 with the ticket count as the
      // held amount. A type outside these cases leaves the labels and icons from the previous call
      // but still shows the dialog.
      switch(m_GachaType){
      case GlobalDefine.GachaPatternType.SINGLE:
         setDialogText(i_GachaData.price,
                       i_GachaData.title,
                       i_GachaData.dialog_text,
                       coin);
         showGemIcon();
         break;
      
      case GlobalDefine.GachaPatternType.SINGLE_SEED:
         setDialogText(i_GachaData.price,
                       i_GachaData.title_seed,
                       i_GachaData.dialog_text_seed,
                       coin);
         showGemIcon();
         break;

      case GlobalDefine.GachaPatternType.FREE:
         setDialogText(1, /*FreeGachaは無料で回せるのでGemは使用しないはず…*/
                       i_GachaData.title,
                       i_GachaData.dialog_text,
                       gachaTicketNum);
         showTicketIcon();
         break;
      
      case GlobalDefine.GachaPatternType.FREE_SEED:
         setDialogText(1, /*PickUpFreeは無料で回せるのでGemは使用しないはず…*/
                       i_GachaData.title_seed,
                       i_GachaData.dialog_text_seed,
                       gachaTicketNum);
         showTicketIcon();
         break;
         
      case GlobalDefine.GachaPatternType.MULTI:
         setDialogText(i_GachaData.price_10,
                       i_GachaData.title_11,
                       i_GachaData.dialog_text_11,
                       coin);
         showGemIcon();
         break;
      
      case GlobalDefine.GachaPatternType.MULTI_SEED:
         setDialogText(i_GachaData.price_10,
                       i_GachaData.title_seed_11,
                       i_GachaData.dialog_text_seed_11,
                       coin);
         showGemIcon();
         break;
      }
      
      
      gameObject.SetActive(true);
   }
   
   private void setDialogText(int i_Price, string i_Title, string i_Text, int i_HavingItemNum)
   {
      // The price stored here is what selectGachaForGem compares against coin.
      price = i_Price;
      m_GachaName.text = i_Title;
      m_DialogText.text = i_Text;
      m_GachaPrice.text = price.ToString();
      m_Coin.text = i_HavingItemNum.ToString();
   }
   
   public void hideDialog()
   {
      gameObject.SetActive(false);
   }
   
   private void selectGacha()
   {
      // A type that matches none of these cases does nothing, and the dialog stays open.
      switch(m_GachaType){
      
      case GlobalDefine.GachaPatternType.SINGLE:
      case GlobalDefine.GachaPatternType.SINGLE_SEED:
      case GlobalDefine.GachaPatternType.MULTI:
      case GlobalDefine.GachaPatternType.MULTI_SEED:
         selectGachaForGem();
         break;
      
      case GlobalDefine.GachaPatternType.FREE:
      case GlobalDefine.GachaPatternType.FREE_SEED:
         selectGachaForTicket();
         break;
      }
   }
   
   
   private void selectGachaForGem()
   {
      // For example, 30 coins against a price of 50 opens the coin error dialog showing 20 and
      // closes this one.
      if(coin <price){
         m_GachaController.coinErrorDialog.showDialog(price-coin);
         hideDialog();
         
         return;
      }
      
      else if(ServerData.instance.userCardData.isHavingCardMax && m_GachaType == GlobalDefine.GachaPatternType.SINGLE){
         // The capacity dialog opens and this dialog stays open, because the return skips
         // hideDialog.
         showCardCapMaxDialog();
         return;
      }
      
      else if(ServerData.instance.userCardData.cardNum+11 
              > ServerData.instance.userData.cardCap
              && m_GachaType == GlobalDefine.GachaPatternType.MULTI){
         showCardCapMaxDialog();
         return;
      }
      
      else{
         m_GachaController.StartGacha(m_GachaId, m_GachaType);
      }
      
      hideDialog();
   }
   
   
   private void selectGachaForTicket()
   {
      // Only FREE is checked against full card storage; FREE_SEED always starts.
      if(ServerData.instance.userCardData.isHavingCardMax
           && m_GachaType == GlobalDefine.GachaPatternType.FREE){
         showCardCapMaxDialog();
         return;
      }
      
      else{
         m_GachaController.StartGacha(m_GachaId, m_GachaType);
      }
      
      hideDialog();
   }
   
   
   /// <summary>
   /// Uses the shared small confirm dialog and replaces its button handlers each time, so handlers
   /// set earlier by other code do not fire. While cardCap is below limitCardSlot, it asks yes or
   /// no, and yes goes to the shop with showItemShop queued. At or above the limit, it shows only
   /// an OK error.
   /// </summary>
   private void showCardCapMaxDialog()
   {
      SmallConfirmDialog   dialog        = Dialog.instance.smallConfirm;
      ServerData           serverData    = ServerData.instance;
      ConfigData           configData    = serverData.configData;
      UserData             userData      = serverData.userData;
      
      
      //カード所持枠がまだ拡張できるなら
      if(userData.cardCap < configData.limitCardSlot){
         
         dialog.SetTextFromDefine("MSG_GACHA_CARD_CAP_MAX");
         
         EventDelegate.Set(dialog.buttonYesRed.onClick,
                           ()=>{
                              dialog.HideDialog();
                              
                              // リスト作成処理
                              ScreenManager.instance.methodNameList.Add("showItemShop");
                              ScreenManager.instance.setPreScene(GlobalDefine.Scene.GACHA,new List<string>());
                              
                              // 道具屋へ
                              ApplicationWrapper.instance.loadLevelWithFadeOut(GlobalDefine.Scene.SHOP, requestShopTop);
                              
                              // SE再生
                              CommonSEPlayer.findComponent().playYes();
                              
                              });
                              
         EventDelegate.Set(dialog.buttonNoRed.onClick,
                           ()=>{
                              //NO
                              dialog.HideDialog();
                              
                              // SE再生
                              CommonSEPlayer.findComponent().playCancel();
                              });
                              
         dialog.ShowDialogYesNoRed();
      }
      
      //これ以上拡張できないなら
      else{
         dialog.SetTextFromDefine("MSG_ERROR_CARD_CAP_MAX");
         
         EventDelegate.Set(dialog.buttonOk.onClick,
                            ()=>{
                              //OK
                              dialog.HideDialog();
                              
                              // SE再生
                              CommonSEPlayer.findComponent().playCancel();
                              });
                              
         dialog.ShowDialogOk();
      }
   }
   
   private IEnumerator requestShopTop()
   {
      yield return StartCoroutine(WebAPI.instance.requestShopTop(null));
   }
   
   
   private void showGemIcon()
   {
      showGameObjects(m_GemIcons);
      hideGameObjects(m_TicketIcons);
   }
   
   private void showTicketIcon()
   {
      showGameObjects(m_TicketIcons);
      hideGameObjects(m_GemIcons);
   }
   
   private void showGameObjects(List<Transform> transformList)
   {
      for(int i=0; i<transformList.Count; i++){
         transformList[i].gameObject.SetActive(true);
      }
   }
   
   private void hideGameObjects(List<Transform> transformList)
   {
      for(int i=0; i<transformList.Count; i++){
         transformList[i].gameObject.SetActive(false);
      }
   }
}
