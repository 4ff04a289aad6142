/*
 * Animates the player's experience gain after a battle on the header gauge and an EXP label. setUp
 * must run before addExpAnimation: it resets the label and caches the reward data, the gauge
 * slider and the audio, SE and web view helpers. addExpAnimation then steps from the level before
 * to the level after, filling the gauge once per level. At each level boundary it plays level-up
 * sound and effects, and a rules dialog when the penalty level is passed. It ends by setting the
 * gauge and header from the final server values.
 */
using UnityEngine;
using System;
using System.Collections;


public class RewardUserExpViewController : MonoBehaviour
{

    private HeaderUserStatusSetter m_Header;
    private UISlider m_ExpSlider;
    private UILabel m_ExpLabel;
    private ResultReward.UserGrowExp m_RewardUserGrowExp;
    private ResultReward.Reward m_Reward;
    private UserLvUpEffect m_LvUpEffect;
    private RecoverStaminaEffect m_AddParamEffect;

    private AudioPlayer m_AudioPlayer;
    private CommonSEPlayer m_SEPlayer;
    private CommonWebView m_CommonWebView;

    private readonly string expText = "EXP";
    private readonly string plusText = "+";
    /// <summary>
    /// Seconds for a full gauge sweep; shorter sweeps take a proportional share of it.
    /// </summary>
    private readonly float animationTimeFull = 1.5f;



    void Awake()
    {
        m_LvUpEffect = GameObject.Find("UserLvUpEffect").GetComponent<UserLvUpEffect>();
        m_AddParamEffect = GameObject.Find("RecoverStaminaEffect").GetComponent<RecoverStaminaEffect>();
        m_Header = GameObject.Find("PlayerProfile").GetComponent<HeaderUserStatusSetter>();
        m_ExpLabel = GameObject.Find("GetPlayerExpNum").GetComponent<UILabel>();
    }


    /// <summary> セットアップ </summary>
    public void setUp()
    {
        expTextUpdate(0);
        m_RewardUserGrowExp = calvonor.SingletonMono<BattleData>.instance.reward.grow.userGrow;
        m_Reward = calvonor.SingletonMono<BattleData>.instance.reward.reward;
        m_ExpSlider = m_Header.transform.FindChild("PlayerExpGaugeFramePlayer").GetComponent<UISlider>();
        m_AudioPlayer = AudioPlayer.findComponent();
        m_SEPlayer = CommonSEPlayer.findComponent();
        m_CommonWebView = GameObject.Find("CommonWebViewSD.psd").GetComponent<CommonWebView>();
    }

    /// <summary> 経験値アニメーション </summary>
    public IEnumerator addExpAnimation()
    {
        FixedUserLevelData userLevelData = calvonor.SingletonMono<FixedData>.instance.userLevelData;

        int totalExp = 0;//多段バーアニメの為の総アップ経験値
        int nextExp = 0;//次のレベルまでの必要経験値
        int lv = m_RewardUserGrowExp.beforeLv;

        //レベルアップのアニメ
        while(lv <= m_RewardUserGrowExp.afterLv) {

            float barLengthBefore = m_RewardUserGrowExp.beforeExpRate;
            float barLengthAfter = m_RewardUserGrowExp.afterExpRate;

            //多段ゲージの遷移の時は端まで動かす
            if(lv != m_RewardUserGrowExp.beforeLv) {
                barLengthBefore = 0f;
            }

            if(lv != m_RewardUserGrowExp.afterLv) {
                barLengthAfter = 1f;
            }

            //レベルアップ経験値計算
            nextExp = userLevelData.getNextLvUpExp(totalExp + m_RewardUserGrowExp.beforeExp, lv);

            //アニメーション時間調整
            float animeTime = Mathf.Abs(barLengthAfter - barLengthBefore) * animationTimeFull;

            if (animeTime > 0f)
            {
                float barLength = 0f;
                float t = 0f;

                while (t < 1f)
                {
                    barLength = Mathf.Lerp(barLengthBefore, barLengthAfter, t);
                    m_ExpSlider.value = barLength;
                    // The to-next label counts down as the bar fills: with nextExp 200 and bar
                    // 0.25 it shows 150.
                    m_Header.updataNextExpLabel(nextExp - (int)(nextExp * barLength));
                    // The shown gain follows t rather than the bar and is capped at the reward's
                    // userExp.
                    int showExp = (int)(nextExp * t) + totalExp;
                    if(showExp > m_Reward.userExp) {
                        showExp = m_Reward.userExp;
                    }
                    expTextUpdate(showExp); 

                    // A Fire1 press skips the rest of this level's sweep, but only once the bar is
                    // above 0.
                    if (Input.GetButtonDown("Fire1"))
                    {
                        if(barLength > 0f){
                            animeTime = 0f;
                            m_ExpSlider.value = barLengthAfter;
                            break;
                        }
                    }

                    yield return null;

                    // t advances by elapsed time divided by the sweep length, so the loop ends
                    // after about animeTime seconds.
                    t += Time.deltaTime / animeTime;
                }
                // Every level except the last ends in a level-up, and each level-up waits for both
                // the level-up effect and the parameter effect to finish.
                if (lv != m_RewardUserGrowExp.afterLv)
                {
                    playLvUpSE();

                    totalExp += nextExp;

                    expTextUpdate(totalExp);

                    m_Header.statusOptionSet(lv + 1, 0);
                    m_ExpSlider.value = 1f;
                    m_Header.nextLevelNum.text = 0.ToString();
                    yield return StartCoroutine(playLevelUp());

                    playStaminaUpSE();

                    yield return StartCoroutine(playAddParam(lv + 1));

                    // The notice appears only when the new level is exactly USER_LEVEL_PENALTY +
                    // 1, so it shows once per crossing.
                    if(lv + 1 == BattleDefine.USER_LEVEL_PENALTY + 1)
                    {
                        yield return StartCoroutine(noticeReleasePenalty());
                    }
                }
            }
            lv++;
        }

        // After the loop the gauge takes its rate from ServerData and the label shows the full
        // reward, replacing whatever the loop last showed, including after a skip.
        m_ExpSlider.value = calvonor.SingletonMono<ServerData>.instance.userData.getExpBarRate();

        ResultReward.Reward userExpReward = calvonor.SingletonMono<BattleData>.instance.reward.reward;
        expTextUpdate(userExpReward.userExp);

        //サーバーから返ってきた経験値をセット
        m_Header.statusOptionSet(m_RewardUserGrowExp.afterLv, m_RewardUserGrowExp.afterExp);

    }

