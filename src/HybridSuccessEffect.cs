/*
 * Success animation of the fusion. It loads from a local path or, with DLC enabled, from an asset
 * bundle, and triggers the level-cap unlock effect mid-animation when the max level changed. On
 * finish it restores the finish screen's fixed menu.
 */
using UnityEngine;

public class HybridSuccessEffect : EffectBase
{
    public CharaHybridFinishScreen m_CharaHybridFinishScreen;
    public HybridMaxLvUnlockEffect m_HybridMaxLvUnlockEffect;
    private AudioPlayer m_AudioPlayer;

    protected override void Start()
    {
        // Looked up by scene name, replacing any inspector value.
        m_CharaHybridFinishScreen = GameObject.Find("CharaCharaHybridFinishedSD.psd").GetComponent<CharaHybridFinishScreen>();
        m_AudioPlayer = AudioPlayer.findComponent();
    }

    public override void initialize()
    {
        texturePath = "Chara/CharaHybridSuccess";

        if (GlobalDefine.enableDLC)
        {
            isAssetBundle = true;
            texturePath = "CharaHybridSuccess";
        }

        base.initialize();
    }

    private void lwfEvent_Finish()
    {
        m_CharaHybridFinishScreen.showFixedMenu();
        m_CharaHybridFinishScreen.hideWordsDialog();
        m_CharaHybridFinishScreen.moveToBack();
    }

    //レベル上限解放が内部的に起きたとき
    private void lwfEvent_PlayEffect()
    {
        if (isPlayMaxLvUnlock)
        {
            m_AudioPlayer.playSE("ji_status_up");
            m_HybridMaxLvUnlockEffect.playEffect("start");
        }
    }

    public override void playEffect(string i_PlayLabel)
    {
        // Arms the unlock flag before playing, so isSkip blocks taps until the unlock effect's
        // finish handler clears it.
        m_HybridMaxLvUnlockEffect.isPlayEnd = isPlayMaxLvUnlock;

        base.playEffect(i_PlayLabel);
    }

    public bool isPlayMaxLvUnlock
    {
        get
        {
            // E.g. oldMaxLv 50 and maxLv 60 give true; equal values give false.
            var data = m_CharaHybridFinishScreen.m_HybridData;

            //表示しない
            if (data.oldMaxLv == data.baseCard.maxLv)
            {
                return false;
            }

            return true;
        }
    }

    public bool isSkip
    {
        get
        {
            //見えてないなら即スキップしていいだろ
            if (!this.isPlayMaxLvUnlock)
            {
                return false;
            }

            // Stays true while the unlock animation has yet to end.
            return m_HybridMaxLvUnlockEffect.isPlayEnd;
        }
    }
}
