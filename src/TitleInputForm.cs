/*
 * Makes a UI sprite tappable: Awake adds a BoxCollider sized to the sprite, and a press down calls
 * pushCallBack if one is set.
 */
using System;
using UnityEngine;

public class TitleInputForm : MonoBehaviour
{
	public Action pushCallBack
	{
		get { return m_PushCallBack; }
		set { m_PushCallBack = value; }
	}
	private Action m_PushCallBack;

	private void Awake()
	{
		UISprite sprite = gameObject.GetComponent<UISprite>();

		BoxCollider collider = gameObject.AddComponent<BoxCollider>();
		collider.size = new Vector3( sprite.width, sprite.height );
	}

	private void OnPress( bool isDown )
	{
		// Releases are ignored.
		if( isDown == false )
			return;
		if( pushCallBack != null )
			pushCallBack();
	}
}
