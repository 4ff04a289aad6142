/*
 * One field highlight cell that finds its controller on the parent and its "Light" child sprite
 * when it wakes.
 */
using UnityEngine;

public class BattleFieldHighlight : MonoBehaviour
{
	public BattleFieldHighlightController m_Controller;
	public UISprite m_Sprite;
	public int m_Index;
	
	void Awake()
	{
		m_Controller = transform.parent.GetComponent<BattleFieldHighlightController>();
		m_Sprite = transform.FindChild("Light").GetComponent<UISprite>();

		// The cell index comes from the object's name minus one, so a cell named "3" gets index 2;
		// a non-numeric name makes int.Parse throw.
		m_Index = int.Parse(name) - 1;
	}
	
	//色設定
	public void setColor(Color value)
	{
		m_Sprite.color = value;
	}
	
	// クリック時の処理
	public void ClickAction()
	{
		Debug.Log("Click Highlight. name -> " + name);
	}
}
