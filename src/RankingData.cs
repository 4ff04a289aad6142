/*
 * Holds unsent weekly ranking values, starting as an empty array rather than null.
 */
using UnityEngine;
using System;
using calvonor;

[System.Serializable]
public class RankingData
{
    // 未送信の週間ランキング
    public int[] unsentRankingWeeklies;

    public RankingData()
    {
        this.unsentRankingWeeklies = new int[0];
    }
}
