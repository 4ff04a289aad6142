/*
 * Cycles one sprite through a list of unique icon names. addIcon appends a name and shows it at
 * once if it is the first; change moves to the next name and wraps to the start. removeIcon keeps
 * the displayed entry valid as the list shrinks. synchro copies the "SkillIcon" animation time
 * from the first living chara's icon, so icons on different charas play in step.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleCharaStateIcon : MonoBehaviour
{
	public float time
	{
		// Reads and writes the time of the legacy Animation state named "SkillIcon".
		get { return this.animation["SkillIcon"].time; }
		set { this.animation["SkillIcon"].time = value; }
	}

	private int m_PlayIndex;
	private List<string> m_PlayList;
	private UISprite m_Sprite;
	private BattleFieldController m_BattleController;

	void Awake()
	{
		m_PlayList = new List<string>();

		m_Sprite = GetComponent<UISprite>();
		m_Sprite.enabled = false;
	}

	void Start()
	{
		m_BattleController = BattleFieldController.getComponent();
	}

	public void addIcon(string i_IconName)
	{
		if (m_PlayList.Exists(x => x == i_IconName))
		{
			return;
		}

		// The first icon added turns the sprite on and shows it straight away; later icons wait
		// their turn.
		if (m_PlayList.Count == 0)
		{
			m_Sprite.enabled = true;
			m_Sprite.spriteName = i_IconName;

			m_PlayIndex = 0;
		}

		m_PlayList.Add(i_IconName);
	}

	public void removeIcon(string i_IconName)
	{
		int number =  m_PlayList.FindIndex(x => x == i_IconName);
		if (number < 0)
		{
			return;
		}

		if (m_PlayList.Count == 1)
		{
			m_Sprite.enabled = false;
			m_PlayList.Clear();
		}
		else
		{
			// Removing the shown entry first advances the display. For example, in [A,B,C] with
			// index 1 (B), removing B moves the index to 2 (C), the decrement makes it 1, and
			// after removal [A,C][1] is still C.
			if (m_PlayIndex == number)
			{
				change();
			}

			if (number < m_PlayIndex)
			{
				m_PlayIndex--;
			}
			m_PlayList.RemoveAt(number);
		}
	}

	public void change()
	{
		if (m_PlayList.Count <= 0)
		{
			return;
		}

		if (++m_PlayIndex >= m_PlayList.Count)
		{
			m_PlayIndex = 0;
		}

		m_Sprite.spriteName = m_PlayList[m_PlayIndex];
	}

	public void synchro()
	{
		// Takes the player's alive list first and falls back to the enemy's; if both are empty,
		// nothing is synchronised.
		List<BattleChara> alive = m_BattleController.playerDeck.aliveList;
		if (alive.Count == 0)
		{
			alive = m_BattleController.enemyDeck.aliveList;

			if (alive.Count == 0)
			{
				return;
			}
		}

		time = alive[0].thumImage.charaThumbImage.statusInfo.stateIcon.time;
		Debug.Log(time + " : " + alive[0].thumImage.charaThumbImage.statusInfo.stateIcon.time);
	}
}
