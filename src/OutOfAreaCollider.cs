/*
 * Makes sure the object has a UIWidget and a BoxCollider so that NGUI clicks outside a popup reach
 * OnClick, which forwards them to onClick. The depth property reads and writes the widget's depth.
 */
using System;
using UnityEngine;

/// <summary>
/// ギフト画面とか、ポップアップ画面の
/// 画面外タッチを処理するクラス
/// </summary>
public class OutOfAreaCollider : MonoBehaviour
{
	public Action onClick;

	private BoxCollider m_Collider;
	private UIWidget	m_Widget;
	
	public int depth {
		get { return m_Widget.depth; }
		set { m_Widget.depth = value; }
	}
	
	private void Awake() {
		m_Widget = GetComponent<UIWidget>();
		if( m_Widget == null ) {
			m_Widget = gameObject.AddComponent<UIWidget>();
		}
		
		m_Collider = GetComponent<BoxCollider>();
		if ( m_Collider == null ) {
			m_Collider = gameObject.AddComponent<BoxCollider>();	
			// The screen size is set only on a collider added here; an existing collider keeps its
			// own size.
			m_Collider.size = GlobalDefine.SCREEN_COLLIDER_SIZE;
		}
	}

	// このGameObjectがクリックされると、このメソッドが実行される
	private void OnClick()
	{
		if( onClick == null ) return;

		onClick();
	}
	
}
