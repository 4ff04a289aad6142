using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Skill base class.
/// </summary>
public abstract class SkillBase : MonoBehaviour
{
	/// <summary>
    /// 戦場のコントローラー.
	/// </summary>
    protected BattleFieldController m_BattleController = null;
    
	/// <summary>
    /// 使用者.
	/// </summary>
	protected BattleChara m_Actor = null;
    
	/// <summary>
    /// スキル詳細.
	/// </summary>
	protected FixedSkillData.Param m_SkillEntity = null;
	
	/// <summary>
    /// ターゲットセレクター.
	/// </summary>
	public TargetSelectBase m_Selector = null;
    
	/// <summary>
    /// スキルエフェクトid.
	/// </summary>
    public int m_EffectIndex = 0;

    /// <summary>
    /// コスト変動値.
    /// </summary>
    protected int m_ChangeCost = 0;

    /// <summary>
    /// スキル使用可能状態.
    /// </summary>
    protected bool m_isUsable = true;

    /// <summary>
    /// カットインを再生するか.
    /// </summary>
    protected bool m_IsPlayCutin = true;

	/// <summary>
	/// BattleController
	/// </summary>
	public BattleFieldController battleController
    {
		get {
			return m_BattleController;
		}
	}
	
	/// <summary>
    /// スキル使用者 BattleChara.
	/// </summary>
	/// <value>The actor.</value>
	public BattleChara actor
    {
		get {
			return m_Actor;
		}
		set {
			m_Actor = value;
		}
	}
	
	/// <summary>
    /// SkillEntity.
	/// </summary>
	/// <value>The skill entity.</value>
	public FixedSkillData.Param skillEntity
    {
		get {
			return m_SkillEntity;
		}
		set {
			m_SkillEntity = value;
		}
	}
	
	/// <summary>
    /// ターゲットセレクター.
	/// </summary>
	/// <value>The selector.</value>
	public TargetSelectBase selector
    {
		get {
			return m_Selector;
		}
		set {
			m_Selector = value;
		}
	}
	
	/// <summary>
	/// スキルエフェクトid.
	/// </summary>
	/// <value>The effect index.</value>
	public int effectIndex
    {
		get {
			return m_EffectIndex;
		}
		set {
			m_EffectIndex = value;
		}
	}

    /// <summary>
    /// コスト変動値.
    /// </summary>
    /// <value>The change cost.</value>
	public int changeCost
    {
		get {
			return m_ChangeCost;
		}
		set {
			m_ChangeCost = value;
		}
	}
	
	/// <summary>
	/// カットインを再生するか.
	/// </summary>
	/// <value>The change cost.</value>
	public bool isPlayCutin
    {
		get {
			return m_IsPlayCutin;
		}
		set {
			m_IsPlayCutin = value;
		}
	}
	
	/// <summary>
	/// スキルタイミング.
	/// </summary>
	/// <value>The timing.</value>
	public int timing
    {
		get {
			return m_SkillEntity.timing;
		}
	}
	
    /// <summary>
    /// Awake this instance.
    /// </summary>
	private void Awake()
	{
		// Awake runs before Start. When no selector is assigned, the one on the same GameObject is
		// used.
		if(selector == null) {
			selector = GetComponent<TargetSelectBase>();
		}
	}
	
    /// <summary>
    /// Start this instance.
    /// </summary>
	protected virtual void Start()
	{
		// battleController is null until Start runs.
		m_BattleController = BattleFieldController.getComponent();
	}
	
	/// <summary>
	/// Loads the effect.
	/// </summary>
	/// <returns>The effect.</returns>
	/// <param name="effectId">Effect identifier.</param>
	protected LWFSkillSimple loadEffect(int effectId)
    {
		string resname = "Skill/Prefabs/effect/" + effectId;
		GameObject efFab = Instantiate(Resources.Load(resname)) as GameObject;
		efFab.name = effectId.ToString();
		efFab.transform.parent = transform;
		efFab.transform.localPosition = Vector3.zero;
		
		//初期化させておく.
		GameObject cacheEffect = Instantiate(efFab) as GameObject;
		// The second instance is only sent loadToCache. The returned component comes from the
		// first instance, parented to this skill.
		cacheEffect.SendMessage("loadToCache");
		
		return efFab.GetComponent<LWFSkillSimple>();
	}
	
