/*
 * Keeps a map from seed entity id to count, filled from DbSeedData records. Each record replaces
 * the stored count rather than adding to it, so in an array with repeated ids the last record
 * wins.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SeedHolder
{
    private Dictionary<int, int> m_SeedList;

    /// <summary>
    /// 初期化
    /// </summary>
    public SeedHolder()
    {
        m_SeedList = new Dictionary<int, int>();
    }

    /// <summary>
    /// 初期化(with data)
    /// </summary>
    public SeedHolder(DbSeedData[] datas)
    {
        m_SeedList = new Dictionary<int, int>();
        foreach (DbSeedData data in datas)
        {
            applyDbData(data);
        }
    }

    /// <summary>
    /// データを反映する
    /// </summary>
    public void applyDbData(DbSeedData data)
    {
        if (m_SeedList.ContainsKey(data.seed_entity_id))
        {
            // Overwrite, not accumulate: applying {id 3, count 2} after {id 3, count 5} leaves 2.
            m_SeedList[data.seed_entity_id] = data.count;
        }
        else
        {
            m_SeedList.Add(data.seed_entity_id, data.count);
        }
    }

    /// <summary>
    /// データを複数反映
    /// </summary>
    public void applyDbData(DbSeedData[] data)
    {
        foreach(DbSeedData seedData in data)
        {
            applyDbData(seedData);
        }
    }

    /// <summary>
    /// 所持しているシードの種類数
    /// </summary>
    public int havingTypeNum
    {
        get
        {
            int num = 0;
            foreach (KeyValuePair<int, int> pair in seedList)
            {
                // Entries with a count of 0 or less stay in the map but are not counted, so {1:3,
                // 2:0, 5:1} gives 2.
                num += (pair.Value > 0) ? 1 : 0;
            }
            return num;
        }
    }

    /// <summary>
    /// シードリスト
    /// <para>key : entity_id, value : count</para>
    /// </summary>
    public Dictionary<int, int> seedList
    {
        // Returns the live dictionary, so changes made by callers alter this holder's state.
        get { return m_SeedList; }
    }
}
