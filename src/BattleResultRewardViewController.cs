/*
 * Drives the reward phase of the battle result. Awake adds and wires sub-controllers for user
 * experience, character experience, character loss, item icons and the water/manure counters.
 * setUp prepares them and hides the Next button. playReward is a coroutine that runs each
 * animation in turn, either by polling finish flags every frame or by yielding nested coroutines,
 * and then waits for Next. Between the counters and the Next button, any newly cleared achievement
 * rewards are shown one at a time through a shared gift dialog. Call setUp before playReward,
 * because setUp assigns the sound player that the button callbacks use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleResultRewardViewController : MonoBehaviour
{
    /// <summary>
    /// UserExp.
    /// CharaExp.
    /// CharaLost
    /// GetItem(include to GetSeed). 
    /// </summary>

    public RewardUserExpViewController m_RewardUserExpController;
    public RewardCharaExpViewController m_RewardCharaExpController;
    public RewardLostAnimationController m_RewardCharaLostController;
    public RewardItemViewController m_RewardItemController;

    public RewardAddAnimationController m_RewardAddAnimationController;

    /// <summary>
    /// Set by onButtonNextReward and cleared near the end of playReward; the coroutine's final loop
    /// exits only once it is true.
    /// </summary>
    private bool m_ButtonNext;

    /// <summary>
    /// RewardNextButton.
    /// </summary>
    public UIButton m_NextButton;
    private CommonGiftDialog m_GiftDialog;
    private CommonSEPlayer m_SEPlayer;
    private HeaderUserStatusSetter m_Header;

    void Awake()
    {
        m_RewardUserExpController = gameObject.AddComponent<RewardUserExpViewController>();
        // The experience controller must be added before the loss controller. Its Awake adds the
        // icon components to ResultPlayerDeckItem1–6, and the loss controller's Awake then fetches
        // those same components with GetComponent.
        m_RewardCharaExpController = GameObject.Find("ResultPlayerDeck").AddComponent<RewardCharaExpViewController>();
        m_RewardCharaLostController = GameObject.Find("ResultPlayerDeck").AddComponent<RewardLostAnimationController>();
        m_RewardItemController = GameObject.Find("RewardContents").AddComponent<RewardItemViewController>();
        // The add-animation controller shares the item controller's object, so its
        // BroadcastMessage calls start from that object.
        m_RewardAddAnimationController = m_RewardItemController.gameObject.AddComponent<RewardAddAnimationController>();

        m_NextButton = transform.FindChild("ResultReward/Next").GetComponent<UIButton>();
        m_GiftDialog = GameObject.Find("CommonGiftDialogSD.psd").GetComponent<CommonGiftDialog>();
        m_Header = GameObject.Find("CommonHeaderMenuSD.psd/HeaderMenu/PlayerProfile").GetComponent<HeaderUserStatusSetter>();
    }

    public void setUp()
    {
        m_RewardCharaLostController.setGrowInfo();
        m_RewardCharaExpController.runLoadIcon();
        m_RewardItemController.setUp();

        // UserEXP StatusSetter


        m_RewardUserExpController.setUp();

        // The sound player is fetched here, not in Awake, because both the Next callback and the
        // gift dialog callbacks use it. EventDelegate.Set replaces any existing handlers, so
        // calling setUp again still leaves a single callback.
        m_SEPlayer = CommonSEPlayer.findComponent();
        // NextButton
        EventDelegate.Set(m_NextButton.onClick, () =>
        {
            onButtonNextReward();
            m_SEPlayer.playYes();
        });
        // The button stays hidden until playReward has finished every animation.
        activeNextButton(false);
    }

    public IEnumerator playReward()
    {
        // Base pause of 0.3 s, doubled to 0.6 s after the loss animation.
        float delay = 0.3f;

        // charaIconLostAnimation...

        m_RewardCharaLostController.lostAnimation();
        // Both controllers hold the same six icon components, so this check sees the finish flags
        // that lostAnimation just cleared. An icon counts as done once its flag is true again or
        // its card is marked lost.
        while(m_RewardCharaExpController.isFinishAnimation() == false)
        {
            yield return null;
        }
        yield return new WaitForSeconds(delay * 2f);

        // UserEXPGauageUP...

        yield return StartCoroutine(m_RewardUserExpController.addExpAnimation());

        yield return new WaitForSeconds(delay);

        // SkillCount&CharaEXPamount
        m_RewardCharaExpController.runCharaExpAnimation();
        while (m_RewardCharaExpController.isFinishAnimation() == false)
            yield return null;

        // RewardItemIconAnimation
        yield return StartCoroutine(m_RewardItemController.runItemGetAnimation());

        // WaterAndManureAddAnimation.
        m_RewardAddAnimationController.runAddAnimation();
        // Loops until both flags are true; runAddAnimation set them to false just before this.
        while (m_RewardAddAnimationController.waterAnimation == false ||
            m_RewardAddAnimationController.manureAnimation == false)
        {
            yield return null;
        }

        // Achievement gift dialogs run after the resource counters and before the Next button
        // appears.
        yield return StartCoroutine(playGetGiftForAchievement());

        // NextButtonON.
        activeNextButton(true);
        // Cleared right before the wait, so only a press after the button appears ends the reward
        // phase.
        m_ButtonNext = false;
        while (m_ButtonNext == false)
        {
            yield return null;
        }
    }

    /// <summary>
    /// NextButton on/off
    /// </summary>
    private void activeNextButton(bool i_IsActive)
    {
        m_NextButton.gameObject.SetActive(i_IsActive);
    }

    public void onButtonNextReward()
    {
        m_ButtonNext = true;
    }

    public IEnumerator playGetGiftForAchievement()
    {
        var battleData = BattleData.instance;
        // Walks the world, area and stage tables with the finished battle's ids to get the stage's
        // achievement reward ids.
        FixedBattleStageData.Param stageData = FixedData.instance.worldData.findFromWorldId(battleData.worldId).areaTableEntity.findFromAreaId(battleData.areaId).stageTableEntity.findFromStageId(battleData.stageId);

        // At most one of the kill-all, kill-king and capture rewards is shown, in that priority.
        // Stalemate, all-achievements and area-completion are each checked on their own, so up to
        // four dialogs can appear in sequence.
        if (battleData.achievementKillAll == BattleDefine.AchievementState.NEW_CLEAR)
        {
            yield return StartCoroutine(showRecieveGiftForAchievement(stageData.achievement, "MSG_STAGE_ACHIEVEMENT_KILL_ALL"));
        }
        else if (battleData.achievementKillKing == BattleDefine.AchievementState.NEW_CLEAR)
        {
            yield return StartCoroutine(showRecieveGiftForAchievement(stageData.achievement, "MSG_STAGE_ACHIEVEMENT_KILL_KING"));
        }
        else if (battleData.achievementCapture == BattleDefine.AchievementState.NEW_CLEAR)
        {
            yield return StartCoroutine(showRecieveGiftForAchievement(stageData.achievement, "MSG_STAGE_ACHIEVEMENT_ENDLINE"));
        }

        if (battleData.achievementStalemate == BattleDefine.AchievementState.NEW_CLEAR)
        {
            yield return StartCoroutine(showRecieveGiftForAchievement(BattleDefine.STAGE_STALEMATE_WIN_REWARD_ID, "MSG_STAGE_STALEMATE_WIN"));
        }


        if (battleData.achievementAll == BattleDefine.AchievementState.NEW_CLEAR)
        {
            yield return StartCoroutine(showRecieveGiftForAchievement(stageData.achievementAll, "MSG_STAGE_ACHIEVEMENT_ALL"));
        }

        if (battleData.areaAchievementAll == BattleDefine.AchievementState.NEW_CLEAR)
        {
            yield return StartCoroutine(showRecieveGiftForAchievement(BattleDefine.AREA_COMPLETED_REWARD_ID, "MSG_AREA_COMPLETED"));
            // Only the area-completion reward refreshes the header coins, and only after its
            // dialog is dismissed.
            m_Header.updateCoin();
        }
    }

    /// <summary>
    /// Binds the OK buttons of both the one-gift and two-gift dialogs, since showReward decides
    /// which one opens. Either press sets the captured isPress flag and ends the wait. The handlers
    /// are replaced on every call, so they always point at the current call's flag.
    /// </summary>
    private IEnumerator showRecieveGiftForAchievement(int rewardId, string messageDefine)
    {
        bool isPress = false;
        EventDelegate.Set(m_GiftDialog.giftOneDialog.okButton.onClick, () =>
        {
            isPress = true;
            m_SEPlayer.playRecieveGift();
            m_GiftDialog.giftOneDialog.hide();
        });
        EventDelegate.Set(m_GiftDialog.giftTwoDialog.okButton.onClick, () =>
        {
            isPress = true;
            m_SEPlayer.playRecieveGift();
            m_GiftDialog.giftTwoDialog.hide();
        });

        m_GiftDialog.showReward(rewardId, messageDefine);

        while (isPress == false)
        {
            // Waits one frame per pass, the same as yield return null.
            yield return 0;
        }
    }
}
