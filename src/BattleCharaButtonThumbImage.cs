/*
 * Builds a character thumbnail icon under this button from a prefab in Resources, fills it from
 * the BattleChara on the parent object, and passes icon clicks to one static handler shared by
 * every instance. initialize must run before setupBattleChara, because setup writes into the
 * charaThumbImage that initialize creates. The other members read m_Chara, so they need
 * setupBattleChara to have run first. playHpBar is a coroutine that animates the HP gauge over
 * ANIM_TIME_HP_BAR seconds, and callers can poll isFinishHpBarAnim to learn when it has reached
 * the target.
 */
using UnityEngine;
using System.Collections;

public class BattleCharaButtonThumbImage : MonoBehaviour
{
	public BattleCharaThumbImageObject charaThumbImage { get { return m_CharaThumbImage; } set { m_CharaThumbImage = value; } }
	BattleFieldController battleController { get { return m_BattleController; } }
	public bool isFinishHpBarAnim { get { return m_IsFinishHpBarAnim; } }
	/// <summary>
	/// Static, so assigning it replaces the click handler for every thumbnail button at once.
	/// </summary>
	public static System.Action<BattleChara> pushHandler { get { return m_PushHandler; } set { m_PushHandler = value; } }

	private static readonly float ANIM_TIME_HP_BAR = 0.5f;
	private BattleCharaThumbImageObject m_CharaThumbImage;
	private BattleFieldController m_BattleController;
	private BattleChara m_Chara;
	private bool m_IsFinishHpBarAnim;
	private static System.Action<BattleChara> m_PushHandler;

	public Vector3 getIconPositon()
	{
		// Converts the icon's world position into the battle controller's local space, so the
		// result is relative to the battle field.
		Vector3 thumbSizePos = battleController.transform.InverseTransformPoint(charaThumbImage.thumbSize.transform.position);
		return thumbSizePos;
	}

	public void resetActivateIcon()
	{
		// Conditions other than NONE and DEAD leave the icon's active state unchanged.
		if (m_Chara.condition == BattleDefine.Condition.NONE)
		{
			charaThumbImage.gameObject.SetActive(true);
		}
		else if (m_Chara.condition == BattleDefine.Condition.DEAD)
		{
			charaThumbImage.gameObject.SetActive(false);
			return;
		}
	}

	public void initialize()
	{
		m_BattleController = BattleFieldController.getComponent();

		UISprite thumbImg = this.GetComponent<UISprite>();
		// This object's own sprite is hidden, but its depth is still used below to layer the
		// created icon.
		thumbImg.enabled = false;

		GameObject obj = createCharaIcon();
		// Takes the first BattleCharaThumbImageObject among the children, counting inactive ones,
		// which repeats the lookup already done in createCharaIcon.
		charaThumbImage = obj.GetComponentsInChildren<BattleCharaThumbImageObject>(true)[0];
		charaThumbImage.addThumbDepth(thumbImg.depth);
		EventDelegate.Set(charaThumbImage.button.onClick, onButtonClick);

		// The first UISprite found among the icon's children, inactive ones included, gets the
		// container's depth.
		UISprite battleCharaTreasure = charaThumbImage.GetComponentsInChildren<UISprite>(true)[0];
		battleCharaTreasure.depth = thumbImg.depth;
	}

	private GameObject createCharaIcon()
	{
		// Parenting with zero local position and unit scale makes the loaded icon sit exactly on
		// this button.
		GameObject obj = Instantiate(Resources.Load("BattleCharaThumbImageSD.psd")) as GameObject;
		obj.name = "BattleCharaIcon";
		obj.transform.parent = gameObject.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		charaThumbImage = obj.GetComponentsInChildren<BattleCharaThumbImageObject>(true)[0];

		return obj;
	}

	public void setupBattleChara(bool isPlayer)
	{
		// When the chara does not exist the whole button is deactivated, but m_Chara stays set for
		// later calls.
		m_Chara = transform.parent.GetComponent<BattleChara>();
		
		if (!m_Chara.isExists)
		{
			gameObject.SetActive(false);
			return;
		}
		
		// hp and attack on the cloned data are overwritten with the chara's current battle values
		// before the icon is set up.
		CardData cardData = calvonor.CloneObject.clone<CardData>(m_Chara.cardData);
		cardData.hp = m_Chara.hp;
		cardData.attack = m_Chara.attack;
		charaThumbImage.setup(cardData, isPlayer);
	}

	public void enableLeaderIcon(bool value)
	{
		charaThumbImage.leaderMark.gameObject.SetActive(value);
	}

	public void enableSkillIcon(bool value)
	{
		// With no native skill, only "SkillIcon" is removed, whatever the value passed in.
		if (m_Chara.skillNative == null)
		{
			charaThumbImage.statusInfo.stateIcon.removeIcon("SkillIcon");
			return;
		}

		// Skill timing 0 shows "SkillIcon"; every other timing shows "AutoSkillIcon".
		string name = m_Chara.skillNative.skillEntity.timing == 0 ? "SkillIcon" : "AutoSkillIcon";
		if (value)
		{
			charaThumbImage.statusInfo.stateIcon.addIcon(name);
		}
		else
		{
			charaThumbImage.statusInfo.stateIcon.removeIcon(name);
		}
	}

	public IEnumerator playHpBar(int currentHp, int maxHp)
	{
		// If the gauge already shows the target, the flag is set at once so polling callers do not
		// wait.
		if (currentHp == charaThumbImage.statusInfo.currentHp)
		{
			m_IsFinishHpBarAnim = true;
			yield break;
		}
		
		float time = 0;
		m_IsFinishHpBarAnim = false;
		
		while (time < ANIM_TIME_HP_BAR)
		{
			time += Time.deltaTime;
			// The start value is the gauge's own currentHp, which setHpImage updates each frame,
			// so each step starts where the last one left off. For example, going from 100 to 40
			// at fraction 0.2 gives 100 + (40 - 100) * 0.2 = 88, and the next frame then lerps
			// from 88.
			float value = Mathf.Lerp(charaThumbImage.statusInfo.currentHp, currentHp, time / ANIM_TIME_HP_BAR);
			
			charaThumbImage.statusInfo.setHpImage((int)value, maxHp);

			// Waits one frame between steps.
			yield return 0;
		}
		
		// Sets the exact target afterwards, because the int cast can leave the last loop value
		// short of it.
		charaThumbImage.statusInfo.setHpImage(currentHp, maxHp);
		m_IsFinishHpBarAnim = true;
	}

	public void updateAttackNum()
	{
		charaThumbImage.statusInfo.setAtkImage(m_Chara.attack);
	}

	public void resetHpBar(int currentHp, int maxHp)
	{
		charaThumbImage.statusInfo.setHpImage(currentHp, maxHp);
	}

	public void setMoves(bool[] value)
	{
		charaThumbImage.movesInfo.setMovesImage(value);
	}

	public void onButtonClick()
	{
		// Clicks are ignored until setupBattleChara has run and a handler is assigned.
		if (m_Chara == null || pushHandler == null)
		{
			return;
		}

		pushHandler(m_Chara);
	}
}