    /// <summary>
	/// Loads the effect index.
    /// </summary>
    /// <returns>The effect index.</returns>
    /// <param name="index">Index.</param>
	protected LWFSkillSimple loadEffectIndex(int index)
	{
		int effectId = skillEntity.effect[index];
		string resname = "Skill/Prefabs/effect/" + effectId;
		UnityEngine.Object prefab = null;
		// The DLC flag picks asset bundle or Resources. Either path yields null when the asset is
		// missing.
		if (GlobalDefine.enableDLC == true)
		{
			prefab = loadAssetFromDLC(resname);
		}
		else
		{
			prefab = Resources.Load(resname);
		}
		if (prefab == null)
		{
			Debug.LogError("Can't find effect : " + effectId);
			// Returns null without instantiating anything when the prefab is missing.
			return null;
		}
		
		GameObject efFab = Instantiate(prefab) as GameObject;
		efFab.name = effectId.ToString();
		efFab.transform.parent = transform;
		efFab.transform.localPosition = Vector3.zero;
		
		GameObject cacheEffect = Instantiate(prefab) as GameObject;
		cacheEffect.SendMessage("loadToCache");
		
		return efFab.GetComponent<LWFSkillSimple>();
	}
	
	private UnityEngine.Object loadAssetFromDLC(string assetName)
	{
		UnityEngine.Object ret = null;
		// Each step logs a warning and returns null if the bundle, its download or the asset is
		// missing.
		AssetBundleRef bundle = AssetBundleManager.instance.getAssetBundleFromPool("SkillPrefabs");
		if (bundle == null)
		{
			Debug.LogWarning("SkillPrefabsBundle is Nothing");
			return null;
		}
		
		if (bundle.www == null)
		{
			Debug.LogWarning("SkillPrefabsBundle is Nothing");
			return null;
		}
		
		if (bundle.www.assetBundle == null)
		{
			Debug.LogWarning("SkillPrefabsBundle is Nothing");
			return null;
		}
		
		ret = bundle.www.assetBundle.Load(assetName, typeof(GameObject));
		if (ret == null)
		{
			Debug.LogWarning("SkillPrefabsAsset is Nothing:" + assetName);
			return null;
		}
		
		return ret;
	}
	
	/// <summary>
	/// 無効エフェクトを再生する
	/// </summary>
	protected IEnumerator runIneffective()
	{
		BattleEffectSimple ef = battleController.cloneAndLoadIneffective();
		ef.repositionMoveToLwf(0, 0);
		ef.play();
		battleController.playInEffectiveSE();
		
	    // Blocks until the ineffective effect has finished, then removes it.
	    while(true) {
			if(ef.isPlaying == false)	break;
	        yield return 0;
	    }
	    
	    Destroy(ef.gameObject);
	}
	
	/// <summary>
	/// A logical AND over the stack skills, so any one that returns false makes the skill unusable.
	/// With no stack skills, the result is true.
	/// </summary>
	public void checkUsable()
	{
		m_isUsable = true;
		for(int i = 0; i < actor.stackSkillList.Count; i++)
			m_isUsable &= actor.stackSkillList[i].isUsableSkill();
	}

	/// <summary>
	/// スキルが使えるか判定する
	/// </summary>
	public virtual bool isUsable()
	{
		// Mana is checked before the stack skill state.
		if(actor.deck.mana < getManaCost())
			return false;
		return m_isUsable;
	}

	/// <summary>
	/// パッシブスキルが使えるか判定する
	/// </summary>
	public virtual bool isUsablePassive() {
		return false;
	}

	/// <summary>
	/// コストを取得
	/// </summary>
	/// <returns>The mana cost.</returns>
	public virtual int getManaCost() {
		int cost = skillEntity.cost + changeCost;
		// Clamped at 0. A base cost of 3 with changeCost -5 gives 0.
		return cost < 0 ? 0 : cost;
	}

	//-------------------------------------
	// ダメージ算出系
	//-------------------------------------

	/// <summary>
	/// (Sub) ダメージ補正
	/// </summary>
	/// <returns>実際のダメージ値</returns>
	/// <param name="value">補正する値</param>
	protected int correctionDamage(int value) {
		// Scales by a random factor in the correction range. 100 with a correction of 0.1 gives 90
		// to 110, truncated.
		float correction = value * RandomWrapper.Range(1-BattleDefine.DAMAGE_CORRECTION, 1+BattleDefine.DAMAGE_CORRECTION);
		return (int)correction;
	}
	
