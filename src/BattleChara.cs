/*
 * Holds one battle unit's stats, card, skills, stack effects and movement pattern, and links the
 * unit to its thumbnail, the field controller and the shared highlight objects. Setup runs
 * initialize, which calls initializeAttack to bind the deck and card, reset stats and load the
 * attack skill, and then loads the native skill. A subclass's setupChara then sets the side and
 * the movement pattern. In battle, damage and reduction lower hp and mark the unit DEAD through
 * the controller's dead list. Stat changes refresh the thumbnail, and the footer when it shows
 * this unit, while coroutines run attacks, passive skills and hp bar animations. Skill prefabs
 * load from the skill asset bundle or from Resources, depending on GlobalDefine.enableDLC.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class BattleChara : MonoBehaviour
{
    #region BattleChara Variable
    protected int m_BattleId = 0; //バトルユニットID
    protected int m_BattlePosId = 0; //バトルユニット配置場所
    protected int m_BaseMaxHp = 0; // バトルユニット現在の最大体力値
    protected int m_BaseAttack = 0; // バトルユニット、現在の基礎攻撃力
    protected int m_Hp = 0; //バトルユニット現在の体力値
    protected int m_MaxHp = 0; // バトルユニット、現在最大体力値
    protected int m_Attack = 0; // バトルユニット、現在の攻撃力
    protected bool m_IsPromoted = false; // バトルユニット、昇格中フラグ
    protected int m_SkillPriority = 0; // バトルユニット、スキル優先行動数値

    protected BattleDeck m_Deck; // バトルユニット、カードデック
    protected BattleDefine.Condition m_Condition; // バトルユニット、現在の状態異常
    protected BattleCharaButtonThumbImage m_ThumImage; // バトルユニット、サムネイルイメージ
    protected BattleFieldController m_BattleController; // バトルユニット、フィールドセンターコントローラー

    protected BattleFixedCard m_BattleCardData; // バトルユニット、攻撃カード
    protected SkillBase m_SkillAttack; // バトルユニット、アタックスキル参照
    protected SkillBase m_SkillNative; // バトルユニット、ネイティブスキル参照

    /// <summary>
    /// The pattern from the card, plus any promotion pattern that promoted ORs into it; it is the
    /// pattern that moves returns to on promotion.
    /// </summary>
    protected bool[] m_BaseMoves; // バトルユニット、最大移動パターン
    /// <summary>
    /// The pattern actually used for movement and highlights; addMoves can extend it without
    /// touching m_BaseMoves.
    /// </summary>
    protected bool[] m_Moves; // バトルユニット、現在の移動パターン
    protected List<SkillStackBase> m_StackSkillList; // バトルユニット、スタックスキルリスト
    /// <summary>
    /// One entry is appended per damageTo(actor, damage) call, so the same actor can appear several
    /// times.
    /// </summary>
    protected List<DamagedActors> m_DamagedActors; // バトルユニット、ダメージを与える原因
    protected bool m_IsPlayer; // バトルユニット、プレイヤーか判別フラグ
    protected BattleFieldHighlightController m_Highlight; // バトルユニット、スポットライト
    protected BattleFieldHighlightController m_CharaAnchor; // バトルユニット、キャラを乗せる台座
    #endregion

    #region Getter&Setter&Property
    /// バトルユニットID
    public int battleId { get { return m_BattleId; } set { m_BattleId = value; } }
    /// バトルユニットの配置場所
    public int battlePosId { get { return m_BattlePosId; } set { m_BattlePosId = value; } }
    /// バトルユニットの基礎最大体力値
    public int baseMaxHp { get { return m_BaseMaxHp; } set { m_BaseMaxHp = value; } }
    /// バトルユニットの基礎攻撃力
    public int baseAttack { get { return m_BaseAttack; } set { m_BaseAttack = value; } }
    // バトルユニットの体力
    public int hp { get { return m_Hp; } set { m_Hp = value; } }
    /// バトルユニットに現在の最大体力値
    public int maxHp { get { return m_MaxHp; } set { m_MaxHp = value; } }
    /// バトルユニットに現在の攻撃力
    public int attack { get { return m_Attack; } set { m_Attack = value; } }
    /// バトルユニットの昇格中フラグ
    public bool isPromoted { get { return m_IsPromoted; } set { m_IsPromoted = value; } }
    /// バトルユニットの行動回数追加スキルの優先度
    public int skillPriority { get { return m_SkillPriority; } set { m_SkillPriority = value; } }
    /// バトルユニットの基礎移動パターン
    public bool[] baseMoves { get { return m_BaseMoves; } set { m_BaseMoves = value; } }
    /// バトルユニットの現在の移動パターン
    public bool[] moves { get { return m_Moves; } set { m_Moves = value; } }
    /// バトルユニットカードデック
    public BattleDeck deck { get { return m_Deck; } }
    /// バトルユニットの現在の状態異常
    public BattleDefine.Condition condition { get { return m_Condition; } set { m_Condition = value; } }
    /// バトルユニットのサムネイルイメージ
    public BattleCharaButtonThumbImage thumImage { get { return m_ThumImage; } set { m_ThumImage = value; } }
    /// バトルユニットのフィールドコントローラー
    public BattleFieldController battleController { get { return m_BattleController; } }
    /// バトルユニット攻撃カード
    public BattleFixedCard battleCardData { get { return m_BattleCardData; } set { m_BattleCardData = value; } }
    /// バトルユニットのカードデータ
    public CardData cardData { get { return m_BattleCardData == null ? null : m_BattleCardData.cardEntity; } }
    /// バトルユニットのカードパラメータ
    public FixedCardData.Param cardEntity { get { return cardData.param; } }
    /// バトルユニットの攻撃スキル
    public SkillBase skillAttack { get { return m_SkillAttack; } }
    /// バトルユニットのネイティブスキル
    public SkillBase skillNative { get { return m_SkillNative; } }
    /// バトルユニットのスタックスキルリスト
    public List<SkillStackBase> stackSkillList { get { return m_StackSkillList; } }
    /// バトルユニットのダメージ与えた原因リスト
    public List<DamagedActors> damagedActors { get { return m_DamagedActors; } }
    /// バトルユニットのプレイヤー判別フラグ
    public bool isPlayer { get { return m_IsPlayer; } }
    /// スポットライト
    public BattleFieldHighlightController highlight { get { return m_Highlight; } }
    /// バトルユニットを乗せるキャラアンカー
    public BattleFieldHighlightController charaAnchor { get { return m_CharaAnchor; } }
    /// バトルユニットが存在している判定フラグ
    public bool isExists { get { return (cardData != null); } }
    /// バトルユニットの生存判定フラグ
    public bool isAlive
    {
        // Any condition other than NONE counts as not alive, and so does a unit with no card data.
        get
        {
            if (isExists == false)
            {
                return false;
            }
            else
            {
                if (condition != BattleDefine.Condition.NONE)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
    }
    /// バトルユニットのアクティブ判定フラグ
    public bool isActive { get { return isExists && thumImage.charaThumbImage.gameObject.activeSelf; } }
    /// バトルユニットの体力割り合い
    public float hpRate { get { return hp <= 0 ? 0.0f : hp / (float)maxHp; } }

    #endregion

    /// ゲームオブジェクトが生成する際の動作
    protected virtual void Awake()
    {
        // Both controllers are looked up by name in the scene, so those objects must exist before
        // this unit wakes. Every unit shares the same two controllers.
        m_Highlight = GameObject.Find("BattleMainLight").GetComponent<BattleFieldHighlightController>();
        m_CharaAnchor = GameObject.Find("BattleMainCharaAnchor").GetComponent<BattleFieldHighlightController>();
        // Created here rather than in initialize, because damageTo(actor, damage) appends to this
        // list.
        m_DamagedActors = new List<DamagedActors>();
    }

    /// バトルユニットのサムネイル処理
    public virtual void setupChara()
    {
        // Uses the BattleCharaButtonThumbImage that initializeAttack adds to CharaIcon, so
        // initializeAttack must run first. Subclasses set m_IsPlayer before calling this, because
        // the flag is passed on here.
        transform.FindChild("CharaIcon").GetComponent<BattleCharaButtonThumbImage>().setupBattleChara(isPlayer);
    }

    /// バトルユニットのカードステータスセットアップ
    public void setupParam()
    {
        // Current hp is refilled to the card's full hp, and the skill priority counter is cleared,
        // before the current max hp and attack are copied from the base values.
        hp = cardData.hp;
        baseMaxHp = cardData.hp;
        baseAttack = cardData.attack;
        skillPriority = 0;
        setParamToBase();
    }

    /// 基礎バトルパラメータに一致させる処理
    public virtual void setParamToBase()
    {
        maxHp = baseMaxHp;
        attack = baseAttack;
    }

    /// バトルユニットの初期化
    public virtual void initialize(BattleDeck deck, BattleFixedCard card)
    {
        // 攻撃ハンドラーの初期化
        initializeAttack(deck, card);
        // カードが存在していない場合
        if (card == null || card.cardEntity == null)
        {
            return;
        }
        // 参照先IDが設定されていない場合
        if (cardEntity.skillEntity.referenceId == 0)
        {
            // A non-zero referenceId makes the native skill load the prefab of the referenced
            // skill. The card's own skillEntity is still assigned to it below.
            m_SkillNative = createSkill(cardEntity.skillId);
        }
        else
        {
            m_SkillNative = createSkill(cardEntity.skillEntity.referenceId);
        }
        if (m_SkillNative != null)
        {
            m_SkillNative.skillEntity = cardEntity.skillEntity;
        }
        // 使用不可能なカードのリストを取得
        var cards = calvonor.SingletonMono<BattleData>.instance.disabledCards;
        // 使用不可能なカードが存在していない場合
        if (cards == null)
        {
            return;
        }
        // カードを検索
        for (int i = 0; i < cards.Length; i++)
        {
            // カードIDが使用不可能なカードに存在している場合
            if (cards[i] == card.cardEntity.cardId)
            {
                // A card listed in BattleData.disabledCards keeps its attack skill but loses the
                // native skill. skillNative then stays null, and getSkillPriorityValue and
                // addSkillCost treat it as "no skill".
                m_SkillNative = null;
                break;
            }
        }
    }

    /// バトルユニットの初期化
    public virtual void initializeAttack(BattleDeck deck, BattleFixedCard card)
    {
        // Deck, card and controller are bound before the null-card check, so an empty slot still
        // gets a thumbnail and a controller but keeps zero stats and no skills.
        m_Deck = deck;
        m_BattleCardData = card;
        m_BattleController = BattleFieldController.getComponent();
        thumImage = transform.FindChild("CharaIcon").gameObject.AddComponent<BattleCharaButtonThumbImage>();
        thumImage.initialize();

        if (card == null || card.cardEntity == null)
        {
            return;
        }

        setupParam();
        condition = BattleDefine.Condition.NONE;
        isPromoted = false;
        // This runs before initialize creates the native skill. m_SkillNative is cleared at the
        // end so that a reinitialized unit drops any native skill it had before.
        m_SkillAttack = createSkill(cardEntity.attackId);
        if (m_SkillAttack != null)
        {
            m_SkillAttack.skillEntity = cardEntity.attackSkillEntity;
        }
        m_StackSkillList = new List<SkillStackBase>();
        m_SkillNative = null;
    }
    #region Skill

    /// バトルユニットのスキル生成
    /// @param skillId スキルID
    /// @return スキルベース
    private SkillBase createSkill(int skillId)
    {
        // Skill IDs of zero or below mean "no skill" and produce null without any loading.
        if (skillId <= 0)
        {
            return null;
        }

        // 引数のスキルIDから検索用のフォルダ名を作る
        string prefabFolderName = ((skillId / 1000) * 1000).ToString("0000");
        // スキルプレハブのアセットパスを作る
        string prefabAssetPath = "Skill/Prefabs/" + prefabFolderName + "/" + skillId.ToString();
        // The folder is the skill ID rounded down to a thousand and formatted as four digits.
        // Skill 2345 loads "Skill/Prefabs/2000/2345", and skill 45 loads "Skill/Prefabs/0000/45".
        UnityEngine.Object prefabAsset = null;
        // ダウンロードコンテンツの読み込み
        if (GlobalDefine.enableDLC)
        {
            prefabAsset = loadAssetForSkillPrefabs(prefabAssetPath);
        }
        // リソースから読み込み
        else
        {
            prefabAsset = Resources.Load(prefabAssetPath);
        }

        // 読み込みたいスキルプレハブが存在しない場合
        if (prefabAsset == null)
        {
            Debug.LogWarning("Can't find skill : " + skillId);
            return null;
        }
        // スキルプレハブを生成
        GameObject prefab = Instantiate(prefabAsset) as GameObject;
        // The instance is renamed to its asset path. Its actor is set to this unit, so the skill
        // knows who uses it.
        prefab.name = prefabAssetPath;
        SkillBase skill = prefab.GetComponent<SkillBase>();
        skill.actor = this;
        return skill;
    }

    /// バトルユニットのスキル参照取得
    /// @param assetName アセット名
    /// @return スキルオブジェクト
    private UnityEngine.Object loadAssetForSkillPrefabs(string assetName)
    {
        // 返却値
        UnityEngine.Object result = null;
        // アセットバンドル参照の取得
        AssetBundleRef assetBundle = calvonor.SingletonMono<AssetBundleManager>.instance.getAssetBundleFromPool("SkillPrefabs");
        // アセットバンドル参照が存在していない場合
        if (assetBundle == null)
        {
            // Each of the three checks (pooled bundle, its www, and the loaded AssetBundle) logs
            // and returns null. Callers then log their own warning and return null.
            Debug.LogWarning("SkillPrefabsBundle is Nothing");
            return null;
        }
        // アセットバンドル参照データが存在していない場合
        if (assetBundle.www == null)
        {
            Debug.LogWarning("SkillPrefabsBundle is Nothing");
            return null;
        }
        // アセットバンドルが存在していない場合
        if (assetBundle.www.assetBundle == null)
        {
            Debug.LogWarning("SkillPrefabsBundle is Nothing");
            return null;
        }
        // アセットの読み込み
        result = assetBundle.www.assetBundle.Load(assetName, typeof(GameObject));
        // 読み込んだアセットが存在していない場合
        if (result == null)
        {
            Debug.LogWarning("SkillPrefabsAsset is Nothing:" + assetName);
            return null;
        }
        // 返却値を返す
        return result;
    }

    /// スタックスキル生成
    /// @param stackSkillName スキルアセット名
    /// @param スキルベース
    public SkillStackBase createStackSkill(string stackSkillName)
    {
        // スキルプレハブのアセットパスを作る
        string prefabAssetPath = "Skill/Prefabs/Stack/" + stackSkillName;
        // Stack prefabs live under Skill/Prefabs/Stack/ by name. Unlike createSkill, no actor is
        // set here, and the caller must fill in the ownership fields.
        UnityEngine.Object prefabAsset = null;
        // ダウンロードコンテンツの読み込み
        if (GlobalDefine.enableDLC)
        {
            prefabAsset = loadAssetForSkillPrefabs(prefabAssetPath);
        }
        // リソースから読み込み
        else
        {
            prefabAsset = Resources.Load(prefabAssetPath);
        }
        // 読み込みたいスキルプレハブが存在しない場合
        if (prefabAsset == null)
        {
            Debug.LogWarning("Can't Find StackSkill : " + stackSkillName);
            return null;
        }
        // スキルプレハブを生成
        GameObject prefab = Instantiate(prefabAsset) as GameObject;
        prefab.name = prefabAssetPath;
        SkillStackBase skill = prefab.GetComponent<SkillStackBase>();
        return skill;
    }

    // パッシブスキルを実行する
    public virtual IEnumerator runPassiveSkill()
    {
        // 所持スキルが使用可能ではない場合
        if (skillNative.isUsable() == false)
        {
            // Assumes skillNative is set. Targets are selected first, and usability is checked
            // again with isUsablePassive after selection, so the outcome can depend on the chosen
            // targets.
            yield break;
        }
        // ターゲット選択
        yield return StartCoroutine(skillNative.selector.select());
        // パッシブスキルを使用可能ではない場合
        if (skillNative.isUsablePassive() == false)
        {
            yield break;
        }
        // スキルを実行
        yield return StartCoroutine(skillNative.run());
    }

    #region StackSkill

    /// <summary>
    /// スタックスキルの取得
    /// 取得できない場合は、Nullを返却
    /// </summary>
    /// <returns>スタックスキル</returns>
    public Type getStackSkill<Type>() where Type : SkillStackBase
    {
        // Matches the exact runtime type only, so a subclass of Type is not returned. The first
        // match in list order wins.
        for (int i = 0; i < stackSkillList.Count; i++)
        {
            if (stackSkillList[i].GetType() == typeof(Type))
            {
                return (Type)stackSkillList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// スタック重複データを全てを取得する
    /// </summary>
    public Type[] getStackSkills<Type>() where Type : SkillStackBase
    {
        // Collects every stack of exactly this type in list order. It returns an empty array when
        // none is found.
        List<Type> result = new List<Type>();
        for (int i = 0; i < stackSkillList.Count; i++)
        {
            if (stackSkillList[i].GetType() == typeof(Type))
            {
                result.Add((Type)stackSkillList[i]);
            }
        }
        return result.ToArray();
    }

    /// <summary>
    /// スタックを付与させる
    /// </summary>
    public void attachStackSkill(SkillStackBase stack)
    {
        // The stacker must be set before attach, which can rely on it. This method does not add
        // the stack to stackSkillList itself.
        stack.stacker = this;
        stack.attach();
    }

    /// <summary>
    /// スタックスキルを削除する
    /// </summary>
    /// <returns>削除時の動作アニメーション</returns>
    public IEnumerator removeStackSkill(SkillStackBase skill)
    {
        // リストから外す
        stackSkillList.Remove(skill);

        // リムーブアニメーション開始
        yield return StartCoroutine(skill.runDetach());
        // The stack leaves the list before its detach animation runs, so lookups during runDetach
        // no longer find it. detach runs after the animation, and then the GameObject is
        // destroyed.
        skill.detach();
        // GameObject削除
        Destroy(skill.gameObject);
    }


    #endregion // StackSkill

    #endregion // Skill


    /// <summary>
    /// 通常ダメージ
    /// </summary>
    /// <returns>ダメージの影響</returns>
    public BattleDefine.Condition damageTo(int damage)
    {
        // Hp is clamped at 0. For example, hp 30 and damage 50 gives 0, not -20.
        hp = Mathf.Max(0, hp - damage);
        // 生存ならば、ダメージのみを処理
        if (hp > 0)
        {
            return BattleDefine.Condition.NONE;
        }

        // HP0以下かつ死亡の状態異常にかかってない場合
        if (condition == BattleDefine.Condition.NONE)
        {
            // The DEAD mark and the deadCharaList entry happen only when the condition was NONE. A
            // second lethal hit on a unit already marked DEAD returns NONE and adds no duplicate
            // entry.
            condition = BattleDefine.Condition.DEAD;
            // カード実体が存在している場合
            if (isExists)
            {
                battleController.deadCharaList.Add(this);
            }
            return BattleDefine.Condition.DEAD;
        }
        return BattleDefine.Condition.NONE;
    }

    /// <summary>
    /// 誰かから通常ダメージ
    /// </summary>
    /// <returns>ダメージの影響</returns>
    public BattleDefine.Condition damageTo(BattleChara actor, int damage)
    {
        // Applies the damage first and then records the source. The record is kept even when the
        // hit is lethal or the unit was already dead.
        BattleDefine.Condition condition = damageTo(damage);
        // ダメージを与えたキャラを登録する
        damagedActors.Add(new DamagedActors(actor, damage));
        return condition;
    }

    /// <summary>
    /// ダメージと違い、影響は残さない還元
    /// </summary>
    /// <returns>戦闘不可状態になるかどうか</returns>
    public BattleDefine.Condition reduceTo(int reduceHp)
    {
        // Unlike damageTo, this records no source and does not check the current condition before
        // marking DEAD and adding this unit to deadCharaList.
        hp = Mathf.Max(0, hp - reduceHp);
        // 生存ならば、ダメージのみを処理
        if (hp > 0)
        {
            return BattleDefine.Condition.NONE;
        }

        // HP0以下ならば、状態異常を行って死亡
        condition = BattleDefine.Condition.DEAD;
        // カード実体が存在している場合
        if (isExists)
        {
            battleController.deadCharaList.Add(this);
        }
        return BattleDefine.Condition.DEAD;
    }

    /// <summary>
    /// 指定したHPでの蘇生
    /// </summary>
    /// <param name="revivalHp">復活時のHP</param>
    public void resurrect(int revivalHp)
    {
        // ステータスを戻す
        hp = revivalHp;
        // Clearing the condition makes isAlive true again, as long as card data exists. That
        // matters for the stack loops below, which check isAlive.
        condition = BattleDefine.Condition.NONE;
        resetHpBar();
        resetActivateIcon();
        thumImage.charaThumbImage.statusInfo.stateIcon.synchro();

        // 復活させるキャラ
        List<BattleChara> resurrectTargets = new List<BattleChara>();
        resurrectTargets.AddRange(battleController.playerDeck.aliveList);
        resurrectTargets.AddRange(battleController.enemyDeck.aliveList);
        // 復活させるキャラのステータスに影響を与えるものを戻す
        for (int i = 0; i < resurrectTargets.Count; i++)
        {
            // その場に存在するStackSkillの全てを検索する
            for (int j = 0; j < resurrectTargets[i].stackSkillList.Count; j++)
            {
                // Scans stacks on every unit in both decks' alive lists. Stacks whose actor has
                // this unit's battleId refresh their icons for the returning caster. The match is
                // by battleId, not by reference.
                SkillStackBase skill = resurrectTargets[i].stackSkillList[j];
                // Target指定されているか
                if (skill.actor.battleId != this.battleId)
                {
                    continue;
                }
                skill.actorResurrectIconUpdate();
            }
        }

        // 自分がかけられているスタックを戻す
        for (int i = 0; i < stackSkillList.Count; i++)
        {
            // StackSkillの所有者が生存していなければ、スキップ
            if (stackSkillList[i].actor.isAlive == true)
            {
                // Stacks on this unit refresh only when their caster is alive at this point.
                // Stacks from dead casters keep their current icons.
                stackSkillList[i].actorResurrectIconUpdate();
            }
        }
    }

    /// <summary>
    /// 即死
    /// </summary>
    public void instantDeath()
    {
        // Sets DEAD and hp 0 directly, without adding to deadCharaList as damageTo and reduceTo
        // do. The stack icons are then refreshed on both decks.
        condition = BattleDefine.Condition.DEAD;
        hp = 0;
        resetActivateIcon();
        // StackSkillを破棄させて、スキルアイコンを消す
        battleController.playerDeck.updateStackSkillIcon();
        battleController.enemyDeck.updateStackSkillIcon();
    }

    /// <summary>
    /// アイコン座標を取得する
    /// </summary>
    /// <returns>アイコン座標</returns>
    public Vector3 getIconPositon()
    {
        return thumImage.getIconPositon();
    }

    ///アクティブアイコンのリセット
    public void resetActivateIcon()
    {
        thumImage.resetActivateIcon();
    }

    /// StackSkillの更新
    public void updateStackSkillIcon()
    {
        for (int i = 0; i < stackSkillList.Count; i++)
        {
            if (stackSkillList[i].actor.isAlive == false)
            {
                // Called for each stack on this unit whose caster is not alive. Stacks from living
                // casters are left as they are.
                stackSkillList[i].actorDeadIconUpdate();
            }
        }
    }

    /// 体力ゲージの再生
    public IEnumerator playHpBar()
    {
        // Waits for the thumbnail's bar animation to finish before refreshing the footer. The
        // footer refreshes only when it currently shows this unit's battleId.
        yield return StartCoroutine(thumImage.playHpBar(hp, maxHp));

        // カードステータス更新
        if (battleController.footer.battleId != battleId)
        {
            yield break;
        }
        battleController.footer.updateCardData(this);
    }

    /// 体力ゲージのリセット
    public void resetHpBar()
    {
        thumImage.resetHpBar(hp, maxHp);
    }

    /// 体力ゲージ再生終了判別
    public bool isFinishHpBarAnim
    {
        get
        {
            return thumImage.isFinishHpBarAnim;
        }
    }

    #region BattleChara MoveBase

    /// <summary>
    /// 移動パターンを宝箱パターンに変更する
    /// </summary>
    public void promoted()
    {
        // Each side uses its own promotion pattern, because enemy patterns are stored mirrored.
        bool[] MOVE_DATA = isPlayer ? BattleDefine.BATTLE_CHANGE_MOVES : BattleDefine.BATTLE_CHANGE_MOVES_ENEMY;

        // 現在の移動パターンに宝箱の移動パターンを付与する。移動パターンはその時点の最大履歴を持つ
        addBaseMoves(MOVE_DATA);
        // 現在の移動パターンを最大履歴を持った物に設定する
        moves = (bool[])baseMoves.Clone();
        // 更新をかける
        updateMoves();

        // The flag is set after the thumbnail has already been updated with the new pattern.
        isPromoted = true;
    }

    /// バトルユニットの移動パターン設定
    public void setBaseMoves(bool[] value)
    {
        // コピー処理
        m_BaseMoves = (bool[])value.Clone();
        // Two separate copies, so changing moves never alters baseMoves or the caller's array.
        m_Moves = (bool[])value.Clone();
        // 現在の移動パターンの更新
        updateMoves();
    }

    /// 現在の移動パターン更新
    public void updateMoves()
    {
        thumImage.setMoves(moves);
    }

    /// バトルユニットの移動パターンのプラス
    public void addBaseMoves(bool[] value)
    {
        for (int i = 0; i < m_BaseMoves.Length; i++)
        {
            // Cells combine with OR, so an existing move is never removed. For example, [T,F,F]
            // with [F,T,F] gives [T,T,F]. value must be at least as long as m_BaseMoves.
            m_BaseMoves[i] = m_BaseMoves[i] || value[i];
        }
    }

    /// バトルユニットの現在の移動パターンのプラス
    public void addMoves(bool[] value)
    {
        for (int i = 0; i < m_Moves.Length; i++)
        {
            // Same OR merge as addBaseMoves, but only on the current pattern.
            m_Moves[i] = m_Moves[i] || value[i];
        }
    }

    /// バトルユニットの移動パターン数値の取得
    public int getMoveCount()
    {
        // Counts the enabled cells in the current pattern. For example, [T,F,T] gives 2.
        int result = 0;
        for (int i = 0; i < m_Moves.Length; i++)
        {
            if (m_Moves[i] == true)
            {
                result++;
            }
        }
        return result;
    }

    #endregion // BattleChara MoveBase

    #region BattleChara StatusBase

    /// バトルユニットの攻撃上方
    public void attackUp(int value)
    {
        // Raises attack and caps it at BattleDefine.ATTACK_MAX. The footer is refreshed only when
        // it shows this unit.
        attack = Mathf.Min(attack + value, BattleDefine.ATTACK_MAX);
        // サムネイル自身のステータス更新
        thumImage.updateAttackNum();

        // カードステータス更新
        if (battleController.footer.battleId != battleId)
        {
            return;
        }
        battleController.footer.updateCardData(this);
    }

    /// バトルユニットの攻撃力に数値を設定
    public void setAttack(int value)
    {
        attack = Mathf.Min(value, BattleDefine.ATTACK_MAX);
        thumImage.updateAttackNum();
        // カードステータス更新
        if (battleController.footer.battleId != battleId)
        {
            return;
        }
        battleController.footer.updateCardData(this);
    }

    /// バトルユニットの攻撃下方
    public void attackDown(int value)
    {
        // Lowers attack, which is clamped at 0 and never goes negative.
        attack = Mathf.Max(attack - value, 0);
        // サムネイル自身のステータス更新
        thumImage.updateAttackNum();

        // カードステータス更新
        if (battleController.footer.battleId != battleId)
        {
            return;
        }
        battleController.footer.updateCardData(this);
    }

    /// バトルユニットのアタック更新
    public void updateAttack()
    {
        // サムネイル自身のステータス更新
        thumImage.updateAttackNum();

        // カードステータス更新
        if (battleController.footer.battleId != battleId)
        {
            return;
        }
        battleController.footer.updateCardData(this);
    }

    /// バトルユニットのスキルコスト補正
    public void addSkillCost(int value)
    {
        if (skillNative == null)
        {
            return;
        }
        // The change adds up across calls. The skill icon is enabled only while the deck's mana
        // covers getManaCost(), which presumably includes changeCost.
        skillNative.changeCost += value;
        if (deck.mana < skillNative.getManaCost())
        {
            // ネイティブスキルが使えない
            thumImage.enableSkillIcon(false);
        }
        else
        {
            thumImage.enableSkillIcon(true);
        }

        // カードステータス更新
        if (battleController.footer.battleId != battleId)
        {
            return;
        }
        battleController.footer.updateCardData(this);
    }
    #endregion // BattleChara StatusBase

    #region BattleChara ClickBase


    /// クリック押下イベントメソッドの割り振り
    public void setOnClickEvent()
    {
        // The handler is assigned through the type name, so it is shared by every thumbnail. The
        // last unit to call this decides which selectDetailChara runs on a click.
        BattleCharaButtonThumbImage.pushHandler = selectDetailChara;
    }

    /// クリック時の処理
    protected virtual void selectDetailChara(BattleChara target)
    {
        battleController.footer.showCardData(target);
    }

    /// クリック時にカードデータを表示
    public void showFooter()
    {
        battleController.footer.showCardData(this);
    }

    /// クリック時の処理
    public void showHighlight()
    {
        // The spotlight shows this unit's move pattern from its position, the anchor marks the
        // position, and the footer shows its card.
        highlight.showHighlight(battlePosId, moves, isPlayer);
        charaAnchor.showHighlight(battlePosId);
        battleController.footer.showCardData(this);
    }

    /// 選択非アクティブ状態への変更
    public void hideHightlight()
    {
        highlight.hideHighlight();
        charaAnchor.hideHighlight(battlePosId);
    }

    /// ドロップ処理
    public void dropItem(GameObject obj)
    {
        // Both highlights are hidden before the subclass reacts to the drop.
        highlight.hideHighlight();

        charaAnchor.hideHighlight(battlePosId);
        dropItemAction(obj);
    }

    /// <summary>
    /// ハイライトの座標に設置した時の動作
    /// </summary>
    protected virtual void dropItemAction(GameObject obj)
    {
    }
    #endregion // BattleChara ClickBase

    /// <summary>
    /// 攻撃処理
    /// </summary>
    /// <returns>The attack.</returns>
    public virtual IEnumerator runAttack()
    {
        if (isAlive == false)
        {
            yield break;
        }

        // 宝箱なら、宝箱攻撃中のエフェクトを作成
        BattleEffectSimple ef = battleController.cloneAndLoadMovedEffect();
        // The effect is placed at the icon of the card at the deck's targetIndex, not at this
        // unit's own icon.
        Vector3 iconPos = battleController.getExistCardData(m_Deck.targetIndex).getIconPositon();
        ef.repositionMoveToLwf(iconPos.x, iconPos.y);
        ef.play();

        // 攻撃用のターゲット選択処理
        AudioPlayer.findComponent().playSE("se_battle_putdown", false);
        // Target selection must finish before the attack skill runs.
        yield return StartCoroutine(skillAttack.selector.select());
        // 攻撃用スキルを実行
        yield return StartCoroutine(skillAttack.run());

        while (ef.isPlaying)
        {
            // Waits one frame per loop until the effect stops, then destroys the effect object.
            yield return 0;
        }

        Destroy(ef.gameObject);
    }

    #region 移動パターン計算

    /// 移動可能なインデックス配列を返す関数
    public List<int> getCanMoveIndexs()
    {
        return getCanMoveIndexs(battlePosId);
    }

    /// 移動可能なインデックス配列を返す関数
    public List<int> getCanMoveIndexs(int currentPosId)
    {
        // 戦場Xの左端、右端であるか。そして移動行列数をずらしていくか
        // 移動行列左端は0 なので変更するとずらす
        int COLUMN_LEFT_INDEX = 0;
        // zangekiのみ戦場端で右端は2
        // なので変更するとずらす
        int COLUMN_RIGHT_INDEX = BattleDefine.LINE_CHARA_NUM;
        // 移動可能なインデックス配列
        List<int> result = new List<int>();

        // 奇数の場合は中央にくる LINE_CHARA_NUM(3)
        int columnIndex = currentPosId % BattleDefine.LINE_CHARA_NUM;
        // In the leftmost column, the move grid's left column is skipped, and in the rightmost
        // column its right column is skipped. This keeps an offset from wrapping onto the
        // neighbouring row's opposite edge.
        if (columnIndex <= 0)
        {
            COLUMN_LEFT_INDEX = COLUMN_LEFT_INDEX + 1;
        }
        else if (columnIndex >= BattleDefine.LINE_CHARA_NUM - 1)
        {
            COLUMN_RIGHT_INDEX = COLUMN_RIGHT_INDEX - 1;
        }

        for (int y = 0; y < BattleDefine.LINE_CHARA_NUM; y++)
        {
            for (int x = COLUMN_LEFT_INDEX; x < COLUMN_RIGHT_INDEX; x++)
            {
                int allIndex = y * BattleDefine.LINE_CHARA_NUM + x;
                // The move grid is centred on the current cell, offset by half of moves.Length.
                // With width 3 and 9 cells at position 4, allIndex 0..8 maps to boards 0..8. At
                // position 3 (column 0), x starts at 1, and y=0, x=1 gives 3+1-4=0.
                int boardIndex = currentPosId + allIndex - moves.Length / 2;
                // Cells off the board or disabled in moves are skipped.
                if (boardIndex < 0 || BattleDefine.FIELD_SIZE <= boardIndex || moves[allIndex] == false)
                {
                    continue;
                }

                // 場にいるオーナーID
                BattleChara actor = highlight.m_Controller.getCardData(boardIndex);

                // IDが自分以外で指定先が敵の場所でなければスキップ
                if (actor != null && actor.isPlayer == isPlayer)
                {
                    // Cells holding a unit of the same side are excluded, so empty cells and enemy
                    // cells remain.
                    continue;
                }
                result.Add(boardIndex);
            }
        }
        return result;
    }

    /// 移動可能なインデックス配列を返す関数
    public List<int> getCanMoveIndexsWithoutMyChara()
    {
        return getCanMoveIndexsWithoutMyChara(battlePosId);
    }

    /// 移動可能なインデックス配列を返す関数
    public List<int> getCanMoveIndexsWithoutMyChara(int currentPos)
    {
        // 戦場Xの左端、右端であるか。そして移動行列数をずらしていくか
        // 移動行列左端は0 なので変更するとずらす
        int COLUMN_LEFT_INDEX = 0;
        // zangekiのみ戦場端で右端は2
        // なので変更するとずらす
        int COLUMN_RIGHT_INDEX = BattleDefine.LINE_CHARA_NUM;
        // 移動可能なインデックス配列
        List<int> result = new List<int>();

        // 奇数の場合は中央にくる LINE_CHARA_NUM(3)
        int columnIndex = currentPos % BattleDefine.LINE_CHARA_NUM;
        // Same column clipping as getCanMoveIndexs.
        if (columnIndex <= 0)
        {
            COLUMN_LEFT_INDEX = COLUMN_LEFT_INDEX + 1;
        }
        else if (columnIndex >= BattleDefine.LINE_CHARA_NUM - 1)
        {
            COLUMN_RIGHT_INDEX = COLUMN_RIGHT_INDEX - 1;
        }

        for (int y = 0; y < BattleDefine.LINE_CHARA_NUM; y++)
        {
            for (int x = COLUMN_LEFT_INDEX; x < COLUMN_RIGHT_INDEX; x++)
            {
                int targetIndex = y * BattleDefine.LINE_CHARA_NUM + x;
                int boardIndex = currentPos + targetIndex - moves.Length / 2;
                if (boardIndex < 0 || BattleDefine.FIELD_SIZE <= boardIndex || moves[targetIndex] == false)
                {
                    continue;
                }
                // Unlike getCanMoveIndexs, occupancy is never checked, so cells holding either
                // side's units are included.
                result.Add(boardIndex); continue;
            }
        }
        return result;
    }
    #endregion

    /// 優先行動数値の取得
    public int getSkillPriorityValue()
    {
        // スキルを所持していない場合
        if (skillNative == null)
        {
            // A unit without a native skill, or with an unusable one, gets priority 0.
            return 0;
        }
        // スキルが使用不可能な場合
        if (skillNative.isUsable() == false)
        {
            return 0;
        }

        // 3ターン目までは勝手に優先度をブーストする
        if (0 < skillPriority && skillPriority < 10)
        {
            // A counter from 1 to 9 is boosted by 80. For example, 3 becomes 83, while 0 or 10 and
            // above are returned unchanged.
            return skillPriority + 80;
        }
        else
        {
            return skillPriority;
        }
    }

    /// スキル優先行動制限値の更新
    public void updateSkillPriorityLimit()
    {
        // 3ターン目までは勝手に優先度をブーストする
        if (0 < skillPriority && skillPriority < 10)
        {
            // Counts down only within 1..9. For example, 3 goes to 2, then 1, then 0, and the
            // boost in getSkillPriorityValue then ends. Values of 0 or 10 and above never change.
            skillPriority--;
        }
    }

    /// <summary>
    /// ダメージ計算用クラス
    /// </summary>
    public class DamagedActors
    {
        /// <summary>
        /// One record per hit: the unit that dealt it and the damage passed in, before hp clamping.
        /// </summary>
        public BattleChara actor;
        public int damage;

        public DamagedActors(BattleChara actor, int damage)
        {
            this.actor = actor;
            this.damage = damage;
        }
    }

    #region BattleChara Abstract

    /// バトルユニットの識別サフィックス取得
    public abstract string getSuffix();
    /// バトルユニットのカットイン再生
    public abstract IEnumerator playCutin();
    /// バトルユニットのパッシブカットイン再生
    public abstract IEnumerator playPassiveCutin();

    #endregion // BattleChara Abstract
}
