/*
 * Shows the player's last-week ranking rank and score from an OrderDara record, with a dash for
 * any empty field.
 */
using UnityEngine;

public class LastWeekRankingWindow : MonoBehaviour
{
    //	先週ランキングポイント：LastWeekPointNum
    private UILabel m_LastWeekPointNum;
    //	先週ランキング順位：LastWeekRankNum
    private UILabel m_LastWeekRankNum;

    #region Unity Method

    void Awake()
    {
        m_LastWeekPointNum = transform.FindChild("LastWeekPointNum").GetComponent<UILabel>();
        m_LastWeekRankNum = transform.FindChild("LastWeekRankNum").GetComponent<UILabel>();

        // Dashes show until setup provides data.
        m_LastWeekPointNum.text = "-";
        m_LastWeekRankNum.text = "-";
    }

    #endregion Unity Method

    //表示
    public void setup(Kayac.Lobi.Data.OrderDara order)
    {
        if (string.IsNullOrEmpty(order.rank))
        {
            m_LastWeekRankNum.text = "-";
        }
        else
        {
            // The rank gets the 位 suffix, so 12 becomes 12位, while the score is shown as given.
            m_LastWeekRankNum.text = order.rank + "位";
        }

        if (string.IsNullOrEmpty(order.display_score))
        {
            m_LastWeekPointNum.text = "-";
        }
        else
        {
            m_LastWeekPointNum.text = order.display_score;
        }
    }
}
