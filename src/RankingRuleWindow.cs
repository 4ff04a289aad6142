/*
 * Displays the ranking rules text in the Body label, which setText replaces.
 */
using UnityEngine;

public class RankingRuleWindow : MonoBehaviour
{
    //	ランキング規定：Body

    private UILabel m_Body;		//	ランキング規定

    #region Unity Method

    void Awake()
    {
        m_Body = transform.FindChild("Body").GetComponent<UILabel>();
    }

    #endregion Unity Method


    //表示
    public void setText(string text)
    {
        m_Body.text = text;
    }
}
