/*
 * Hosts the ranking tab inside a scroll view. Awake attaches the last-week, this-week, reward and
 * rule windows to child objects and wires the all-ranking button to LobiRankingBridge. Callers
 * pass a ranking response to the setup coroutines and a ranking id to setupRanking, which fills
 * the rule and reward text from fixed data. setupScrollview turns off dragging when the content
 * fits and resets the scroll position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Kayac.Lobi.SDK;



public class RankingView : MonoBehaviour
{
    private UIScrollView m_ScrollView;
    private ScrollBarController m_ScrollBarController;
    private LastWeekRankingWindow m_LastWeekRanking;		//	先週の順位
    private ThisWeekRankingWindow m_ThisWeekRanking;		//	今週の順位
    private RankingRewardWindow m_RankingReward;			//	ランキング報酬　
    private RankingRuleWindow m_RankingRule;				//	ランキング規定
    private RankingBanner m_RankingBanner;					//	ランキングバナー
    private UIButton m_ViewAllRankingButton;				//	全体ランキングを見る
    /// <summary>
    /// 0 means no ranking is selected; setupRanking then shows dashes.
    /// </summary>
    private int m_RankingId = 0;

    #region ACCESSOR

    public UIScrollView scrollview
    {
        get { return m_ScrollView; }
    }

    #endregion ACCESSOR

    #region Unity Method

    void Awake()
    {
        m_ScrollView = GetComponent<UIScrollView>();
        gameObject.AddComponent<ScrollViewAnchorSetter>();
        m_ScrollBarController = gameObject.AddComponent<ScrollBarController>();
        m_ScrollBarController.atach();
        Transform base_item = transform.FindChild("Items/Item");
        m_LastWeekRanking = base_item.FindChild("LastWeekRanking").gameObject.AddComponent<LastWeekRankingWindow>();
        m_ThisWeekRanking = base_item.FindChild("ThisWeekRanking").gameObject.AddComponent<ThisWeekRankingWindow>();
        m_RankingReward = base_item.FindChild("RankingReward").gameObject.AddComponent<RankingRewardWindow>();
        m_RankingRule = base_item.FindChild("RankingRule").gameObject.AddComponent<RankingRuleWindow>();
        m_ViewAllRankingButton = base_item.FindChild("ViewAllRanking").GetComponent<UIButton>();

        m_RankingId = 0;

        EventDelegate.Set(m_ViewAllRankingButton.onClick, showAllRanking);
    }

    #endregion Unity Method

    public void setupScrollview()
    {
        // Dragging is turned off when the content fits, and ResetPosition runs after the anchor
        // update so the view returns to its start position in the new layout.
        m_ScrollView.disableDragIfFits = true;
        m_ScrollBarController.setAnchor();
        m_ScrollView.ResetPosition();
    }

    /// <summary>
    /// 「全体ランキングを見る」ボタンコールバック
    /// </summary>
    public void showAllRanking()
    {
        LobiRankingBridge.PresentRanking();
    }

    /// <summary>
    /// 先週のランキング情報を表示
    /// </summary>
    public System.Collections.IEnumerator setupSelfLastWeekRanking(Kayac.Lobi.Data.RankingResponceData ranking)
    {
        // Finishes in the same frame; the coroutine form lets callers yield on it in the same way
        // as setupProfile.
        m_LastWeekRanking.setup(ranking.result.self_order);
        yield break;
    }

    /// <summary>
    /// 今週のランキング情報を表示
    /// </summary>
    public System.Collections.IEnumerator setupSelfWeekRanking(Kayac.Lobi.Data.RankingResponceData ranking)
    {
        m_ThisWeekRanking.setupRanking(ranking.result.self_order);
        yield break;
    }

    /// <summary>
    /// ランキング情報を表示
    /// </summary>
    public System.Collections.IEnumerator setupProfile(Kayac.Lobi.Data.RankingResponceData ranking)
    {
        // Waits until ThisWeekRankingWindow has finished the player icon download.
        yield return StartCoroutine(m_ThisWeekRanking.setupPlayerInfo(ranking.result.self_order));
    }

    /// <summary>
    /// ランキング情報を表示
    /// </summary>
    public void setupRanking(int i_RankingId)
    {
        m_RankingId = i_RankingId;
        if (m_RankingId == 0)
        {
            m_RankingRule.setText("-");
            m_RankingReward.setText("-");
            return;
        }

        // Any non-zero id is looked up in the fixed ranking table.
        FixedRankingData.Param param = calvonor.SingletonMono<FixedData>.instance.rankingData.findFromRankingId(m_RankingId);
        m_RankingRule.setText(param.ruleDescription);
        m_RankingReward.setText(param.rewardDescription);
    }
}   // RankingView