    /// <summary> ペナルティレベルを越えたときに呼ばれるコルーチン </summary>
    private IEnumerator noticeReleasePenalty()
    {
        // Only the OK button sets isPressed, so the coroutine waits until the dialog is closed
        // with OK; the detail button opens the help page instead.
        Boolean isPressed = false;
        SmallConfirmDialog dialog = calvonor.SingletonMono<Dialog>.instance.smallConfirm;
        dialog.ShowDialogDetailOk();
        dialog.SetTextFromDefine("MSG_UNLOCK_DEAD_LOCK_RULES");
        // 詳しいルールについて見る
        String helpPageAddress = calvonor.SingletonMono<FixedData>.instance.addressData.findFromDefineName("HELP_DEAD_LOCK_RULES").address;

        String url = helpPageAddress;

        // コールバックを上書き
        m_CommonWebView.onClose = dialog.ShowDialogDetailOk;

        // OKボタンが押されたとき
        EventDelegate.Set(dialog.buttonDetailOk.onClick, delegate()
        {
            dialog.HideDialog();
            m_SEPlayer.playYes();
            isPressed = true;
        });

        // 詳しいルールについて見る
        EventDelegate.Set(dialog.buttonDetail.onClick, delegate()
        {
            dialog.HideDialog();
            m_CommonWebView.load(url);
            m_CommonWebView.open();
            m_SEPlayer.playTap();

        });

        while(!isPressed)
        {
            yield return 0;
        }
        
    }

    /// <summary> レベルアップエフェクト </summary>
    private IEnumerator playLevelUp()
    {
        m_LvUpEffect.playEffect("start");
        // Polls once per frame until the effect reports that it has stopped.
        while (m_LvUpEffect.isPlaying())
        {
            yield return null;
        }
    }

    /// <summary> パラメータ上昇エフェクト </summary>
    private IEnumerator playAddParam(int i_Level)
    {
        m_AddParamEffect.play(i_Level);
        while(m_AddParamEffect.isPlaying)
        {
            yield return null;
        }
    }

    private void playStaminaUpSE() {
        m_AudioPlayer.playSE("ji_status_up", false);
        m_AudioPlayer.playSE("ji_stamina_recover", false);
    }

    /// <summary> レベルアップSE </summary>
    private void playLvUpSE() {
        m_AudioPlayer.playSE("levelup_player", false);
        m_AudioPlayer.playVoice("playerlevelup5", false);
    }

    /// <summary> 経験値ラベル書き換え </summary>
    private void expTextUpdate(int i_Exp) {
        // Builds plus, number, then EXP: 120 becomes "+120EXP".
        m_ExpLabel.text = plusText + i_Exp.ToString() + expText;
    }

}
