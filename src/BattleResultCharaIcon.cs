/*
 * Drives one character icon on the battle result screen: its growth data, EXP bar, thumbnail and
 * the lost and EXP animations. The battleId setter attaches the bar and level-up message
 * components to a child named after the id. It must therefore run before expBarInit or the
 * animations. setGrowInfo picks this card's growth entry from the shared reward data. runLoadIcon
 * resets the bar and loads the thumbnail and level display. lostAnimation and runExpAnimation are
 * coroutines whose paths end in a finish method that sets finish, which callers can poll.
 */
using UnityEngine;
using System.Collections;

public class BattleResultCharaIcon : MonoBehaviour
{
    private int m_BattleId;
    public ThumbImageLoader m_ThumbImage;
    public ResultReward.CardGrowExp m_CardGrow;
    public BattleResultExpBar m_ExpBar;
    public BattleResultLevelUpMessage m_LevelUpMsg;
    public RewardCharaStatusSetter m_statusSetter;

    public UILabel m_ExpText;

    private AudioPlayer m_AudioPlayer;

    private readonly string expText = "EXP";
    private readonly string plusText = "+";

    #region プロパティ
    public int battleId { 
        get { return m_BattleId; }
        set { 
            m_BattleId = value;
            // Each assignment adds a new component pair to the child named LevelUpGauge followed
            // by the id, for example LevelUpGauge2 for id 2.
            m_ExpBar = transform.FindChild("LevelUpGauge" + m_BattleId).gameObject.AddComponent<BattleResultExpBar>();
            m_LevelUpMsg = transform.FindChild("LevelUpGauge" + m_BattleId).gameObject.AddComponent<BattleResultLevelUpMessage>();
        }
    }

    /// <summary>
    /// Set true by finishExpAnimation, countStop and finishLostAnimation.
    /// </summary>
    public bool finish { get; set; }

    public ThumbImageLoader thumbImage
    {
        get { return m_ThumbImage; }
        private set { m_ThumbImage = value; }
    }
    #endregion

    private void Awake()
    {
        m_ThumbImage = transform.FindChild("CharaIcon").gameObject.AddComponent<ThumbImageLoader>();
        m_ExpText = transform.FindChild("GetExpNum").gameObject.GetComponent<UILabel>();
        m_statusSetter = m_ThumbImage.gameObject.AddComponent<RewardCharaStatusSetter>();
    }

    private void Start()
    {
        m_AudioPlayer = AudioPlayer.findComponent();
    }

    public void setGrowInfo()
    {
        ResultReward rewardObj = calvonor.SingletonMono<BattleData>.instance.reward;
        // リザルトオブジェクト
        ResultReward.GrowExp growObj = rewardObj.grow;
        // The growth list is indexed from the first player position: battleId POSID_PLAYER_0 + 1
        // reads cardGrow[1].
        int index = m_BattleId - BattleDefine.POSID_PLAYER_0;
        // 経験値取得オブジェクト
        m_CardGrow = growObj.cardGrow[index];
    }

    public void expBarInit()
    {
        // もし、 カード情報がないなら
        if (m_CardGrow == null || m_CardGrow.cardData == null)
        {
            // 経験値ゲージ非表示
            m_ExpBar.gameObject.SetActive(false);
            // レベル表示非表示
            m_ExpText.gameObject.SetActive(false);
            // Expを経験値獲得0
            expTextUpdate(0);
        }
        else
        {
            // 経験値ゲージの表示
            m_ExpBar.expBarLength = m_CardGrow.beforeExpRate;
            m_ExpBar.gameObject.SetActive(true);
            // Expを経験値獲得0
            expTextUpdate(0);
        }
        
    }

    public void runLoadIcon()
    {
        // Requires setGrowInfo to have set m_CardGrow, since cardData and beforeLv are read below
        // without a null check on m_CardGrow.
        expBarInit();
        // もし、カード情報があるなら
        if (m_CardGrow.cardData != null)
        {
            // カード画像表示
            thumbImage.loadThumbImage(m_CardGrow.cardData);
            // リーダーカード表示
            string uniqueId = calvonor.SingletonMono<ServerData>.instance.userDeckData.getLastUseLeaderCard().uniqueId;
            bool isLeaderChara = false;
            // Marks the thumbnail as leader when this card's unique id matches the last-used
            // leader card.
            if (m_CardGrow.cardData.uniqueId == uniqueId)
            {
                isLeaderChara = true;
            }

            thumbImage.showCommonCharaThumb(false,isLeaderChara);
        }
        // なければ
        else 
        {
            // もう片方の子オブジェクトに変更
            thumbImage.loadThumbImage();
        }
        
        // The UISprite on the thumbnail object itself is switched off after loading.
        UISprite sprite = thumbImage.GetComponent<UISprite>();
        sprite.enabled = false;

        //レベルステータスセット
        m_statusSetter.setStatus(m_CardGrow.beforeLv, m_CardGrow.maxLv);
    }

    public IEnumerator lostAnimation()
    {
        if (m_CardGrow == null || m_CardGrow.cardData == null)
        {
            // 経験値ゲージ非表示
            m_ExpBar.gameObject.SetActive(false);
            // アニメーションが終了
            finishLostAnimation();
            yield break;
        }

        // A lost card hides the whole icon; finish is set whether or not it was lost.
        if (m_CardGrow.isLost)
        {
            gameObject.SetActive(false);
        }
        // アニメーションが終了
        finishLostAnimation();
        yield return null;
    }

