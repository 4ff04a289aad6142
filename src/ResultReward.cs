/*
 * Computes the rewards and growth of a finished battle from the battle state and the fixed tables.
 * runRewardCheck first builds a Reward. It scales stage water, manure and user experience by a
 * rate chosen from the battle result, and on a win it also rolls the stage bonus table for items
 * and at most one seed. It then builds a GrowExp, which works out user and per-card levels on the
 * objects returned by getClone. CardGrowExp reads baseRate through BattleData.instance.reward, so
 * that must be this ResultReward, with its Reward already set, when growth is added.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResultReward
{
    public Reward reward { get; private set; }
    public GrowExp grow { get; private set; }

    /// <summary>
    /// Calculates reward and grow data.
    /// </summary>
    public void runRewardCheck()
    {
        // Order matters: GrowExp.addExp uses this Reward's userExp and cardExp, and card growth
        // reads its baseRate.
        reward = new Reward();
        reward.addReward();
        grow = new GrowExp();
        grow.addExp(reward);
    }

    /// <summary>
    /// drop item
    /// </summary>
    public class DropItem
    {
        public int itemId { get; set; }
        public int val { get; set; }
    }

    public class DropSeed
    {
        public int seedId { get; set; }
    }

    /// <summary>
    /// Reward.
    /// </summary>
    public class Reward
    {
        public int userExp { get; set; }
        public int cardExp { get; set; }
        public float baseRate { get; set; }

        /// <summary>
        /// drop.
        /// </summary>
        public int water { get; set; }
        public int beforeWater { get; set; }
        public int afterWater { get; set; }

        public int manure { get; set; }
        public int beforeManure { get; set; }
        public int afterManure { get; set; }

        public List<DropItem> dropItemList { get; private set; }
        public List<DropSeed> dropSeedList { get; private set; }

        /// <summary>
        /// Reward addition process.
        /// </summary>
        public void addReward()
        {
            dropItemList = new List<DropItem>();
            dropSeedList = new List<DropSeed>();

            int worldId = BattleData.instance.worldId;
            int areaId = BattleData.instance.areaId;
            int stageId = BattleData.instance.stageId;

            FixedBattleStageData.Param stageData;
            FixedBonusTableData.Sheet bonusSheet;

            // If the stage lookup throws, stage 1-1-1 is used instead, so a result can still be
            // built.
            try
            {
                stageData = FixedBattleStageData.findFromId(worldId, areaId, stageId);
                bonusSheet = stageData.bonusTableEntity;
            }
            catch
            {
                Debug.LogWarning("not found stageParam." + worldId + " " + areaId + " " + stageId + " ");
                stageData = FixedBattleStageData.findFromId(1, 1, 1);
                bonusSheet = stageData.bonusTableEntity;
            }


            // The rate defaults to the win rate. ESCAPE, LOSE and DRAW override it, and any other
            // result keeps the win rate.
            this.baseRate = BattleDefine.RESULT_WIN_RATE;
            switch (BattleData.instance.battleResult)
            {
                case BattleDefine.Result.ESCAPE: this.baseRate = BattleDefine.RESULT_ESCAPE_RATE; break;
                case BattleDefine.Result.LOSE: this.baseRate = BattleDefine.RESULT_LOSE_RATE; break;
                case BattleDefine.Result.DRAW: this.baseRate = BattleDefine.RESULT_DRAW_RATE; break;
            }

            UserData userData = ServerData.instance.userData;
            this.beforeWater = userData.water;
            // The cast truncates: stage water 25 at rate 0.5 gives 12. afterWater is clamped to
            // the cap, but water keeps the unclamped gain; manure below follows the same rule.
            this.water = (int)(stageData.water * this.baseRate);
            this.afterWater = Mathf.Min(userData.water + this.water, GlobalDefine.PLAYER_WATER_CAP);

            this.beforeManure = userData.manure;
            this.manure = (int)(stageData.manure * this.baseRate);
            this.afterManure = Mathf.Min(userData.manure + this.manure, GlobalDefine.PLAYER_MANURE_CAP);

            this.userExp = (int)(stageData.userExp * this.baseRate);
            FixedUserLevelData levelData = FixedData.instance.userLevelData;
            // Maps the new total experience to a level, which decides whether the max-level branch
            // below applies.
            int newLv = levelData.getCurrentLv(userData.exp + this.userExp);

            // 最大レベルを超える
            int bonusExp = 0;
            // When the gain would reach or pass maxLv, userExp becomes only what is still needed
            // to reach maxLv. That is the sum of getNextLvUpExp for levels lv to maxLv − 1, minus
            // the experience already earned inside the current level. Example: lv 8, maxLv 10,
            // steps of 100 and 120, and 30 already earned in level 8 give 220 − 30 = 190.
            if (newLv >= userData.maxLv)
            {
                newLv = userData.maxLv;
                for (int i = userData.lv; i < newLv; i++)
                {
                    if (i == 0)
                    {
                        bonusExp = 0;
                    }
                    bonusExp += levelData.getNextLvUpExp(i);
                }
                bonusExp -= userData.exp - levelData.findFromCurrentLv(userData.lv).exp;
                this.userExp = bonusExp;
            }

            // Card experience is not scaled here; CardGrowExp applies baseRate and the skill bonus
            // later.
            this.cardExp = stageData.cardExp;
            // Any result other than WIN returns here, leaving both drop lists empty but not null.
            if (BattleData.instance.battleResult != BattleDefine.Result.WIN)
            {
                // add Seed and item when winning
                return;
            }

            foreach (FixedBonusTableData.Param param in bonusSheet.list)
            {
                // Rates of 0.9999 or more always drop. Otherwise a uniform roll above the rate
                // skips the entry, so a rate of 0.3 drops only when the roll is at most 0.3.
                if (param.rate < 0.9999f)
                {
                    float rand = Random.Range(0.0f, 1.0f);
                    if (rand > param.rate)
                    {
                        continue;
                    }
                }


                switch (param.categoryId)
                {
                    // Category 3 adds an item with its amount. Entries are not merged, so two rows
                    // with the same itemId give two drops.
                    case 3:
                        // dropItem
                        DropItem dropItem = new DropItem();
                        dropItem.itemId = param.itemId;
                        dropItem.val = param.value;
                        this.dropItemList.Add(dropItem);
                        break;


                    case 4: // シード
                        // 今は一個しか当たらない
                        if (this.dropSeedList.Count >= 1)
                        {
                            // Only the first seed to pass its roll is kept; later seed rows are
                            // skipped.
                            break;
                        }
                        DropSeed dropSeed = new DropSeed();
                        dropSeed.seedId = param.itemId;
                        this.dropSeedList.Add(dropSeed);
                        break;


                    // Any category other than 3 or 4 throws, leaving the lists with whatever was
                    // added so far.
                    default:
                        throw new UnityException("invalid categoryId > " + param.categoryId);
                }
            }
        }
    }

    /// <summary>
    /// Exp. and so one
    /// </summary>
    public class GrowExp
    {
        public GrowExp()
        {
            userGrow = new UserGrowExp();
            cardGrow = new List<CardGrowExp>();
        }
        public UserGrowExp userGrow { get; private set; }
        public List<CardGrowExp> cardGrow { get; private set; }

        /// <summary>
        /// Highest afterLv among the deck's cards; it stays 0 if the deck is empty.
        /// </summary>
        public int cardMaxLv = 0;

        public void addExp(Reward reward)
        {
            UserData user = ServerData.instance.userData;

            this.userGrow.addExpUser(user, reward.userExp);

            var battleFixedDeck = BattleData.instance.playerDeck;
            // One CardGrowExp is added for each deck slot, including slots whose cardEntity is
            // null. Those return early with default values, so cardGrow indices match cardList
            // indices.
            for (int i = 0; i < battleFixedDeck.cardList.Count; i++)
            {
                CardData playCard = battleFixedDeck.cardList[i].cardEntity;
                int skillCount = battleFixedDeck.cardList[i].skillUseCount;

                var cardGrowExp = new CardGrowExp();
                cardGrowExp.addExpCard(playCard, reward.cardExp, skillCount);
                cardGrow.Add(cardGrowExp);

                if (cardGrowExp.afterLv > cardMaxLv)
                    cardMaxLv = cardGrowExp.afterLv;
            }
        }
    }

    /// <summary>
    /// UserExp grow data.
    /// </summary>
    public class UserGrowExp
    {
        public int beforeLv { get; private set; }
        public int beforeExp { get; private set; }
        public float beforeExpRate { get; private set; }

        public int afterLv { get; private set; }
        public int afterExp { get; private set; }
        /// <summary>
        /// The gain actually applied after capping, which can be less than the amount requested.
        /// </summary>
        public int getExp { get { return afterExp - this.beforeExp; } }
        public float afterExpRate { get; private set; }

        /// <summary>
        /// Add userExp.
        /// </summary>
        public void addExpUser(UserData user, int addUserExp)
        {
            user = user.getClone();

            this.beforeLv = user.lv;
            this.beforeExp = user.exp;
            this.beforeExpRate = user.getExpBarRate();

            // PowerCap
            int expMax = FixedData.instance.userLevelData.getExp(FixedData.instance.userLevelData.getMaxLv());

            // The cap is the experience total for the table's maximum level; afterExp is clamped
            // to it.
            if ((user.exp + addUserExp) >= expMax)
            {
                this.afterExp = expMax;
            }
            else
            {
                this.afterExp = user.exp + addUserExp;
            }

            user.exp = this.afterExp;
            // afterLv and afterExpRate are read only after calculateStatus has run on the updated
            // exp.
            user.calculateStatus();

            this.afterLv = user.lv;
            this.afterExpRate = user.getExpBarRate();
        }
    }

    /// <summary>
    /// CardExp grow data.
    /// </summary>
    public class CardGrowExp
    {
        public CardData cardData { get; private set; }

        public int beforeLv { get; private set; }
        public int beforeExp { get; private set; }
        public float beforeExpRate { get; private set; }

        public int afterLv { get; private set; }
        public int afterExp { get; private set; }
        public int getExp { get { return afterExp - this.beforeExp; } }
        public float afterExpRate { get; private set; }

        public bool isLost { get; private set; }

        /// <summary>
        /// maxLv and the other fields keep their defaults when addExpCard returns early on a null
        /// card.
        /// </summary>
        public int maxLv { get; private set; }
        /// <summary>
        /// Add cardExp.
        /// </summary>
        public void addExpCard(CardData cardEntity, int addCardExp, int skillCount)
        {
            if (cardEntity == null)
            {
                return;
            }

            this.cardData = (CardData)cardEntity.getClone();

            this.beforeLv = cardData.lv;
            this.beforeExp = cardData.exp;
            this.beforeExpRate = cardData.getExpBarRate();

            // max.
            float skillBonusRate = skillCount * BattleDefine.USE_SKILL_BONUS_RATE;
            // The skill bonus is added to the base rate before multiplying. For example, baseRate
            // 1.0, 3 skills at a bonus rate of 0.1 and cardExp 100 give (1.0 + 0.3) × 100 = 130,
            // truncated to an int.
            int addExp = (int)((BattleData.instance.reward.reward.baseRate + skillBonusRate) * addCardExp);
            int expMax = FixedData.instance.levelCurveData.getExp(cardData.curveId, cardData.maxLv, cardData.param.levelCap);
            // Clamps to the experience for the card's maxLv at its level cap, and trims addExp to
            // the remaining room.
            if ((cardData.exp + addExp) >= expMax)
            {
                addExp = expMax - cardData.exp;
                this.afterExp = expMax;
            }
            else
            {
                this.afterExp = cardData.exp + addExp;
            }

            cardData.exp = this.afterExp;
            cardData.calculateStatus();


            this.afterLv = cardData.lv;
            this.afterExpRate = cardData.getExpBarRate();
            maxLv = cardData.maxLv;
        }

    }
}
