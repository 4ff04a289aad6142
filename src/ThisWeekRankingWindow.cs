/*
 * Shows the player's current-week ranking: name, score, rank and an icon downloaded from a URL.
 * setupPlayerInfo fills the name and loads the icon as a coroutine, while setupRanking fills the
 * score and rank. Each empty field falls back to a dash.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ThisWeekRankingWindow : MonoBehaviour
{
    //	プレイヤー名：PlayerName
    //	ランキングポイント：ThisWeekPointNum
    //	今週ランキング順位：ThisWeekRankNum

    private UILabel m_PlayerName;			//	プレイヤー名
    private UILabel m_ThisWeekPointNum;		//	ランキングポイント
    private UILabel m_ThisWeekRankNum;		//	今週ランキング順位
    private UISprite m_CharaIcon;			//	キャラのアイコン
    private UITexture m_Texture;

    #region Unity Method

    void Awake()
    {
        m_PlayerName = transform.FindChild("PlayerName").GetComponent<UILabel>();
        m_ThisWeekPointNum = transform.FindChild("ThisWeekPointNum").GetComponent<UILabel>();
        m_ThisWeekRankNum = transform.FindChild("ThisWeekRankNum").GetComponent<UILabel>();
        m_CharaIcon = transform.FindChild("CharaIcon").GetComponent<UISprite>();
        // The sprite's atlas is cleared and a UITexture is added on the same object at the same
        // depth, so a downloaded texture draws in the sprite's place.
        m_CharaIcon.atlas = null;
        m_Texture = m_CharaIcon.gameObject.AddComponent<UITexture>();
        m_Texture.depth = m_CharaIcon.depth;

        m_PlayerName.text = "-";
        m_ThisWeekPointNum.text = "-";
        m_ThisWeekRankNum.text = "-";
    }

    #endregion Unity Method

    public IEnumerator setupPlayerInfo(Kayac.Lobi.Data.OrderDara order)
    {
        if (string.IsNullOrEmpty(order.name))
        {
            m_PlayerName.text = "-";
        }
        else
        {
            m_PlayerName.text = order.name;
        }

        if (string.IsNullOrEmpty(order.icon))
        {
            // An empty icon URL only clears the sprite atlas; a texture from an earlier download
            // stays on m_Texture.
            m_CharaIcon.atlas = null;
        }
        else
        {
            Debug.Log("icon:" + order.icon);
            WWW www = new WWW(order.icon);
            // Waits for the download to finish; on error the message is logged and the texture is
            // left unchanged.
            yield return www;

            if (null == www) {
                yield break;
            }
            if (null != www.error) {
                Debug.LogError(www.error);
                yield break;
            }
            m_Texture.mainTexture = www.texture;
        }
    }

    public void setupRanking(Kayac.Lobi.Data.OrderDara order)
    {
        if (string.IsNullOrEmpty(order.display_score))
        {
            m_ThisWeekPointNum.text = "-";
        }
        else
        {
            m_ThisWeekPointNum.text = order.display_score;
        }

        if (string.IsNullOrEmpty(order.rank))
        {
            m_ThisWeekRankNum.text = "-";
        }
        else
        {
            // Uses the same 位 suffix as the last-week window, so 3 becomes 3位.
            m_ThisWeekRankNum.text = order.rank + "位";
        }
    }

} // ThisWeekRankingWindow
