/*
 * Fills the header labels and gauges from the user data held in ServerData. Start waits frame by
 * frame until that data exists, then loads the level table and writes every field once. After
 * that, Update refreshes the stamina number, gauge and recovery countdown every frame. Other code
 * calls the narrower update methods after resources or experience change, and playStaminaBarAnime
 * animates the stamina bar while a flag holds off the per-frame refresh.
 */
using UnityEngine;
using System.Collections;
using System;

// [ヘッダー情報のセット]
//   ヘッダーに表示されているすべての情報のセットを担当
public class HeaderUserStatusSetter : MonoBehaviour{
   public UILabel playerName;
   public UILabel playerLv;
   public UILabel waterNum;
   public UILabel manureNum;
   public UILabel havingCoinNum;
   public UILabel nextLevelNum;
   
   public UILabel staminaNum;
   public UILabel staminaRecoveryTimeNum;
   public UILabel staminaRecoveryTime;

   public UISlider m_ExpGauge;
   public UISlider m_StaminaGauge;//スタミナ残量を表すバー
   
   public System.Action onStaminaUpdate;
   
   private UserData userData { get{ return ServerData.instance.userData; } }
   private FixedUserLevelData userLevelData;
   
   
   public bool isPlayingBarAnime;
   
   private int oldStamina = 0;
   
   private void Awake()
   {
      playerName = transform.Find("PlayerName").GetComponent<UILabel>();
      playerLv = transform.Find("PlayerLvNum").GetComponent<UILabel>();
      waterNum = transform.Find("WaterNum").GetComponent<UILabel>();
      manureNum =  transform.Find("ManureNum").GetComponent<UILabel>();
      havingCoinNum = transform.Find("HavingCoinNum").GetComponent<UILabel>();
      
      staminaNum = transform.Find("PlayerStaminaNum").GetComponent<UILabel>();
      nextLevelNum =  transform.Find("NextLevelNum").GetComponent<UILabel>();
      
      staminaRecoveryTimeNum = transform.Find("StaminaRecoveryTimeNum").GetComponent<UILabel>();
      staminaRecoveryTime = transform.Find("StaminaRecoveryTime").GetComponent<UILabel>(); //「あと」の文字を表すテキストです

      // The UISlider is added at runtime, using the scale sprite as its fill and the base sprite
      // as its background.
      m_ExpGauge = transform.Find("PlayerExpGaugeFramePlayer").gameObject.AddComponent<UISlider>();
      m_ExpGauge.foregroundWidget = transform.Find("PlayerExpGaugeScale").GetComponent<UISprite>();
      m_ExpGauge.backgroundWidget = transform.Find("PlayerExpGaugeBase").GetComponent<UISprite>();
      
      m_StaminaGauge = transform.Find("PlayerStaminaGaugeFramePlayer").gameObject.AddComponent<UISlider>();
      m_StaminaGauge.foregroundWidget = transform.Find("PlayerStaminaGaugeScale").GetComponent<UISprite>();
      m_StaminaGauge.backgroundWidget = transform.Find("PlayerStaminaGaugeBase").GetComponent<UISprite>();
   }
   
   private IEnumerator Start()
   {
      // Yielding 0 waits one frame per check, so statusSet never runs against null user data.
      while(userData == null){
         yield return 0;
      }
      
      userLevelData = FixedData.instance.userLevelData;
      statusSet();
      isPlayingBarAnime = false;
   }
   
   
   private void Update()
   {
      updateStamina();
   }
   
   
   public void statusSet()
   {
      playerName.text = userData.userName;
      playerLv.text = userData.lv.ToString();
      waterNum.text = userData.water.ToString();
      manureNum.text = userData.manure.ToString();
      
      havingCoinNum.text = userData.coin.ToString();
      
      //スタミナ情報の更新
      updateStamina();

      //経験値情報の更新
      nextLevelNum.text = userLevelData.getNextLvUpExp(userData.exp,userData.lv).ToString();
      m_ExpGauge.value = userData.getExpBarRate();
   }
   
   public void updateManureAndWater(){
      waterNum.text = userData.water.ToString();
      manureNum.text = userData.manure.ToString();
   }
   
   
   public void updateCoin()
   {
      havingCoinNum.text = userData.coin.ToString();
   }
   