    public IEnumerator runExpAnimation()
    {
        if (m_CardGrow == null || m_CardGrow.cardData == null)
        {
            // 経験値ゲージ非表示
            m_ExpBar.gameObject.SetActive(false);
            // アニメーションが終了
            finishExpAnimation();
            yield break;
        }

        // No EXP gained, so the bar jumps straight to its final state.
        if (m_CardGrow.beforeExp == m_CardGrow.afterExp)
        {
            // アニメーションが終了
            finishExpAnimation();
            yield break;
        }

        float animeTimeFull = 1.0f;

        FixedLevelCurveData charaLevelData = calvonor.SingletonMono<FixedData>.instance.levelCurveData;

        CardData cardData = m_CardGrow.cardData;

        int totalExp = 0;
        int nextExp = 0;

        int curveId = cardData.curveId;
        int maxLv = cardData.maxLv;
        int beforeExp = m_CardGrow.beforeExp;

        // Each level crossed gets its own bar segment. The first level starts at beforeExpRate,
        // middle levels run 0 to 1, and the last ends at afterExpRate. Example: levels 3 to 5 with
        // rates 0.4 and 0.25 run 0.4 to 1, then 0 to 1, then 0 to 0.25.
        for (int lv = m_CardGrow.beforeLv; lv <= m_CardGrow.afterLv; lv++)
        {
            float barLengthBefore = m_CardGrow.beforeExpRate;
            float barLengthAfter = m_CardGrow.afterExpRate;

            // EXP span of this level, queried with the cumulative EXP reached so far.
            nextExp = charaLevelData.getNextLvUpExp(curveId, lv, beforeExp + totalExp, maxLv);

            if (lv != m_CardGrow.beforeLv)
            {
                barLengthBefore = 0f;
            }

            if (lv != m_CardGrow.afterLv)
            {
                barLengthAfter = 1f;
            }

            if (lv == maxLv)
            {
                barLengthBefore = 0f;
            }

            // A full bar takes animeTimeFull (1 second), so a 0.6 span lasts 0.6 s. A zero span
            // skips the animation and the level-up block.
            float animeTime = Mathf.Abs(barLengthAfter - barLengthBefore) * animeTimeFull;

            if (animeTime > 0f)
            {
                // t advances by deltaTime / animeTime and reaches 1 after animeTime seconds; the
                // last frame can stop just short of barLengthAfter.
                for (float t = 0f; t < 1f; t += Time.deltaTime / animeTime)
                {
                    float barLength = Mathf.Lerp(barLengthBefore, barLengthAfter, t);

                    m_ExpBar.expBarLength = barLength;

                    // Estimated gain shown mid-animation: nextExp 200 at bar 0.5 with totalExp 100
                    // reads +200EXP.
                    expTextUpdate((int)(nextExp * barLength) + totalExp);

                    // A tap fills the bar and ends only this level's segment; later levels still
                    // animate.
                    if (Input.GetButtonDown("Fire1"))
                    {
                        m_ExpBar.expBarLength = 1f;
                        break;
                    }

                    yield return null;
                }

                // Runs for every level before afterLv. It plays the level-up sound, voice and
                // message, raises the shown level and adds this level's span to totalExp. It then
                // waits until the effect finishes.
                if (lv != m_CardGrow.afterLv)
                {
                    m_AudioPlayer.playSE("levelup_vege", false);
                    m_AudioPlayer.playVoice("level_up7", false);

                    m_LevelUpMsg.playLevelUp();

                    m_statusSetter.setStatus(lv + 1, m_CardGrow.maxLv);
                    totalExp += nextExp;
                    expTextUpdate(totalExp);
                    while (m_LevelUpMsg.m_CharaLvUpEffect.isPlaying())
                    {
                        yield return null;
                    }
                }
            }
        }

        // A card already at its max level shows +0EXP; otherwise finishExpAnimation shows the full
        // gain.
        if (m_CardGrow.beforeLv == m_CardGrow.cardData.maxLv)
        {
            // 一度レベル最大値になっている場合、レベルの経験値獲得停止してアニメーション完了
            countStop();
        }
        else
        {
            // アニメーションが完了
            finishExpAnimation();
        }
    }

    public void finishExpAnimation()
    {
        // Final label shows the whole gain, for example EXP 120 to 450 gives +330EXP.
        int reward = m_CardGrow.afterExp - m_CardGrow.beforeExp;
        expTextUpdate(reward);
        m_ExpBar.expBarLength = m_CardGrow.afterExpRate;
        thumbImage.thumbObj.lvInfo.changeColor(m_CardGrow.afterLv, m_CardGrow.maxLv);
        finish = true;
    }

    private void countStop()
    {
        expTextUpdate(0);
        m_ExpBar.expBarLength = m_CardGrow.afterExpRate;
        finish = true;
    }

    public void finishLostAnimation()
    {
        finish = true;
    }

    // 経験値獲得のテキスト更新処理
    private void expTextUpdate(int i_Exp)
    {
        // Formats as "+", value, "EXP", for example 25 becomes +25EXP.
        m_ExpText.text = plusText + i_Exp + expText;
    }

   
}
