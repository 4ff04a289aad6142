/*
 * Sets up the notice dialog once in Awake, wiring its close button and adding a collider to a
 * blocker sprite. After that, show and hide switch the dialog's game object on or off.
 */
using UnityEngine;

/// <summary>
/// お知らせダイアログ
/// </summary>
public class TitleInfoDialog : MonoBehaviour
{

	public UISprite m_UnSelectable;

	void Awake()
	{
		m_UnSelectable = transform.Find("InformationDetailWindow/ReceiveItemUnselectable").GetComponent<UISprite>();
		// The collider takes the sprite's width and height, with a depth of one unit.
		BoxCollider boxCollider = m_UnSelectable.gameObject.AddComponent<BoxCollider>();
		boxCollider.size = new Vector3(m_UnSelectable.width, m_UnSelectable.height, 1f);

		UIButton uiButton = transform.Find("InformationDetailWindow/Close").GetComponent<UIButton>();
		EventDelegate.Set(uiButton.onClick, delegate
		{
			hide();
			CommonSEPlayer.findComponent().playCancel();
		});

		gameObject.GetComponent<UIPanel>().depth = 4;
	}

	/** 表示
	*/
	public void show()
	{
		gameObject.SetActive(true);
		// Every time the dialog is shown, the blocker sprite starts out hidden.
		m_UnSelectable.gameObject.SetActive(false);
	}

	public void hide()
	{
		this.gameObject.SetActive(false);
	}
}
