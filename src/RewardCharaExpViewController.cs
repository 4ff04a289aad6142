/*
 * Owns the six deck result icons. Awake adds a BattleResultCharaIcon to each of
 * ResultPlayerDeckItem1 to 6, with battleId 1 to 6, and the other methods pass calls on to all of
 * them.
 */
using UnityEngine;

public class RewardCharaExpViewController : MonoBehaviour
{
    /// <summary>
    /// ResultReward's prefabs.
    /// </summary>
    public BattleResultCharaIcon[] m_BattleResultCharaIconArray;

    void Awake()
    {
        this.m_BattleResultCharaIconArray = new BattleResultCharaIcon[6];

        for (int i = 0; i < this.m_BattleResultCharaIconArray.Length; i++)
        {
            this.m_BattleResultCharaIconArray[i] = GameObject.Find("ResultPlayerDeckItem" + (i + 1)).AddComponent<BattleResultCharaIcon>();
            this.m_BattleResultCharaIconArray[i].battleId = i + 1;
        }
    }

    public void runLoadIcon()
    {
        foreach (var m_BattleResultCharaIcon in this.m_BattleResultCharaIconArray)
        {
            m_BattleResultCharaIcon.runLoadIcon();
        }
    }

    public void runCharaExpAnimation()
    {
        foreach (var m_BattleResultCharaIcon in m_BattleResultCharaIconArray)
        {
            m_BattleResultCharaIcon.finish = false;
            // Clears each icon's finish flag before sending runExpAnimation, so isFinishAnimation
            // reports false until the icons set the flag again.
            m_BattleResultCharaIcon.SendMessage("runExpAnimation", SendMessageOptions.DontRequireReceiver);
        }
    }

    public bool isFinishAnimation()
    {
        foreach (var m_BattleResultCharaIcon in m_BattleResultCharaIconArray)
        {
            // Lost cards count as finished whatever their flag. This reads m_CardGrow, so every
            // icon needs its grow data before it is polled.
            if (m_BattleResultCharaIcon.finish == false && m_BattleResultCharaIcon.m_CardGrow.isLost == false)
            {
                return false;
            }
        }
        return true;
    }
}
