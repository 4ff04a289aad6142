/*
 * Turns a screen-sized collider into a start-game trigger: on release it disables its own collider
 * and the top screen's contact button, then runs TitleTopScreen.startGame.
 */
using UnityEngine;

public class TitleSceneChanger : MonoBehaviour
{
	private TitleTopScreen m_TitleTopScreen = null;
	private BoxCollider m_Collider = null;

	private void Awake()
	{
		m_TitleTopScreen = GameObject.Find("TitleTopSD.psd").GetComponent<TitleTopScreen>();
		addCollider();
	}

	private void OnPress( bool isDown )
	{
		if( isDown == true )
			return;

		activeCollider( false );
		m_TitleTopScreen.activeColliderContactButton( false );
		StartCoroutine( m_TitleTopScreen.startGame() );
	}

	public void activeCollider( bool flag )
	{
		// Creates the collider if Awake has not added one yet.
		if( m_Collider == null )
			addCollider();

		m_Collider.enabled = flag;
	}

	private void addCollider()
	{
		m_Collider = gameObject.AddComponent<BoxCollider>();

		Vector2 v = GlobalDefine.SCREEN_COLLIDER_SIZE;
		m_Collider.size = new Vector3( v.x, v.y );
	}

}
