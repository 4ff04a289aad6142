using System;
using UnityEngine;
using calvonor;

/// <summary>
/// One card of the player (from a server row) or a card made from its id and level (gacha, the
/// collection, enemies). Level and status are derived from exp through the card's level curve.
/// </summary>
[Serializable]
public class CardData
{
    public string uniqueId;         // 個体ID (card_id)
    public int cardId;              // カードの種類 (card_entity_id)

    //レベル
    public int lv;
    public int maxLv;               // 現在のレベル上限

    //ステータス
    public int exp;                 //経験値
    public int hp;
    public int attack;

    public bool isLocked;
    public DateTime createdDate;    //入手日時

    /// <summary>
    /// A card made from its id alone may reach the card's full level cap, so a level or exp set
    /// on it afterwards is not clipped at the cap of a newly harvested card.
    /// </summary>
    public CardData(int cardId, int lv)
    {
        this.cardId = cardId;
        this.lv = lv;
        this.maxLv = param.levelCap;
        this.exp = SingletonMono<FixedData>.instance.levelCurveData.getExp(curveId, lv, maxLv);
        calculateStatusFromLv();
    }

    public CardData(DbCardData data)
    {
        applyDbData(data);
    }

    public CardData getClone()
    {
        // Every field is a value type or a string, so this shallow copy shares nothing mutable
        // with the original.
        return this.MemberwiseClone() as CardData;
    }

    // 固定データ
    public FixedCardData.Param param
    {
        get { return SingletonMono<FixedData>.instance.cardData.findFromCardId(cardId); }
    }

    // レベルカーブID
    public int curveId
    {
        get { return param.levelCurveId; }
    }

    // カードカテゴリ (GlobalDefine.CardCategoryType)
    public int cardCategoryType
    {
        get { return param.categoryId; }
    }

    // デッキに入っているか
    public bool isUsed
    {
        get { return SingletonMono<ServerData>.instance.userDeckData.isExist(uniqueId); }
    }

    /// <summary>
    /// Level from exp, capped at maxLv, then hp and attack for that level.
    /// </summary>
    public void calculateStatus()
    {
        lv = SingletonMono<FixedData>.instance.levelCurveData.getCurrentLevel(curveId, exp, maxLv);
        calculateStatusFromLv();
    }

    /// <summary>
    /// Each level above 1 adds hpRate to the initial HP and atkRate to the initial attack, rounded
    /// down.
    /// </summary>
    private void calculateStatusFromLv()
    {
        FixedCardData.Param l_Param = param;
        hp = l_Param.initialHP + Mathf.FloorToInt(l_Param.hpRate * (lv - 1));
        attack = l_Param.initialAtk + Mathf.FloorToInt(l_Param.atkRate * (lv - 1));
    }

    public float getExpBarRate()
    {
        // At the level cap there is no next threshold to fill towards, so the bar reads empty.
        if (lv >= maxLv)
        {
            return 0;
        }
        FixedLevelCurveData l_LevelCurveData = SingletonMono<FixedData>.instance.levelCurveData;
        int l_CurrentLevelExp = l_LevelCurveData.getExp(curveId, lv, maxLv);
        int l_NextLevelExp = l_LevelCurveData.getExp(curveId, lv + 1, maxLv);
        // The fraction of the way from this level's threshold to the next.
        return ((float)exp - (float)l_CurrentLevelExp) / (float)(l_NextLevelExp - l_CurrentLevelExp);
    }

    /// <summary>
    /// データベースデータを適用.
    /// </summary>
    public void applyDbData(DbCardData data)
    {
        this.uniqueId = data.card_id;
        this.cardId = data.card_entity_id;
        this.exp = data.exp;
        this.maxLv = data.level_cap;
        this.isLocked = data.is_locked;
        if (data.got_at != null)
        {
            this.createdDate = DateTime.Parse(data.got_at);
        }
        // Level and status are derived from exp, so this must stay after exp is assigned.
        this.calculateStatus();
    }
}
