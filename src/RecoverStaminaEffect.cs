/*
 * LWF animation that plays a level-up message chosen by how deck cost and stamina cap change
 * between the previous and the new user level. play starts the movie at "start" and stores a
 * message number. lwfEvent_Branch then jumps to the label "message" plus that number in two
 * digits. Start loads and centres the movie, so play needs Start to have run.
 */
using UnityEngine;
using calvonor.lwfEx;

public class RecoverStaminaEffect : LWFObjectEx
{
    int m_EffectType;

    // Use this for initialization
    void Start()
    {
        loadLWF();

        moveToCenter();
    }

    private void lwfEvent_Branch()
    {
        // Two-digit label: type 1 gives "message01" and type 21 gives "message21".
        rootMovie.GotoAndPlay("message" + m_EffectType.ToString("00"));
    }

    public void play(int i_Level)
    {
        rootMovie.GotoAndPlay("start");
        m_EffectType = effectType(i_Level);


    }

    public bool isPlaying
    {
        get
        {
            return rootMovie.playing;
        }
    }

    /// <summary>
    /// Effect Type
    /// </summary>
    /// <param name="i_Level"></param>
    /// <returns></returns>
    private int effectType(int i_Level)
    {
        // Compares the level table rows for i_Level − 1 and i_Level, so i_Level must have a
        // previous row.
        FixedUserLevelData.Param userLevelParam = FixedData.instance.userLevelData.findFromCurrentLv(i_Level - 1);

        int beforeDeckCost = userLevelParam.deckCost;
        int beforeStaminaCap = userLevelParam.staminaCap;

        // Modulation check.
        var nowLevelParam = FixedData.instance.userLevelData.findFromCurrentLv(i_Level);
        int nowDeckCost = nowLevelParam.deckCost;
        int nowStaminaCap = nowLevelParam.staminaCap;

        // Stamina 21
        if((nowStaminaCap == beforeStaminaCap) && (nowDeckCost - beforeDeckCost == 1))
        {
            // Cases are checked in order: stamina +0 with cost +1 gives 21; cost +0 with stamina
            // +1 or +2 gives 11 or 12; cost +1 with stamina +1 or +2 gives 1 or 2; anything else,
            // such as stamina +3, gives 31.
            return 21;
        }

        // 11, 12 
        if (nowDeckCost == beforeDeckCost)
        {
            if (nowStaminaCap - beforeStaminaCap == 1)
                return 11;
            else if (nowStaminaCap - beforeStaminaCap == 2)
                return 12;
        }
        else if (nowDeckCost - beforeDeckCost == 1)
        {
            if (nowStaminaCap - beforeStaminaCap == 1)
                return 1;
            else if (nowStaminaCap - beforeStaminaCap == 2)
                return 2;
        }

        return 31;

    }
}
