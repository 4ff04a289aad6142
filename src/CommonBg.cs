using UnityEngine;

/// <summary>
/// The shared full-screen background ("CommonCommonBgSD.psd"), shown behind a screen at a given
/// panel depth.
/// </summary>
public class CommonBg : MonoBehaviour
{
	private UIPanel m_Panel;

	public UIPanel panel
	{
		get
		{
			if (m_Panel == null)
			{
				m_Panel = GetComponent<UIPanel>();
			}
			return m_Panel;
		}
	}

	public void show(int i_Depth)
	{
		panel.depth = i_Depth;
		gameObject.SetActive(true);
	}

	/// <summary>
	/// The depth is left as it is.
	/// </summary>
	public void hide()
	{
		gameObject.SetActive(false);
	}

	public void hide(int i_Depth)
	{
		panel.depth = i_Depth;
		gameObject.SetActive(false);
	}
}
