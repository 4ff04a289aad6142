/*
 * Shows and hides the items of a grid scroll list, m_ShowNumWidth per row, so that only the
 * m_ShowNumHeight rows under the panel's view are active. SetupScrollView finds the panel and
 * scroll view and hooks the clip-move callback. SetupScrollArea sizes a drag widget for the item
 * count. Update pins that widget and does a full pass once after each enable. UpdateItemList then
 * toggles only the items between the old and new visible ranges. Callers fill the items through
 * the item property.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharaScrollCulling : MonoBehaviour
{
	UIPanel				m_Panel;					// スクロールビュー用パネル
	UIScrollView		m_ScrollView;				// スクロールビュー

	Vector3[]			m_PanelCorners = new Vector3[4];		// 描画領域の四隅の座標
	UIWidget			m_ScrollArea;							// スクロール設定エリア

	List<GameObject>	m_Item = new List<GameObject>();		// スクロールアイテム 

	public int			m_ShowNumWidth;				// 表示個数
	public int			m_ShowNumHeight;			// 表示個数
	public int			m_ItemSize ;				// アイテム1個のサイズ
	float				m_PanelSize ;
	/// <summary>
	/// This is 0 when the list has a deselect entry and 1 otherwise. It is added to every range
	/// start, so without the entry item 0 falls outside the shown range.
	/// </summary>
	public int			m_Deselect ;

	bool				m_IsFirstUpdate = false;

	int					m_ScrollAreaSize = 0;
	int					m_ItemPositionNum= 0;
 	int					m_CurrentTopItemPositionIndex = 0;		// 表示領域の現在の先頭アイテムが対応する見えないアイテムのインデックス
	
	public List<GameObject> item
	{
		get
		{
			return m_Item;
		}
	}

	public void setDeselect( bool value )
	{
		if( value )
		{
			m_Deselect = 0;
		}
		else
		{
			m_Deselect = 1;
		}
	}

	///========================================
	/// スクロールビュー(UIPanel UIScrollView)設定用メソッド
	///----------------------------------------
	public void SetupScrollView()
	{
		// スクロール用アイテムがすでに初期化されている場合終了
		if( m_ScrollView != null ) { return; }

		// 親のUIPanelを取得
		m_Panel = NGUITools.FindInParents<UIPanel>( gameObject );
		if( m_Panel == null ) { return; }

		// UIPanelのUIScrollViewを取得
		m_ScrollView = m_Panel.GetComponent<UIScrollView>();
		if( m_ScrollView == null ) { return; }

		m_ScrollView.GetComponent<UIPanel>().onClipMove = OnMove;
		
		Vector3[] corners = m_Panel.worldCorners;
		for( int i = 0; i < 4; ++i )
		{
			// リスト描画範囲の四隅
			 m_PanelCorners[i] = gameObject.transform.InverseTransformPoint( corners[i] );
		}

		// Panel height in local units, used as the minimum scroll area height.
		m_PanelSize = m_PanelCorners[2].y - m_PanelCorners[0].y;
	}

	public void SetupScrollArea( int i_ItemPositionNum, bool i_IsDeselect )
	{
		// スクロール用アイテムがすでに初期化されていない場合終了
		if( m_ScrollView == null ) { return; }

		// アイテムサイズが未設定の場合終了
		if( m_ItemSize <= 0f ) { return; }

		if( i_ItemPositionNum < 0 ) { return; }

		if( i_IsDeselect )
		{
			i_ItemPositionNum++;
			m_Deselect = 0;
		}
		else
		{
			m_Deselect = 1;
		}

		// An unchanged count returns before resizing, after m_Deselect has already been updated.
		if( m_ItemPositionNum == i_ItemPositionNum )
		{
			return;
		}
		
		m_ItemPositionNum = i_ItemPositionNum;
		
		// The row count rounds up: 11 items at 5 wide gives 3 rows, and 10 items gives exactly
		// 2 rows.
		double itemCountInHeight = ( i_ItemPositionNum + m_ShowNumWidth - 1 ) / m_ShowNumWidth;
		
		// The area is never shorter than the panel: 3 rows of 120 give 360, which is raised to a
		// panel height of 500.
		m_ScrollAreaSize = Mathf.Max( m_ItemSize * (int)itemCountInHeight, (int)m_PanelSize );

		if( m_ScrollArea == null )
		{
			GameObject obj = new GameObject( "ScrollArea" );
   			obj.transform.parent          = gameObject.transform;
    		obj.transform.localRotation   = Quaternion.identity;
    		obj.transform.localScale      = Vector3.one;
   			obj.layer                     = gameObject.layer;
			m_ScrollArea = obj.AddComponent<UIWidget>();
		}

		m_ScrollArea.pivot = UIWidget.Pivot.Top;
		m_ScrollArea.width = (int)(m_PanelCorners[2].x - m_PanelCorners[0].x);
	    // ドラッグ判定のためのスクロールビューの範囲
		m_ScrollArea.height = m_ScrollAreaSize;
	}

	void OnEnable()
	{
		m_IsFirstUpdate = true;
	}

	void OnDisable()
	{
		// The loop starts at 1, so item 0 keeps its current state while the rest are reactivated.
		for( int i=1; i<m_Item.Count; i++ )
		{
			m_Item[i].SetActive( true );
		}
	}

	void Update()
	{
		if( m_ScrollArea == null ){ return; }
		
		// The widget is pinned at (0, itemSize / 2) every frame, and the scrollbars are
		// recalculated only when it had to be moved back.
		if(	m_ScrollArea.transform.localPosition.x != 0f
				|| m_ScrollArea.transform.localPosition.y != m_ItemSize / 2f )
		{
			m_ScrollArea.transform.localPosition = new Vector3( 0, m_ItemSize / 2f);
			m_ScrollView.UpdateScrollbars();
		}
		
		if( m_IsFirstUpdate )
		{
			m_IsFirstUpdate = false;

			int curTpItmPosIndex = (int)( -m_Panel.clipOffset.y / m_ItemSize );
			// With 5 per row, 4 rows, top row 2 and an offset of 0, items 10 to 29 are shown and
			// all others hidden.
			int lowIndex = curTpItmPosIndex * m_ShowNumWidth + m_Deselect;
	    	int topIndex = m_ShowNumHeight * m_ShowNumWidth + lowIndex;

			for( int i=0; i<m_Item.Count; i++ )
			{
				if( lowIndex <= i && i < topIndex )
				{
					m_Item[i].SetActive( true );
				}
				else
				{
					m_Item[i].SetActive( false );
				}
			}
		}
	}

	///========================================
	/// スクロールビューが動いたときに呼び出されるメソッド
	///----------------------------------------
	protected virtual void OnMove( UIPanel i_Panel )
	{
		UpdateItemList();
	}

	///========================================
	/// リストの情報更新用メソッド
	///----------------------------------------
	// リストのスクロール時、スクロールビューの表示領域とリストのアイテムの表示位置から、
	// 先頭アイテムが対応している見えないアイテムが切り替わったときに呼び出される。
	public void UpdateItemList()
	{
		// プレファブ数cellHeightが未設定の場合終了
		if( m_ItemSize <= 0 ) { return; }
		// スクロールビューのクリック領域が設定されていない場合終了
		if( m_Panel == null ) { return; }

		// 現在表示領域の最上部に来ているアイテムの対応している見えないアイテムのベースを設定
		int curTpItmPosIndex = (int)( -m_Panel.clipOffset.y / m_ItemSize );

    	if( curTpItmPosIndex == m_CurrentTopItemPositionIndex )
		{
			return;
		}

		int lowIndex = curTpItmPosIndex * m_ShowNumWidth + m_Deselect;
    	int topIndex = m_ShowNumHeight * m_ShowNumWidth + lowIndex;

		// 領域外のものを検索しないようにする
		int lowOffset;
		int topOffset;
		// The scan covers the union of the old and new ranges. Moving from row 2 to row 3 with 5
		// per row and 4 rows scans 10 to 34: items 10 to 14 are hidden and 15 to 34 shown. Moving
		// back from 3 to 2 scans the same span, now showing 10 to 29 and hiding 30 to 34.
		if( curTpItmPosIndex < m_CurrentTopItemPositionIndex )
		{
			lowOffset = lowIndex;
			topOffset = (m_CurrentTopItemPositionIndex+m_ShowNumHeight)*m_ShowNumWidth + m_Deselect;
		}
		else
		{
			lowOffset = m_CurrentTopItemPositionIndex * m_ShowNumWidth + m_Deselect;
			topOffset = topIndex;
		}

		m_CurrentTopItemPositionIndex = curTpItmPosIndex;

		for( int i=lowOffset; i<topOffset; i++ )
		{
			// Negative indices from a negative top row are skipped, and the scan stops at the end
			// of the list.
			if( i < 0 )
			{
				continue;
			}
			else if( i >= m_Item.Count )
			{
				break;
			}

			if( lowIndex <= i && i < topIndex )
			{
				m_Item[i].SetActive( true );
			}
			else
			{
				m_Item[i].SetActive( false );
			}
		}
	}
}
