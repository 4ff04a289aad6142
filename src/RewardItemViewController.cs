/*
 * Fills the four reward item slots, Item1 to Item4, and plays their appear animations one after
 * another. setUp writes manure first, then water, then each dropped item, and skips manure or
 * water when the amount is zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RewardItemViewController : MonoBehaviour {

    public BattleResultItemIcon[] m_BattleResultItemIconArray;
    readonly int rewardItemNum = 4;

    void Awake()
    {
        m_BattleResultItemIconArray = new BattleResultItemIcon[rewardItemNum];

        for(int i = 0; i < m_BattleResultItemIconArray.Length ; i++)
        {
            m_BattleResultItemIconArray[i] = transform.FindChild("Item"+(i+1)).gameObject.AddComponent<BattleResultItemIcon>();
        }
    }

    /// <summary>
    /// setUp.
    /// </summary>
    public void setUp()
    {
        // j is the next free slot. Manure and water take up to two slots, so when both are
        // present, at most two dropped items fit in the four slots.
        int j = 0;
        var reward = BattleData.instance.reward.reward;

        // [Manure][Water]
        if (reward.manure > 0)
        {
            m_BattleResultItemIconArray[j].setUp((int)GlobalDefine.CategoryType.ITEM, 600, reward.manure);
            j++;
        }

        if (reward.water > 0)
        {
            m_BattleResultItemIconArray[j].setUp((int)GlobalDefine.CategoryType.ITEM, 500, reward.water);
            j++;
        }

        // [Item]
        foreach (ResultReward.DropItem dropItems in reward.dropItemList)
        {
            m_BattleResultItemIconArray[j].setUp((int)GlobalDefine.CategoryType.ITEM,dropItems.itemId, dropItems.val);
            j++;
        }
    }

    public IEnumerator runItemGetAnimation()
    {
        float waitTime = 0.5f;

        // Every slot is animated, filled or not, and each one waits for the previous slot's
        // coroutine; every slot gets the same 0.5 wait time.
        foreach (BattleResultItemIcon icon in this.m_BattleResultItemIconArray)
        {
            yield return StartCoroutine(icon.spawnAnimation(waitTime));
        }
    }
}
