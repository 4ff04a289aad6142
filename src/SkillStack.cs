/*
 * Implements battle status stacks carried by characters: a shared base class and subclasses that
 * raise attack, set off an area blast at turn end, scale or reduce damage, grant an extra attack,
 * drain HP to the granting character, or block skill use. Each stack holds the actor that granted
 * it and the stacker that carries it. attach and detach apply and undo the effect and its state
 * icon, and coroutine hooks for turn start, attack, turn end and detach are left empty in the base
 * class for subclasses to fill. Most subclasses count the stack down in runTurnEnd through
 * countMinus, and only at the turn end of the stacker's own side. Awake fixes the skill name,
 * Start fetches the battle controller and creates the save dictionary, and toSaveString and parse
 * round-trip a stack through LitJson, with each subclass adding its own keys. Effects are loaded
 * once as templates under the stack object and cloned for each playback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using calvonor;



/// <summary>
/// スキルスタックベースクラス
/// </summary>
public abstract class SkillStackBase : MonoBehaviour
{
	/// <summary>
	/// Taken from BattleFieldController.getComponent in Start, or in parse when a stack is restored
	/// before Start has run.
	/// </summary>
	protected BattleFieldController m_BattleController;
	/// <summary>
	/// Character that granted the stack; SkillStackHpDrain heals this one and checks that it is
	/// alive before draining.
	/// </summary>
	protected BattleChara m_Actor;
	/// <summary>
	/// Character that carries the stack; attack, damage and icon changes apply to it, and every
	/// turn-end hook compares its side with the turn player.
	/// </summary>
	protected BattleChara m_Stacker;
	/// <summary>
	/// Remaining turns; countMinus lowers it once per qualifying turn end, and a value of -1 is
	/// never lowered.
	/// </summary>
	protected int m_Count;			//カウント数値
	protected string m_SkillName;	//スキル名
	/// <summary>
	/// Set true only by SkillStackHpDrain's Awake in this file; that class's runTurnEndAll handles
	/// every carrier that shares one actor in a single pass.
	/// </summary>
	protected bool m_IsAllRun;		//全員分実行するスタックか？
	protected bool m_IsFinished;	//終わったか？
	/// <summary>
	/// Scratch dictionary reused by toSaveString; it is created in Start and cleared on each save.
	/// </summary>
	protected Dictionary<string, object> param;	//パラメータ
	
	#region プロパティ
	public BattleFieldController battleController {
		get { return m_BattleController; }
	}
	public BattleChara actor {
		get { return m_Actor; }
		set { m_Actor = value; }
	}
	public BattleChara stacker {
		get { return m_Stacker; }
		set { m_Stacker = value; }
	}
	public string skillName {
		get { return m_SkillName; }
	}
	public int count {
		get { return m_Count; }
		set { m_Count = value; }
	}
	public bool isAllRun {
		get { return m_IsAllRun; }
	}
	public bool isFinished {
		get { return m_IsFinished; }
		set { m_IsFinished = value; }
	}
	#endregion
	
	#region 抽象メソッド
	protected abstract void setSkillName();
	#endregion
	
	#region 初期化
	/// <summary>
	/// Subclasses that override Awake must call base.Awake, or the skill name is never set.
	/// </summary>
	protected virtual void Awake()
	{
		setSkillName ();
	}
	
	protected virtual void Start()
	{
		m_BattleController = BattleFieldController.getComponent ();
		
		// param exists only after Start, so toSaveString called earlier would fail on the null
		// dictionary.
		param = new Dictionary<string, object> ();
	}
	#endregion
	
	#region Save & Load
	/// <summary>
	/// セーブ用文字列生成
	/// </summary>
	public string toSaveString()
	{
		// Clearing first matters because Dictionary.Add throws on a duplicate key, so a second
		// save would otherwise fail.
		param.Clear ();
		param.Add ("count", count);
		param.Add ("skillName", skillName);
		// Only the actor's battleId is stored, and parse resolves it back to a character; the
		// stacker is not written by this method.
		param.Add ("actorBattleId", actor.battleId);
		
		addStringParam ();
		
		// For example, an ATUp stack yields one object with count, skillName, actorBattleId, num
		// and detachEffectId.
		return JsonMapper.ToJson (param);
	}
	protected virtual void addStringParam(){}
	
	/// <summary>
	/// Jsonデータから解析
	/// </summary>
	public void parse(JsonData jsonData)
	{
		// The controller is fetched here as well because findFromBattleId below needs it even if
		// Start has not run yet.
		m_BattleController = BattleFieldController.getComponent ();
		
		// skillName is not read back; Awake already sets it from the subclass.
		count = (int)jsonData ["count"];
		
		int actorBattleId = (int)jsonData ["actorBattleId"];
		actor = battleController.findFromBattleId (actorBattleId);
		
		// parseParam must read the same keys that addStringParam wrote, and the (int) and (bool)
		// casts on JsonData expect exactly those value types.
		parseParam (jsonData);
	}
	protected virtual void parseParam(JsonData jsonData){}
	#endregion
	
	/// <summary>
	/// スキルが使用可能か
	/// </summary>
	public virtual bool isUsableSkill()
	{
		return true;
	}
	
	/// <summary>
	/// 攻撃力計算
	/// </summary>
	public virtual float calcDamage(float damage)
	{
		return damage;
	}

	/// <summary>
	/// 攻撃力計算
	/// </summary>
	public virtual float calcTargetDamage(float damage, BattleChara target)
	{
		return damage;
	}

	/// <summary>
	/// 攻撃力計算コルーチン
	/// </summary>
	public virtual IEnumerator runCalcDamage()
	{
		yield break;
	}
	
	/// <summary>
	/// 被ダメージ計算コルーチン
	/// </summary>
	public virtual IEnumerator runCalcReduceHp()
	{
		yield break;
	}
	
	/// <summary>
	/// ターン開始時コルーチン
	/// </summary>
	public virtual IEnumerator runTurnStart()
	{
		yield break;
	}

	/// <summary>
	/// 攻撃開始時コルーチン
	/// </summary>
	public virtual IEnumerator runAttack()
	{
		yield break;
	}
	
	/// <summary>
	/// ターン終了時コルーチン
	/// </summary>
	public virtual IEnumerator runTurnEnd()
	{
		yield break;
	}
	
	/// <summary>
	/// スタック開始
	/// </summary>
	public virtual void attach()
	{
	}
	
	/// <summary>
	/// スタックを解除
	/// </summary>
	public virtual void detach()
	{
	}
	
	/// <summary>
	/// スタックを解除開始時コルーチン
	/// </summary>
	public virtual IEnumerator runDetach()
	{
		yield break;
	}
	
	/// <summary>
	/// ターン終了時に全員終了コール
	/// </summary>
	public virtual IEnumerator runTurnEndAll(List<BattleChara> searchList)
	{
		yield break;
	}
	
	#region エフェクトロード
	/// <summary>
	/// エフェクトロード
	/// </summary>
	/// <param name="effectId">エフェクトID名</param>
	/// <returns>エフェクトゲームオブジェクト</returns>
	protected LWFSkillSimple loadEffect(int effectId)
	{
		// effectId 12 gives "Skill/Prefabs/effect/12"; the same string serves as the Resources
		// path and as the asset name inside the bundle.
		string path = "Skill/Prefabs/effect/" + effectId;

		UnityEngine.Object resource = null;
		// The DLC flag decides whether the prefab comes from the pooled asset bundle or from the
		// Resources folder.
		if (GlobalDefine.enableDLC) {
			resource = loadAssetFromDLC(path);
		} else {
			resource = Resources.Load (path);
		}

		// Instantiate runs only when the load succeeded, so a failed load is reported by the
		// warning below.
		var loadObj = resource != null ? Instantiate (resource) as GameObject : null;
		if (loadObj == null) {
			Debug.LogWarning ("Can't find effect : " + effectId);
			return null;
		}

		// The instance is named after its effect id.
		loadObj.name = effectId.ToString ();
		//親をセット
		loadObj.transform.parent = transform;
		// The instance sits under the stack object at its origin; callers treat it as a template,
		// cloning and repositioning a copy for each playback.
		loadObj.transform.localPosition = Vector3.zero;

		var dupObj = Instantiate (resource) as GameObject;
		dupObj.SendMessage ("loadToCache");
		// A prefab without an LWFSkillSimple component gives null here even though the object was
		// created.
		return loadObj.GetComponent<LWFSkillSimple> ();
	}

	private UnityEngine.Object loadAssetFromDLC(string assetName)
	{
		UnityEngine.Object asset = null;

		// The bundle pooled under "SkillPrefabs" is used; a missing reference, www or assetBundle
		// each logs the same warning and returns null, which loadEffect then reports with its own
		// warning.
		AssetBundleRef assetBundleRef = SingletonMono<AssetBundleManager>.instance.getAssetBundleFromPool("SkillPrefabs");
		if (assetBundleRef == null)
		{
			Debug.LogWarning("SkillPrefabsBundle is Nothing");
			return null;
		}

		if (assetBundleRef.www == null)
		{
			Debug.LogWarning("SkillPrefabsBundle is Nothing");
			return null;
		}

		if (assetBundleRef.www.assetBundle == null)
		{
			Debug.LogWarning("SkillPrefabsBundle is Nothing");
			return null;
		}

		// Only a GameObject asset with that name is accepted.
		asset = assetBundleRef.www.assetBundle.Load(assetName, typeof(GameObject));
		if (asset == null)
		{
			Debug.LogWarning("SkillPrefabsAsset is Nothing:" + assetName);
			return null;
		}

		return asset;
	}
	#endregion
	
	/// <summary>
	/// スタックスキル発動でダメージ計算
	/// </summary>
	protected int calcDamageStackSkill(float damage, BattleChara target)
	{
		// With no stack list the damage passes through unchanged, apart from truncation and the
		// zero floor.
		if (target.stackSkillList == null)return Mathf.Max(0, (int)damage);
		for(int i=0;i<target.stackSkillList.Count;i++)
		{
			// Each of the target's stacks adjusts the running value in list order; for example,
			// 100 through a mitigation stack with rate 0.3 becomes 70, and a second one with rate
			// 0.5 brings it to 35.
			damage = target.stackSkillList[i].calcTargetDamage(damage, target);
		}
		
		// The int cast truncates toward zero (70.9 becomes 70) before negative results are clamped
		// to 0.
		return Mathf.Max(0, (int)damage);
	}
	
	/// <summary>
	/// カウントを1減らす
	/// </summary>
	protected void countMinus()
	{
		// For example, 3 becomes 2, while -1 stays -1, so such a stack never counts down here.
		if (count == -1)return;
		count--;
	}

	/// <summary>
	/// 付与者死亡時のアイコン更新
	/// </summary>
	public virtual void actorDeadIconUpdate()
	{

	}

	/// <summary>
	/// 付与者復活時のアイコン更新
	/// </summary>
	public virtual void actorResurrectIconUpdate()
	{

	}
}

/// <summary>
/// ATUpスタック
/// </summary>
public class SkillStackATUp : SkillStackBase
{
	/// <summary>
	/// 増加攻撃力
	/// </summary>
	private int m_Num;

	/// <summary>
	/// 消滅時のエフェクトID
	/// </summary>
	private int m_DetachEffectId;

	/// <summary>
	/// 消滅時のエフェクト
	/// </summary>
	private LWFSkillSimple m_DetachEffect;

	/// <summary>
	/// 増加攻撃力
	/// </summary>
	public int num {
		get { return m_Num; }
		set { m_Num = value; }
	}

	/// <summary>
	/// 消滅時にエフェクト
	/// </summary>
	public int detachEffectId {
		get { return m_DetachEffectId; }
		set { m_DetachEffectId = value; }
	}

	/// <summary>
	/// スキル名の設定
	/// </summary>
	protected override void setSkillName()
	{
		m_SkillName = "SkillStackATUp";
	}

	protected override void addStringParam()
	{
		param.Add ("num", num);
		param.Add ("detachEffectId", detachEffectId);
	}

	protected override void parseParam(JsonData jsonData)
	{
		num = (int)jsonData ["num"];
		detachEffectId = (int)jsonData ["detachEffectId"];
	}

	/// <summary>
	/// ターン終了時コルーチン
	/// </summary>
	public override IEnumerator runTurnEnd()
	{
		// Only the turn end of the stacker's own side ticks the count; the opposing side's turn
		// end leaves it unchanged.
		if (stacker.isPlayer != battleController.isTurnPlayer)yield break;

		countMinus ();
	}

	/// <summary>
	/// 攻撃力加算
	/// </summary>
	public override void attach()
	{
		// attach and detach must run once each as a pair: with num 20, attack goes from 100 to 120
		// and back to 100, while a second attach without detach adds another 20.
		stacker.attack += num;
		stacker.updateAttack ();

		if (m_DetachEffect == null) {
			// Loaded on the first attach only and kept as the template for runEffect.
			m_DetachEffect = loadEffect (detachEffectId);
		}
	}

	/// <summary>
	/// 攻撃力を戻す
	/// </summary>
	public override void detach()
	{
		stacker.attack -= num;
		stacker.updateAttack ();
	}

	/// <summary>
	/// 消滅エフェクト再生コルーチン
	/// </summary>
	public override IEnumerator runDetach()
	{
		// runDetach finishes only after the whole disappearance effect has played and been
		// destroyed.
		yield return StartCoroutine (runEffect ());
	}

	/// <summary>
	/// 消滅エフェクト
	/// </summary>
	private IEnumerator runEffect()
	{
		Vector3 iconPos = stacker.getIconPositon ();
		// A clone of the template is played at the stacker's icon so the template itself stays
		// available.
		LWFSkillSimple ef = (Instantiate (m_DetachEffect.gameObject) as GameObject).GetComponent<LWFSkillSimple>();
		ef.load ();
		ef.repositionMoveToLwf (iconPos.x, iconPos.y);
		
		// The attack decrease, num, is shown as a falling number at the same icon position.
		BattleEffectSimple attackNum = battleController.battleNum.Down.getBattleNum (num);
		attackNum.repositionMoveToLwf (iconPos.x, iconPos.y);
		
		ef.setDownNum (attackNum);
		ef.play ();

		// Waits frame by frame until the clone stops playing, then destroys it.
		while (ef.isPlaying) {
			yield return 0;
		}

		Destroy (ef.gameObject);
	}
}

/// <summary>
/// ボムスタックスキル
/// </summary>
public class SkillStackBomb : SkillStackBase
{
	/// <summary>
	/// 周辺ダメージ
	/// </summary>
	private int m_OutSideDamage;
	
	/// <summary>
	/// 中心ダメージ
	/// </summary>
	private int m_PivotDamage;
	
	/// <summary>
	/// ダメージエフェクトID
	/// </summary>
	private int m_DamageEffectId;
	
	/// <summary>
	/// 予兆エフェクトID
	/// </summary>
	private int m_PreviousEffectId;
	
	/// <summary>
	/// ダメージ方向の配列
	/// </summary>
	private bool[] m_DamageDir;
	
	/// <summary>
	/// 生存者のみダメージを受ける
	/// </summary>
	private bool m_IsAliveDamage;
	
	/// <summary>
	/// ダメージエフェクト
	/// </summary>
	private LWFSkillSimple m_DamageEffect;
	
	/// <summary>
	/// エフェクト格納配列
	/// </summary>
	private List<LWFSkillSimple> m_EffectList;
	
	/// <summary>
	/// 予兆エフェクト
	/// </summary>
	private LWFSkillSimple m_PreviousEffect;
	
	/// <summary>
	/// 予兆エフェクト格納配列
	/// </summary>
	private List<LWFSkillSimple> m_PreviousEffectList;
	
	/// <summary>
	/// 範囲指定
	/// </summary>
	public TargetSelectIndexMultiCircleSelect m_Selector;
	
	/// <summary>
	/// 対象者
	/// </summary>
	private List<BattleChara> m_TargetList;
	
#region プロパティ
	/// <summary>
	/// 周辺ダメージ
	/// </summary>
	public int outSideDamage {
		get { return m_OutSideDamage; }
		set { m_OutSideDamage = value; }
	}
	
	/// <summary>
	/// 中心ダメージ
	/// </summary>
	public int pivotDamage {
		get { return m_PivotDamage; }
		set { m_PivotDamage = value; }
	}
	
	/// <summary>
	/// ダメージエフェクトID
	/// </summary>
	public int damageEffectId {
		get { return m_DamageEffectId; }
		set { m_DamageEffectId = value; }
	}
	
	/// <summary>
	/// 予兆エフェクトID
	/// </summary>
	public int previousEffectId {
		get { return m_PreviousEffectId; }
		set { m_PreviousEffectId = value; }
	}
	
	/// <summary>
	/// ダメージ方向選択
	/// </summary>
	public bool[] damageDir {
		get { return m_DamageDir; }
		set { m_DamageDir = value; }
	}
	
	/// <summary>
	/// 生存者のみダメージを受ける
	/// </summary>
	public bool isAliveDamage {
		get { return m_IsAliveDamage; }
		set { m_IsAliveDamage = value; }
	}
	
	/// <summary>
	/// 範囲スクリプト
	/// </summary>
	public TargetSelectIndexMultiCircleSelect selector {
		get { return m_Selector; }
		set { m_Selector = value; }
	}
#endregion
	
#region 初期化
	protected override void Start()
	{
		base.Start ();
		
		// Both effect lists are created in Start and refilled on every blast.
		m_EffectList = new List<LWFSkillSimple> ();
		m_PreviousEffectList = new List<LWFSkillSimple> ();
		
		// The area selector is taken from the same GameObject, so the stack object must carry that
		// component.
		m_Selector = gameObject.GetComponent<TargetSelectIndexMultiCircleSelect> ();
	}
	
	protected override void setSkillName()
	{
		m_SkillName = "SkillStackBomb";
	}
	
	protected override void addStringParam()
	{
		param.Add ("outSideDamage", outSideDamage);
		param.Add ("pivotDamage", pivotDamage);
		param.Add ("damageEffectId", damageEffectId);
		param.Add ("previousEffectId", previousEffectId);
		param.Add ("isAliveDamage", isAliveDamage);
		
		// Writes keys damageDir0, damageDir1 and so on, one per entry, so damageDir must be set
		// before saving.
		for (int i = 0; i < damageDir.Length; i++)
		{
			param.Add ("damageDir"+i, damageDir[i]);
		}
	}
	
	protected override void parseParam(JsonData jsonData)
	{
		outSideDamage = (int)jsonData ["outSideDamage"];
		damageEffectId = (int)jsonData ["damageEffectId"];
		pivotDamage = (int)jsonData ["pivotDamage"];
		previousEffectId = (int)jsonData ["previousEffectId"];
		isAliveDamage = (bool)jsonData ["isAliveDamage"];
		
		// The array is always rebuilt with nine entries, so keys damageDir0 through damageDir8
		// must all be present in the data.
		damageDir = new bool[9];
		for (int i = 0; i < damageDir.Length; i++)
		{
			damageDir[i] = (bool)jsonData ["damageDir" + i];
		}
	}
#endregion
	
	public override IEnumerator runTurnEnd()
	{
		if (stacker.isPlayer != battleController.isTurnPlayer)yield break;
		// With isAliveDamage set, a dead stacker skips the blast and its count stays; without it
		// the bomb still goes off.
		if (!stacker.isAlive && isAliveDamage)yield break;
		
		yield return StartCoroutine (runDamage ());
		
		// The count drops only after the full blast sequence, effects and HP bars included, has
		// finished.
		countMinus ();
	}
	
	/// <summary>
	/// ダメージ計算コルーチン
	/// </summary>
	private IEnumerator runDamage()
	{
		// Two select calls run in turn, the first seeded with the stacker's index; getTargetList
		// afterwards supplies the characters that are hit.
		BattleCharaIndex index = new BattleCharaIndex (stacker);
		yield return StartCoroutine (m_Selector.select (index));
		yield return StartCoroutine (m_Selector.select ());
		
		// m_TargetList is kept in a field because runEffect and isPlayingHpBar read it after this
		// loop.
		m_TargetList = m_Selector.getTargetList ();
		for (int i = 0; i < m_TargetList.Count; i++)
		{
			BattleChara chara = m_TargetList[i];
			
			//ダメージ
			int damage = outSideDamage;
			// Every target takes outSideDamage except the stacker itself, which takes pivotDamage;
			// with 30 and 80, the centre takes 80 and its neighbours 30 before their own stacks
			// adjust the value.
			if (stacker.battleId == chara.battleId)damage = pivotDamage;
			// Inactive targets keep the raw value and, in applyDamage, take no damage at all.
			if (chara.isActive)damage = calcDamageStackSkill(damage, chara);
			
			// An effect is made for every target, but only active ones get a number and lose HP.
			createEffect (chara, damage);
			applyDamage (chara, damage);
		}
		
		// The warning effect plays only with a nonzero id, after HP has already been reduced but
		// before the damage effects play.
		if (previousEffectId != 0)
		{
			yield return StartCoroutine (runPreviousEffect ());
		}
		
		yield return StartCoroutine (runEffect ());
	}
	
	/// <summary>
	/// ダメージ適応
	/// </summary>
	private void applyDamage(BattleChara chara, int damage)
	{
		// Inactive characters are ignored, matching the missing number in createEffect.
		if (!chara.isActive)return;
		
		BattleDefine.Condition cond = chara.damageTo (damage);
		if (cond != BattleDefine.Condition.NONE)
		{
			//既に登録されていたら処理しない
			if (battleController.conditionActors.Contains (chara))return;
			
			battleController.conditionActors.Add (chara);
		}
	}

	/// <summary>
	/// エフェクト作成
	/// </summary>
	private void createEffect(BattleChara chara, int damage)
	{
		Vector3 iconPos = chara.getIconPositon ();
		LWFSkillSimple ef = (Instantiate (m_DamageEffect.gameObject) as GameObject).GetComponent<LWFSkillSimple>();
		ef.load ();
		ef.repositionMoveToLwf (iconPos.x, iconPos.y);
		
		// Only active characters get a damage number attached to the effect.
		if (chara.isActive)
		{
			BattleEffectSimple damageEffect = battleController.battleNum.Damage.getBattleNum (damage);
			ef.setDamage (damageEffect);
			damageEffect.repositionMoveToLwf (iconPos.x, iconPos.y);
		}
		
		// Clones are collected here and started together by runEffect.
		m_EffectList.Add (ef);
	}
	
	/// <summary>
	/// エフェクト再生
	/// </summary>
	private IEnumerator runEffect()
	{
		{
			int i = 0;
			while(i < m_EffectList.Count)
			{
				// All damage effects are started in the same frame so they play together.
				m_EffectList[i].play();
				++i;
			}
		}
		
		while (isPlayingEffect ())
		{
			yield return 0;
		}
		
		// HP bars start only after the effects end, only for active targets, and run concurrently.
		foreach (BattleChara chara in m_TargetList)
		{
			if (!chara.isActive)continue;
			
			StartCoroutine (chara.playHpBar ());
		}
		
		while (isPlayingHpBar ())
		{
			yield return 0;
		}

		{
			int i = 0;
			while(i < m_EffectList.Count)
			{
				// Only the clones are destroyed; the m_DamageEffect template stays for the next
				// turn.
				Destroy (m_EffectList[i].gameObject);
				++i;
			}
		}
		m_EffectList.Clear ();
	}
	
	/// <summary>
	/// エフェクト再生中？
	/// </summary>
	private bool isPlayingEffect()
	{
		for (int i = 0; i < m_EffectList.Count; i++)
		{
			if (m_EffectList[0].isPlaying)return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// HP減少中？
	/// </summary>
	private bool isPlayingHpBar()
	{
		for (int i = 0; i < m_TargetList.Count; i++)
		{
			// Inactive targets are skipped because no HP bar was started for them.
			if (!m_TargetList[i].isActive)continue;
			
			if (!m_TargetList[i].isFinishHpBarAnim)return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// 予兆エフェクト
	/// </summary>
	private IEnumerator runPreviousEffect()
	{
		{
			int i = 0;
			while(i < m_TargetList.Count)
			{
				BattleChara chara = m_TargetList[i];
				Vector3 iconPos = chara.getIconPositon ();
				// One clone of the warning template is made at each target's icon.
				LWFSkillSimple ef = (Instantiate (m_PreviousEffect.gameObject) as GameObject).GetComponent<LWFSkillSimple>();
				ef.load ();
				ef.repositionMoveToLwf (iconPos.x, iconPos.y);
				m_PreviousEffectList.Add (ef);
				++i;
			}
		}
		
		{
			int i = 0;
			while(i < m_PreviousEffectList.Count)
			{
				m_PreviousEffectList[i].play ();
				++i;
			}
		}
		
		while (m_PreviousEffectList[0].isPlaying)
		{
			yield return 0;
		}

		{
			int i = 0;
			while(i < m_PreviousEffectList.Count)
			{
				// The warning clones are destroyed and the list emptied so the next blast starts
				// fresh.
				Destroy (m_PreviousEffectList[i].gameObject);
				++i;
			}
		}
		m_PreviousEffectList.Clear ();
	}
	
	/// <summary>
	/// スタック開始
	/// </summary>
	public override void attach()
	{
		// Adds the bomb icon to the stacker's state icons.
		stacker.thumImage.charaThumbImage.statusInfo.stateIcon.addIcon ("BomIcon");
		
		// The selector works from the stacker's attack skill and is handed the saved direction
		// switches for the top and top-right patterns.
		selector.skill = stacker.skillAttack;
		selector.m_SwitchTop = damageDir;
		selector.m_SwitchTopRight = damageDir;
		
		if (m_DamageEffect == null)
		{
			m_DamageEffect = loadEffect (m_DamageEffectId);
		}
		
		// The warning effect is loaded only for a nonzero id, the same condition runDamage checks
		// before playing it.
		if (m_PreviousEffect == null && m_PreviousEffectId != 0)
		{
			m_PreviousEffect = loadEffect (m_PreviousEffectId);
		}
	}
	
	/// <summary>
	/// 開放
	/// </summary>
	public override void detach()
	{
		SkillStackBomb[] skills = stacker.getStackSkills<SkillStackBomb> ();
		// The icon is removed only when getStackSkills finds no SkillStackBomb on the stacker, so
		// it stays while any bomb stack is still listed.
		if (skills.Length > 0)return;
		
		stacker.thumImage.charaThumbImage.statusInfo.stateIcon.removeIcon ("BomIcon");
	}
}

/// <summary>
/// 被ダメージ軽減スタック
/// </summary>
public class SkillStackDamageMitigation : SkillStackBase
{
	/// <summary>
	/// 軽減率
	/// %増えるか
	/// </summary>
	private float m_Rate;
	
	/// <summary>
	/// 軽減率
	/// %増えるか
	/// </summary>
	public float rate {
		get { return m_Rate; }
		set { m_Rate = value; }
	}
	
	protected override void setSkillName()
	{
		m_SkillName = "SkillStackDamageMitigation";
	}
	
	protected override void addStringParam()
	{
		// Stored as double and read back through a double cast, so the JsonData value is unboxed
		// as double before narrowing to float.
		param.Add ("rate", (double)rate);
	}
	
	protected override void parseParam(JsonData jsonData)
	{
		rate = (float)(double)jsonData ["rate"];
	}
	
	/// <summary>
	/// 攻撃力計算
	/// </summary>
	public override float calcTargetDamage(float damage, BattleChara target)
	{
		// rate 0.3 turns 100 into 70; a rate of 1 or more clamps the factor to 0, and a negative
		// rate raises the damage.
		float per = Mathf.Max(0, 1f - rate);
		return damage * per;
	}
	
	/// <summary>
	/// ターン終了時コルーチン
	/// </summary>
	public override IEnumerator runTurnEnd()
	{
		if (stacker.isPlayer != battleController.isTurnPlayer)yield break;
		
		countMinus ();
	}
	
	/// <summary>
	/// スタック開始
	/// </summary>
	public override void attach()
	{
		stacker.thumImage.charaThumbImage.statusInfo.stateIcon.addIcon ("DamageMitigation");
	}
	
	/// <summary>
	/// スタックを解除
	/// </summary>
	public override void detach()
	{
		stacker.thumImage.charaThumbImage.statusInfo.stateIcon.removeIcon ("DamageMitigation");
	}
}

/// <summary>
/// ダメージ増加スタックスキル
/// </summary>
public class SkillStackDamageUp : SkillStackBase
{
	/// <summary>
	/// 増加率
	/// %増えるか
	/// </summary>
	protected float m_Rate;
	
	/// <summary>
	/// 増加率
	/// %増えるか
	/// </summary>
	public float rate {
		get { return m_Rate; }
		set { m_Rate = value; }
	}
	
	protected override void setSkillName()
	{
		m_SkillName = "SkillStackDamageUp";
	}
	
	public override float calcDamage(float damage)
	{
		// rate is a plain multiplier, not a percentage: 1.5 turns 100 into 150, and 0 cancels the
		// damage.
		return damage * rate;
	}

	protected override void addStringParam()
	{
		param.Add ("rate", (double)rate);
	}

	protected override void parseParam(JsonData jsonData)
	{
		rate = (float)(double)jsonData ["rate"];
	}

	/// <summary>
	/// ターン終了時コルーチン
	/// </summary>
	public override IEnumerator runTurnEnd()
	{
		if (stacker.isPlayer != battleController.isTurnPlayer)yield break;

		countMinus ();
	}
}

/// <summary>
/// 2回攻撃スタック
/// </summary>
public class SkillStackDoubleAttack : SkillStackBase
{
	protected override void setSkillName()
	{
		m_SkillName = "SkillStackDoubleAttack";
	}
	
	/// <summary>
	/// 攻撃開始時
	/// </summary>
	public override IEnumerator runAttack()
	{
		// Runs the stacker's attack once more and waits for it to finish before the hook returns.
		yield return StartCoroutine (stacker.runAttack());
	}
	
	/// <summary>
	/// ターン終了時
	/// </summary>
	public override IEnumerator runTurnEnd()
	{
		if (stacker.isPlayer != battleController.isTurnPlayer)yield break;
		
		countMinus ();
	}
	
	/// <summary>
	/// スタック開始
	/// </summary>
	public override void attach()
	{
		stacker.thumImage.charaThumbImage.statusInfo.stateIcon.addIcon ("DoubleAttackIcon");
	}
	
	/// <summary>
	/// 開放
	/// </summary>
	public override void detach()
	{
		stacker.thumImage.charaThumbImage.statusInfo.stateIcon.removeIcon ("DoubleAttackIcon");
	}
}

/// <summary>
/// スタックスキル「HP吸収」
/// </summary>
public class SkillStackHpDrain : SkillStackBase
{
	#region 変数
	/// <summary>
	/// ダメージ
	/// </summary>
	private int m_Damage;
	
	/// <summary>
	/// ダメージエフェクトID
	/// </summary>
	private int m_DamageEffectId;
	
	/// <summary>
	/// HP回復エフェクトID
	/// </summary>
	private int m_HpUpEffectId;
	
	/// <summary>
	/// ダメージ後のHP
	/// </summary>
	private int m_ResultDamage;
	
	/// <summary>
	/// 終了したか
	/// </summary>
	private bool m_IsFinishEffect;
	
	/// <summary>
	/// ダメージエフェクト
	/// </summary>
	private LWFSkillSimple m_DamageEffect;
	
	/// <summary>
	/// 回復エフェクト
	/// </summary>
	private LWFSkillSimple m_HpUpEffect;
	#endregion
	
	#region プロパティ
	/// <summary>
	/// ダメージ
	/// </summary>
	public int damage {
		get { return m_Damage; }
		set { m_Damage = value; }
	}
	
	/// <summary>
	/// ダメージエフェクトID
	/// </summary>
	public int damageEffectId {
		get { return m_DamageEffectId; }
		set { m_DamageEffectId = value; }
	}
	
	/// <summary>
	/// HP回復エフェクトID
	/// </summary>
	public int hpUpEffectId {
		get { return m_HpUpEffectId; }
		set { m_HpUpEffectId = value; }
	}
	
	/// <summary>
	/// ダメージ後のHP
	/// </summary>
	public int resultDamage {
		// Holds the HP the stacker actually lost in the last runDamage, which the actor later
		// regains.
		get { return m_ResultDamage; }
	}
	
	/// <summary>
	/// 終了したか
	/// </summary>
	public bool isFinishEffect {
		// False while runDamage or runHpUp is running; runTurnEndAll polls it on the first
		// collected stack.
		get { return m_IsFinishEffect; }
	}
	#endregion
	
	#region 初期化
	protected override void Awake()
	{
		base.Awake ();
		
		// 全員分実行
		m_IsAllRun = true;
		// Awake fixes isAllRun and resets isFinished, so both hold before any turn hook runs.
		m_IsFinished = false;
	}
	
	protected override void setSkillName()
	{
		m_SkillName = "SkillStackHpDrain";
	}
	#endregion
	
	#region Save & Load
	protected override void addStringParam()
	{
		param.Add ("damage", damage);
		param.Add ("hpUpEffectId", hpUpEffectId);
		param.Add ("damageEffectId", damageEffectId);
	}

	protected override void parseParam(JsonData jsonData)
	{
		damage = (int)jsonData ["damage"];
		hpUpEffectId = (int)jsonData ["hpUpEffectId"];
		damageEffectId = (int)jsonData ["damageEffectId"];
	}
	#endregion
	
	/// <summary>
	/// ターン終了時コルーチン
	/// </summary>
	public override IEnumerator runTurnEnd()
	{
		if (stacker.isPlayer != battleController.isTurnPlayer)yield break;
		// A dead stacker is not drained, and its count is left unchanged.
		if (!stacker.isAlive)yield break;
		
		// 付与者しんでたら回復とかしないぜ
		if (!actor.isAlive)yield break;

		// Damage runs first so resultDamage is filled before the heal reads it.
		yield return StartCoroutine (runDamage ());
		yield return StartCoroutine (runHpUp (resultDamage));
		
		countMinus ();
	}
	
	/// <summary>
	/// スタック開始
	/// </summary>
	public override void attach()
	{
		if (m_DamageEffect == null)
		{
			m_DamageEffect = loadEffect (damageEffectId);
		}
		
		if (m_HpUpEffect == null)
		{
			m_HpUpEffect = loadEffect (m_HpUpEffectId);
		}
		
		stacker.thumImage.charaThumbImage.statusInfo.stateIcon.addIcon ("HPDrainIcon");
	}
	
	/// <summary>
	/// 開放
	/// </summary>
	public override void detach()
	{
		stacker.thumImage.charaThumbImage.statusInfo.stateIcon.removeIcon ("HPDrainIcon");
	}
	
	/// <summary>
	/// ダメージ処理
	/// </summary>
	/// <returns>ダメージ処理コルーチン</returns>
	public IEnumerator runDamage()
	{
		m_IsFinishEffect = false;
		
		///前のHPを保管
		m_ResultDamage = stacker.hp;
		
		///攻撃者のスタックスキルも含ダメージ計算
		int calcDamage = calcDamageStackSkill(damage, stacker);
		// HP before is kept in m_ResultDamage and HP after is subtracted, so hp 50 dropping to 30
		// gives 20; the heal uses the HP actually lost, not calcDamage.
		BattleDefine.Condition ret = stacker.damageTo (calcDamage);
		if (ret != BattleDefine.Condition.NONE)
		{
			battleController.conditionActors.Add (stacker);
		}
		
		///ダメージを計算して保管
		m_ResultDamage -= stacker.hp;
		
		///エフェクトの作成
		Vector3 iconPos = stacker.getIconPositon ();
		LWFSkillSimple ef = (Instantiate (m_DamageEffect.gameObject) as GameObject).GetComponent<LWFSkillSimple>();
		ef.load ();
		ef.repositionMoveToLwf (iconPos.x, iconPos.y);

		///数字の作成
		BattleEffectSimple damageEffect = battleController.battleNum.Damage.getBattleNum (calcDamage);
		ef.setDamage (damageEffect);
		damageEffect.repositionMoveToLwf (iconPos.x, iconPos.y);
		
		///エフェクト再生
		ef.play ();
		
		///終了を待つ
		while (ef.isPlaying)
		{
			yield return 0;
		}
		// After the effect ends, the stacker's HP bar animation runs to completion before the
		// clone is destroyed.
		yield return StartCoroutine (stacker.playHpBar ());
		
		///再生が終了したら削除する
		Destroy (ef.gameObject);
		
		m_IsFinishEffect = true;
	}
	
	/// <summary>
	/// HP回復処理
	/// </summary>
	public IEnumerator runHpUp(int i_ResultDamage)
	{
		m_IsFinishEffect = false;
		
		///最大値よりHUPを大きくしない
		int result = 0;
		// The heal is capped at the actor's missing HP: hp 80, maxHp 100 and 30 drained give 20,
		// while 15 drained gives 15.
		if (actor.hp + i_ResultDamage > actor.maxHp)
			result = actor.maxHp - actor.hp;
		else
			result = i_ResultDamage;
		
		///HPを足す
		actor.hp += result;
		
		///エフェクトの作成
		Vector3 iconPos = actor.getIconPositon ();
		LWFSkillSimple ef = (Instantiate (m_HpUpEffect.gameObject) as GameObject).GetComponent<LWFSkillSimple>();
		ef.load ();
		ef.repositionMoveToLwf (iconPos.x, iconPos.y);
		
		///数字の作成
		BattleEffectSimple hpUpEffect = battleController.battleNum.HpUp.getBattleNum (result);
		ef.setHpUpNum (hpUpEffect);
		hpUpEffect.repositionMoveToLwf (iconPos.x, iconPos.y);
		
		///エフェクト再生
		ef.play ();
		
		///終了を待つ
		while (ef.isPlaying)
		{
			yield return 0;
		}
		// isFinishEffect turns true only after the HP bar animation as well as the effect has
		// finished.
		yield return StartCoroutine (actor.playHpBar ());
		
		///再生が終了したら削除する
		Destroy (ef.gameObject);
		
		m_IsFinishEffect = true;
	}
	
	/// <summary>
	/// 全員分のターン終了コルーチン
	/// </summary>
	public override IEnumerator runTurnEndAll(List<BattleChara> searchList)
	{
		// Collects one drain stack per character whose actor matches this one, so a single heal
		// covers them all.
		List<SkillStackHpDrain> killList = new List<SkillStackHpDrain>();
		
		// 付与者が味方かどうか？
		if (stacker.isPlayer != battleController.isTurnPlayer)yield break;
		// With the actor dead, this stack is marked finished and counted down without draining
		// anyone.
		if (!actor.isAlive)
		{
			isFinished = true;
			countMinus();
			yield break;
		}
		
		//同じ付与者のスタックをもつユニット抽出
		for(int i=0;i<searchList.Count;i++)
		{
			// Each character in searchList is checked for drain stacks.
			SkillStackHpDrain[] _targets = searchList[i].getStackSkills<SkillStackHpDrain>();
			if (_targets.Length <= 0)continue;
			for (int j=0;j<_targets.Length;j++)
			{
				// 抹殺リストに入れる前に付与者が死亡していたら終わっているのとする。
				if (!_targets[j].stacker.isAlive)
				{
					// A dead carrier marks this stack, not the carrier's, as finished, and that
					// carrier is skipped.
					isFinished = true;
					continue;
				}
				if(_targets[j].actor.battleId == actor.battleId)
				{
					killList.Add(_targets[j]);
					// At most one stack per character is collected, the first whose actor matches.
					break;
				}
			}
		}
		
		if (killList.Count == 0)yield break;
		
		{
			int i = 0;
			while(i < killList.Count)
			{
				// All collected drains run at the same time rather than one after another.
				StartCoroutine (killList[i].runDamage ());
				++i;
			}
		}
		
		while (!killList[0].isFinishEffect)
		{
			yield return 0;
		}
		
		//プレイ終了後HP回復
		int resultDamage = 0;
		{
			int i = 0;
			while(i < killList.Count)
			{
				// Losses are summed; drains that took 20 and 15 HP heal the actor 35, before the
				// maxHp cap in runHpUp.
				resultDamage += killList[i].resultDamage;
				++i;
			}
		}

		yield return StartCoroutine (runHpUp (resultDamage));
		
		//終了を知らせる
		{
			int i = 0;
			while(i < killList.Count)
			{
				// Every collected stack is finished and counted down once, after the single heal.
				killList[i].isFinished = true;
				killList[i].countMinus ();
				++i;
			}
		}
	}

	public override void actorDeadIconUpdate()
	{
		// The icon is kept if any drain stack on this stacker with a different actor still has a
		// living actor; otherwise it is removed.
		SkillStackBase[] _targets = stacker.getStackSkills<SkillStackHpDrain>();

		for (int i=0;i<_targets.Length;i++)
		{
			//別の付与者が生存していればアイコンを残す
			if(_targets[i].actor.battleId != actor.battleId){

				if(_targets[i].actor.isAlive)
				{
					return;
				}
			}
		}

		stacker.thumImage.charaThumbImage.statusInfo.stateIcon.removeIcon ("HPDrainIcon");
	}


	public override void actorResurrectIconUpdate()
	{
		// A revived actor puts the drain icon back on the stacker.
		stacker.thumImage.charaThumbImage.statusInfo.stateIcon.addIcon ("HPDrainIcon");

	}

}

/// <summary>
/// 予兆スキル無効化スタック
/// </summary>
public class SkillStackPreventSkill : SkillStackBase
{
	/// <summary>
	/// Value returned by isUsableSkill; it starts false unless set elsewhere, and detach sets it to
	/// true.
	/// </summary>
	public bool m_IsUsableSkill;
	
	protected override void Start()
	{
		base.Start ();
	}
	
	public override bool isUsableSkill()
	{
		return m_IsUsableSkill;	
	}
	
	protected override void setSkillName()
	{
		m_SkillName = "SkillStackPreventSkill";
	}
	
	/// <summary>
	/// ターン終了時コルーチン
	/// </summary>
	public override IEnumerator runTurnEnd()
	{
		if (stacker.isPlayer != battleController.isTurnPlayer)yield break;
		
		countMinus ();
	}
	
	/// <summary>
	/// スタック開始
	/// </summary>
	public override void attach()
	{
		stacker.thumImage.charaThumbImage.statusInfo.stateIcon.addIcon ("PreventSkillIcon");
		
		// Rechecks the stacker's own skill and updates the skill icon to match, now that the stack
		// is on the stacker.
		stacker.skillNative.checkUsable ();
		stacker.thumImage.enableSkillIcon (stacker.skillNative.isUsable());
	}
	
	/// <summary>
	/// スタックを解除
	/// </summary>
	public override void detach()
	{
		stacker.thumImage.charaThumbImage.statusInfo.stateIcon.removeIcon ("PreventSkillIcon");
		
		// Set before the recheck so the skill check that follows sees this stack as no longer
		// blocking.
		m_IsUsableSkill = true;
		
		stacker.skillNative.checkUsable ();
		stacker.thumImage.enableSkillIcon (stacker.skillNative.isUsable());
	}
}
