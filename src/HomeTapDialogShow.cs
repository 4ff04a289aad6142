/*
 * Toggles the footer's speech window when the character sprite is tapped, and remembers the choice
 * so that restore can apply it again.
 */
using UnityEngine;

public class HomeTapDialogShow : MonoBehaviour
{
	public UISprite m_Target;

	//吹き出し
	private HomeWordsWindow m_WordsWindow;
	private bool isActive;

	//--------------------------------------
	
	void Awake()
	{
		m_Target = gameObject.GetComponent<UISprite>();
		gameObject.AddComponent<BoxCollider>();
		m_Target.autoResizeBoxCollider = true;
		// The collider is sized to the sprite so that taps anywhere on the sprite reach OnPress.
		gameObject.GetComponent<BoxCollider>().size = new Vector3(m_Target.width, m_Target.height, 0);

		m_WordsWindow = GameObject.Find ("CommonFooterMenuSD.psd").transform.Find ("HomeWordsWindow").GetComponent<HomeWordsWindow> ();

		isActive = true;
		m_WordsWindow.show();
	}
	
	void OnPress(bool flag)
	{
		// Acts on press-down only; the release is ignored.
		if ( flag ) 
		{
			if (m_WordsWindow.isActive)
			{
				m_WordsWindow.hide();
				isActive = false;
			} 
			else 
			{
				m_WordsWindow.show();
				isActive = true;
			}
		}
	}
	
	public void restore()
	{
		// Reapplies the remembered state after other screens have hidden the window.
		if (isActive)
		{
			m_WordsWindow.show();
		}
		else 
		{
			m_WordsWindow.hide();
		}
	}
}
