/*
 * Plays the skill cut-in for an attack, for player or enemy and for active or passive skills.
 * initialize builds one pose object per card in each deck ahead of time and stores it in the
 * shared GameObjectCache. Each run method plays a sound and builds a fresh main object that
 * carries the skill text. It pairs that object with the cached pose for the card, then waits in
 * runImple until both movies stop. The pose for a card is looked up by key, so initialize must
 * have cached that card before a run method is called for it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using calvonor.lwfEx;

public class BattleCutinAttack : MonoBehaviour {
	public GameObjectCache m_Cache;

	public GameObject m_MainPlayer;
	public GameObject m_MainEnemy;
	public GameObject m_PosePlayer;
	public GameObject m_PoseEnemy;

	public GameObject m_PassiveMainPlayer;
	public GameObject m_PassiveMainEnemy;
	public GameObject m_PassivePosePlayer;
	public GameObject m_PassivePoseEnemy;

	public void initialize() {
		var battleController = BattleFieldController.getComponent();
		createCachePose(m_PosePlayer, battleController.playerDeck);
		createCachePose(m_PoseEnemy, battleController.enemyDeck);
		createCachePose(m_PassivePosePlayer, battleController.playerDeck);
		createCachePose(m_PassivePoseEnemy, battleController.enemyDeck);
	}

	/// <summary>
	/// Builds the poses for one template and one deck, skipping any key already cached. Two copies
	/// of the same card in a deck share one pose object. The same card under a different template
	/// gets its own entry, because the key includes the template name.
	/// </summary>
	private void createCachePose(GameObject original, BattleDeck deck) {
		for (int i = 0; i < deck.existList.Count; i++) {
			var chara = deck.existList[i];
			var key = getPoseKey(original, chara.cardData.cardId);
			if (m_Cache.containsKey(key)) continue;
			var cutin = Instantiate(original) as GameObject;
			cutin.GetComponent<BattleCutinAttackPose>().load(chara.cardData.cardId);
			cutin.name = key;
			m_Cache.addCache(key, cutin);
		}
	}

	/// <summary>
	/// The key is the template name plus the card id padded to five digits; for example, a template
	/// named "X" with card 42 gives "X00042".
	/// </summary>
	private string getPoseKey(GameObject original, int cardId) {
		return original.name + cardId.ToString("00000");
	}

	public IEnumerator runPlayer(FixedSkillData.Param fixedSkill, int cardId) {
		var sound = AudioPlayer.findComponent();
		sound.playSE("2006", false);
		var list = createList(m_MainPlayer, fixedSkill, getPoseKey(m_PosePlayer, cardId));
		yield return StartCoroutine(runImple(list, fixedSkill));
	}

	public IEnumerator runEnemy(FixedSkillData.Param fixedSkill, int cardId) {
		var sound = AudioPlayer.findComponent();
		sound.playSE("2006", false);
		var list = createList(m_MainEnemy, fixedSkill, getPoseKey(m_PoseEnemy, cardId));
		yield return StartCoroutine(runImple(list, fixedSkill));
	}

	public IEnumerator runPassivePlayer(FixedSkillData.Param fixedSkill, int cardId) {
		var sound = AudioPlayer.findComponent();
		sound.playSE("2006", false);
		var list = createList(m_PassiveMainPlayer, fixedSkill, getPoseKey(m_PassivePosePlayer, cardId));
		yield return StartCoroutine(runImple(list, fixedSkill));
	}

	public IEnumerator runPassiveEnemy(FixedSkillData.Param fixedSkill, int cardId) {
		var sound = AudioPlayer.findComponent();
		sound.playSE("2006", false);
		var list = createList(m_PassiveMainEnemy, fixedSkill, getPoseKey(m_PassivePoseEnemy, cardId));
		yield return StartCoroutine(runImple(list, fixedSkill));
	}

	/// <summary>
	/// Starts every movie at "start", then checks each frame until none is playing. Finally it
	/// sends "finalize" to each object; because of DontRequireReceiver, objects with no such method
	/// are passed over without error.
	/// </summary>
	private IEnumerator runImple(List<LWFObjectEx> list, FixedSkillData.Param fixedSkill) {
		for (int i = 0; i < list.Count; i++) {
			list[i].rootMovie.GotoAndPlay("start");
		}
		while (true) {
			var isFinish = true;
			for (int i = 0; i < list.Count; i++) {
				if (list[i].rootMovie.playing) {
					isFinish = false;
					break;
				}
			}
			if (isFinish) break;
			yield return 0;
		}
		for (int i = 0; i < list.Count; i++) {
			list[i].gameObject.SendMessage("finalize", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// The list holds the new main object first and the cached pose second. The main object is
	/// instantiated anew on each call, while the pose is reused from the cache.
	/// </summary>
	private List<LWFObjectEx> createList(GameObject mainObject, FixedSkillData.Param fixedSkill, string poseKey) {
		var list = new List<LWFObjectEx>();
		var main = Instantiate(mainObject) as GameObject;
		main.GetComponent<BattleCutinAttackMain>().load(fixedSkill);
		list.Add(main.GetComponent<LWFObjectEx>());
		list.Add(m_Cache.findObject(poseKey).GetComponent<LWFObjectEx>());
		return list;
	}
}
