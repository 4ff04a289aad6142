/*
 * Shows the highlight cells a character can move to, reading a square move grid centred on the
 * character's field index. Cells held by the same side are left hidden.
 */
using UnityEngine;

public class BattleFieldHighlightController : MonoBehaviour
{
	public BattleFieldController m_Controller;
	public BattleFieldHighlight[] m_Highlight;

	private void Start ()
	{
		// The battle controller is found by scene object name, so that object must exist when
		// Start runs.
		m_Controller = GameObject.Find("60_Battle").GetComponent<BattleFieldController>();
		hideHighlight();
	}
	
	public void showHighlight(int index, bool[] moves, bool isPlayer)
	{
		int startX = 0;
		int endX = BattleDefine.LINE_CHARA_NUM;
		int currentX = index % BattleDefine.LINE_CHARA_NUM;
		// At the left edge the grid's first column is skipped, and at the right edge its last, so
		// moves do not wrap onto the neighbouring row.
		if (currentX <= 0)
		{
			startX ++;
		}
		else if (currentX >= BattleDefine.LINE_CHARA_NUM - 1)
		{
			endX --;
		}

		hideHighlight();
		for (int y = 0; y < BattleDefine.LINE_CHARA_NUM; y++)
		{
			for (int x = startX; x < endX; x++)
			{
				int moveIndex = y * BattleDefine.LINE_CHARA_NUM + x;
				
				// Shifts the move grid so its centre lands on index. For example, with a 3-wide
				// grid and 9 move entries, index 4 and moveIndex 0 gives 4 + 0 - 4 = 0.
				int cardIndex = index + moveIndex - (moves.Length / 2);
				if (cardIndex < 0 || m_Highlight.Length <= cardIndex)
				{
					continue;
				}
				
				if (!moves[moveIndex])
				{
					continue;
				}

				BattleChara card = m_Controller.getCardData(cardIndex);
				// Cells occupied by a card of the same side stay hidden; empty cells and enemy
				// cells are shown.
				if (card != null && card.isPlayer == isPlayer)
				{
					continue;
				}
				
				m_Highlight[cardIndex].gameObject.SetActive(moves[moveIndex]);
			}
		}
	}
	
	public void hideHighlight()
	{
		for (int i = 0; i < m_Highlight.Length; i++)
		{
			m_Highlight[i].gameObject.SetActive(false);
		}
	}

	public void showHighlight(int index)
	{
		m_Highlight[index].gameObject.SetActive(true);
	}

	public void hideHighlight(int index)
	{
		m_Highlight[index].gameObject.SetActive(false);
	}
}
