/*
 * Works on the same six deck icons that the experience controller adds, fetching them with
 * GetComponent, so that controller's Awake must run first. lostAnimation clears each icon's finish
 * flag and sends lostAnimation to it. isFinishAnimation returns true only once every flag is set
 * again, whether or not the card is lost.
 */
using UnityEngine;

public class RewardLostAnimationController : MonoBehaviour
{
    public BattleResultCharaIcon[] m_BattleResultCharaIconArray;

    void Awake()
    {
        this.m_BattleResultCharaIconArray = new BattleResultCharaIcon[6];

        for (int i = 0; i < this.m_BattleResultCharaIconArray.Length; i++)
        {
            this.m_BattleResultCharaIconArray[i] = GameObject.Find("ResultPlayerDeckItem" + (i+1)).GetComponent<BattleResultCharaIcon>();
        }
    }

    /// <summary>
    /// lostAnimation.
    /// </summary>
    public void lostAnimation()
    {
        foreach (var m_BattleResultCharaIcon in m_BattleResultCharaIconArray)
        {
            m_BattleResultCharaIcon.finish = false;
            m_BattleResultCharaIcon.SendMessage("lostAnimation", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// setGrowInfo.
    /// </summary>
    public void setGrowInfo()
    {
        // Passes setGrowInfo on to every icon; the reward controller calls this first in its
        // setUp.
        foreach (var m_BattleResultCharaIcon in m_BattleResultCharaIconArray)
        {
            m_BattleResultCharaIcon.setGrowInfo();
        }
    }

    public bool isFinishAnimation()
    {
        foreach (var m_BattleResultCharaIcon in m_BattleResultCharaIconArray)
        {
            if (m_BattleResultCharaIcon.finish == false)
            {
                return false;
            }
        }
        return true;
    }
}