	/// <summary>
	/// 自分の計算
	/// </summary>
    /// <returns>The calc damage.</returns>
	/// <param name="damage">ダメージ</param>
	protected int actorCalcDamage(float damage) {
		
		
		for(int i = 0; i < actor.stackSkillList.Count; i++) {
			damage = actor.stackSkillList[i].calcDamage(damage);
		}
		
		// Never negative after the actor's stack skills are applied in list order.
		return Mathf.Max(0, (int)damage);
	}
	
	/// <summary>
	/// 相手の計算
	/// </summary>
	/// <returns>The calc damage.</returns>
	/// <param name="damage">ダメージ</param>
    /// <param name="target">Target.</param>
	protected int calcDamage(float damage, BattleChara target) {
		return calcDamageStackSkill(damage,target);
	}
	
	/// <summary>
	/// 相手の計算(ダメージ軽減スキル系スタックスキル)
	/// </summary>
	/// <returns>The calc damage.</returns>
	/// <param name="damage">ダメージ</param>
    /// <param name="target">Target.</param>
	protected int calcDamageStackSkill(float damage, BattleChara target) {
		// A null stack list skips the modifiers and still clamps at 0.
		if(target.stackSkillList == null)
			return Mathf.Max(0, (int)damage);

		for(int i = 0; i < target.stackSkillList.Count; i++) {
			damage = target.stackSkillList[i].calcTargetDamage(damage,target);
		}
		
		return Mathf.Max(0, (int)damage);
	}

	/// <summary>
	/// (Sub) ダメージ計算
	/// </summary>
	/// <returns>The calc damage.</returns>
	/// <param name="target">Target.</param>
	/// <param name="callback">Callback.</param>
	protected IEnumerator runCalcDamage(BattleChara target, Action callback) {
		for(int i = 0; i < target.stackSkillList.Count; i++) {
			yield return StartCoroutine(target.stackSkillList[i].runCalcDamage());
		}
		
		if(callback != null)
			callback();
	}

	/// <summary>
	/// (Sub) ダメージ計算
	/// </summary>
	/// <returns>与えるダメージ値</returns>
	/// <param name="reduceHp">ダメージ値</param>
    /// <param name="target">ダメージを与える対象</param>
	protected int calcReduceHp(float reduceHp, BattleChara target) {
		for(int i = 0; i < target.stackSkillList.Count; i++) {
			reduceHp = target.stackSkillList[i].calcDamage(reduceHp);
		}
		
		// Always at least 1, unlike the other damage paths, which floor at 0.
		return Mathf.Max(1, (int)reduceHp);
	}

	/// <summary>
	/// (Sub) HP減算計算
	/// </summary>
	/// <returns>The calc reduce hp.</returns>
	/// <param name="target">Target.</param>
	/// <param name="callback">Callback.</param>
	protected IEnumerator runCalcReduceHp(BattleChara target, Action callback) {
		for(int i = 0; i < target.stackSkillList.Count; i++) {
			yield return StartCoroutine(target.stackSkillList[i].runCalcReduceHp());
		}
		
		if(callback != null)
			callback();
	}
    
    /// <summary>
	/// Run this instance.
    /// </summary>
    public IEnumerator run()
    {
        // When isPlayCutin is false, both the mana spend and the cutin are skipped.
        if (isPlayCutin)
        {
            // マナを消費する
            int manaCost = getManaCost();
            if (manaCost > 0)
            {
                // Mana is deducted before the cutin. A zero cost leaves mana and the gauge
                // untouched.
                actor.deck.mana -= manaCost;
                // ゲージ表示の更新は待たずに進める
                StartCoroutine(actor.deck.playManaGauge());
            }

            // Normal-timing skills play the regular cutin. Every other timing plays the passive
            // one.
            if (skillEntity.timing == BattleDefine.SKILL_TIMING_NORMAL)
            {
                yield return StartCoroutine(actor.playCutin());
            }
            else
            {
                yield return StartCoroutine(actor.playPassiveCutin());
            }
        }

        yield return StartCoroutine(runImpl());
    }

    /// <summary>
	/// カットインとコスト消費なしでスキルを実行する.
    /// </summary>
    public IEnumerator subrogate()
    {
        // Runs the effect with no mana spend, whatever isPlayCutin is set to.
        yield return StartCoroutine(runImpl());
    }

    /// <summary>
	/// 継承スキルの場合はこれを実行する
    /// </summary>
    protected abstract IEnumerator runImpl();
}
