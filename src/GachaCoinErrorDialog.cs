/*
 * Dialog shown when a gem gacha costs more than the player holds. It displays whatever number it
 * is given, then either closes or jumps to the shop scene with showGemShop queued.
 */
using UnityEngine;
using System.Collections;

public class GachaCoinErrorDialog : MonoBehaviour {
   private UILabel m_Coin;
   private UIButton m_CloseButton;
   private UIButton m_BuyButton;
   
   private void Awake()
   {
      m_Coin = transform.FindChild("Item1/CoinNum").GetComponent<UILabel>();
      m_CloseButton = transform.FindChild("Cansel").GetComponent<UIButton>();
      m_BuyButton = transform.FindChild("BuyCoins").GetComponent<UIButton>();
   }
   
   private void Start()
   {
      // EventDelegate.Set replaces any handlers already on the button rather than adding to them.
      EventDelegate.Set(m_CloseButton.onClick,
                    () => {
                        hideDialog();
                     });
      
      // Queues the method name and stores GACHA as the previous scene before requesting the SHOP
      // scene load, with requestShopTop passed as the coroutine argument.
      EventDelegate.Set(m_BuyButton.onClick,
                    () => {
                     // リスト作成処理
                     ScreenManager.instance.methodNameList.Add("showGemShop");
                     ScreenManager.instance.setPreScene(GlobalDefine.Scene.GACHA,new System.Collections.Generic.List<string>());

                     ApplicationWrapper.instance.loadLevelWithFadeOut(GlobalDefine.Scene.SHOP, requestShopTop);
                     
                     // SE再生
                     CommonSEPlayer.findComponent().playTap();
                     
                     // Partytrack
                     PartytrackUtil.sendEvent( PartytrackUtil.eEvent.GEM_FROM_GACHA_LACK );
                  
                     });
   }
   
   public void showDialog(int i_Coin)
   {
      // GachaConfirmDialog passes price minus coin, so this label shows the shortfall rather than
      // the coins held.
      m_Coin.text = i_Coin.ToString();
      gameObject.SetActive(true);
   }
   
   public void hideDialog()
   {
      gameObject.SetActive(false);
   }

   private IEnumerator requestShopTop()
   {
      yield return StartCoroutine(WebAPI.instance.requestShopTop(null));
   }
}