   // スタミナ情報の更新
   public void updateStamina()
   {
      if(userData == null){
         return;
      }
      
      if(isPlayingBarAnime){
		  return;
      }
      
      // A negative value from the calculation is shown as 0.
      int currentStamina = userData.calcCurrentStamina();
      
      if(currentStamina < 0){
         currentStamina = 0;
      }
      
      // oldStamina starts at 0, so the first reading above 0 also raises onStaminaUpdate; after
      // that the callback fires only when the value changes.
      if(currentStamina != oldStamina){
         
         oldStamina = currentStamina;
         
         if(onStaminaUpdate != null){
            onStaminaUpdate();
         }
      }
      
      int maxStamina = userData.staminaCap;
      staminaNum.text = currentStamina+"/"+maxStamina;

      // Only exact equality with the cap counts as full. In that case the countdown and its prefix
      // label are cleared.
      if(currentStamina == maxStamina)
      {
         m_StaminaGauge.value = 1.0f;

         staminaRecoveryTimeNum.text = string.Empty;
         staminaRecoveryTime.text = string.Empty;
      }
      else
      {
         m_StaminaGauge.value = (float)currentStamina / (float)maxStamina;
         
         //1回目のみ初期設定
         if(string.IsNullOrEmpty(staminaRecoveryTime.text)){
            // The prefix is empty on first use and after each full-stamina pass, so it is written
            // again only then.
            staminaRecoveryTime.text = "あと";
        }

        TimeSpan restTime = calcStaminaRecoverySecTime();

        //0.00にならないように補正
        if(restTime.TotalSeconds >= 0) {
            // Minutes is the minute part of the span, so a span of 100 seconds reads 1:40.
            staminaRecoveryTimeNum.text = restTime.Minutes.ToString("0") + ":" + restTime.Seconds.ToString("00");
        }
        else {
            staminaRecoveryTimeNum.text = "0:00";
        }
      }
   }
   
   
   /// <summary>
   /// Returns the time left until the next single stamina point. For instance, with
   /// STAMINA_RECOVERY_SEC at 300 and 700 seconds until full, ceil(700/300) gives 3 points still to
   /// come, and 700 - 300*2 leaves 100 seconds for the next one.
   /// </summary>
   public TimeSpan calcStaminaRecoverySecTime()
   {
      TimeSpan nowToRecoveryTimeSpan = userData.regeneEndTime - TimeManager.instance.now;
      
      int surplusMinStamina    = Mathf.CeilToInt((float)nowToRecoveryTimeSpan.TotalSeconds/GlobalDefine.STAMINA_RECOVERY_SEC);
      int surplusStaminaSecond = Mathf.CeilToInt((float)nowToRecoveryTimeSpan.TotalSeconds - GlobalDefine.STAMINA_RECOVERY_SEC*(surplusMinStamina-1));
      
      return new TimeSpan(0,0,surplusStaminaSecond);
   }
   
   
   
   
   public void updataNextExpLabel(){
      int nextLevelUpExp = userLevelData.getNextLvUpExp(userData.lv);
      // Reads the remaining experience back from the gauge: a requirement of 200 with the gauge at
      // 0.25 shows 150.
      int currentExp = (int)((float)nextLevelUpExp * (1-m_ExpGauge.value));
      nextLevelNum.text = currentExp.ToString();
   }
   
   public void updataNextExpLabel(int i_NextLevelUpExp){
      int currentExp = i_NextLevelUpExp;
      nextLevelNum.text = currentExp.ToString();
   }
   
   
   /// <summary>
   /// Moves the bar from one value to the other over about half a second, because t rises by twice
   /// the frame time and Lerp clamps at t = 1.
   /// </summary>
   public IEnumerator playStaminaBarAnime(int from,int to)
   {
      int current = from;
      int maxStamina = userData.staminaCap;
      float currentRate = (float)current/(float)maxStamina;
      m_StaminaGauge.value = currentRate;
      
      //経過時間
      float t = 0.0f;
      float currentF = current;
      
      //アニメーション中はスタミナ情報の更新を止める
      isPlayingBarAnime = true;
      
      // isPlayingBarAnime was set true just above so that updateStamina does not overwrite the
      // bar. The loop ends when the truncated value equals the target, and the exact end values
      // are written afterwards.
      while(current != to){
         t += Time.deltaTime*2;
         currentF = Mathf.Lerp(from,to,t);
         current = (int)currentF;
         currentRate = (currentF / (float)maxStamina);
         
         staminaNum.text = current + "/" + maxStamina;
         m_StaminaGauge.value = currentRate;
         
         yield return 0;
      }
      
      staminaNum.text = to + "/" + maxStamina;
      currentRate = (float)to/(float)maxStamina;
      m_StaminaGauge.value = currentRate;
   }
   
   
   /// <summary>
   /// Shows a given level and experience in place of the stored ones, with the gauge and the
   /// remaining-to-next label computed from those values.
   /// </summary>
   public void statusOptionSet(int i_Level, int i_Exp)
   {
      playerLv.text = i_Level.ToString();
      m_ExpGauge.value = userData.getExpBarRate(i_Exp);
      
      int nextLevelUpExp = FixedData.instance.userLevelData.getNextLvUpExp(i_Exp, i_Level);
      updataNextExpLabel(nextLevelUpExp);
   }
   
}
