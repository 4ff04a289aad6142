/*
 * Shows a vertical list of card rows by reusing a fixed set of CharaScrollBlock rows and rebinding
 * them to data rows as the parent NGUI scroll panel moves. Calls must go Initialize, then
 * SetupItemList, then SetupScrollArea. Initialize finds the panel and scroll view that the other
 * two check for. SetupScrollArea reads itemNum from m_ItemList[0], which SetupItemList fills.
 * SetupScrollArea sizes a drag widget to the total row count and calls ResetPosition, which lays
 * out the blocks and forces a full rebind. After that, each clip move runs UpdateItemList, which
 * works from the top row index derived from the panel's clip offset.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharaRecycleList : MonoBehaviour
{
	UIPanel				m_Panel;					// スクロールビュー用パネル
	UIScrollView		m_ScrollView;				// スクロールビュー
	UIWidget			m_ScrollArea;				// スクロール設定エリア
	public int			m_ItemNum;					// アイテムの個数
	public int			m_ItemSize ;				// アイテム1個のサイズ
	public bool 		m_IsUseEmpty;				// 空欄使用の有無
	public bool 		m_IsUseDeselect ;			// 編成解除ボタン使用有無
	public bool 		m_IsUseDeckThumb =  false;	// デッキサムネに使用しているか
	public bool 		m_IsCollection   =  false;	// 図鑑に使用しているか
	/// <summary>
	/// The block at this index is the one always bound to data row 0.
	/// </summary>
	public int  		m_Offset =  0;				// アイテムを回す上でのオフセット

	int					m_ShowItemNum = 0;			// 表示個数
	List<CharaScrollBlock>
						m_ItemList   = new List<CharaScrollBlock>();
	Vector3[]			m_PanelCorners = new Vector3[4];		// 描画領域の四隅の座標
  	Vector3				m_PositionDir = new Vector3();			// リスト要素の位置を移動させる方向
   	Vector3				m_ItemDelta = new Vector3();			// アイテムのサイズ
 	int					m_CurrentTopItemPositionIndex = 0;		// 表示領域の現在の先頭アイテムが対応する見えないアイテムのインデックス

	List<CardData> 		m_CardList  = new List<CardData>();
	List<bool>     		m_SelectIndexList = new List<bool>();
	List<bool>     		m_DisableIndexList = new List<bool>();

	ScrollViewRepositioner m_Repositioner;                 // スクロールビューのリポジショナー

	// ========== 各ゲッター&セッター ==========

	// ========== 各種メソッド ==========

	///========================================
	/// リスト初期化用メソッド
	///----------------------------------------
	public void Initialize( ) 
	{
		SetupScrollView();
		m_Repositioner = gameObject.AddComponent<ScrollViewRepositioner>();
	}

	///========================================
	/// アイテム位置初期化用メソッド
	///----------------------------------------
	public void ResetPosition()
	{
		// リセット中は位置更新しない
		m_Panel.onClipMove = 
			(panel)=>
			{
			};

		m_Panel.onClipMove = OnMove;

		int showIndex = 0;
		// Blocks from m_Offset onward are placed first, then the ones before it, one row apart
		// downward. With 4 blocks, offset 1 and size 120, block 1 sits at y 0, block 2 at -120,
		// block 3 at -240 and block 0 at -360. This matches the rows UpdateItemList assigns when
		// the top row is 0.
		for( int i=m_Offset; i<m_ItemList.Count; i++ )
		{
			m_ItemList[i].transform.localPosition = m_ItemDelta * showIndex;
			showIndex++;
		}

		for( int i=0; i<m_Offset; i++ )
		{
			m_ItemList[i].transform.localPosition = m_ItemDelta * showIndex;
			showIndex++;
		}

		// Passing false bypasses both unchanged-row checks, so every block is rebound even when
		// its row number is the same, which new card data needs.
		UpdateItemList(false);

		m_Repositioner.run();
	}

	///========================================
	/// アイテム更新用メソッド
	///----------------------------------------
	public void Refresh()
	{
		m_ScrollView.RestrictWithinBounds(true);
		m_ScrollView.MoveRelative(Vector3.zero);
		m_ScrollView.UpdatePosition();
	}

	///========================================
	/// スクロールビュー(UIPanel UIScrollView)設定用メソッド
	///----------------------------------------
	private void SetupScrollView()
	{
		// スクロール用アイテムがすでに初期化されている場合終了
		if( m_ScrollView != null ) { return; }

		// 親のUIPanelを取得
		m_Panel = NGUITools.FindInParents<UIPanel>( gameObject );
		if( m_Panel == null ) { return; }

		// UIPanelのUIScrollViewを取得
		m_ScrollView = m_Panel.GetComponent<UIScrollView>();
		if( m_ScrollView == null ) { return; }

		// NGUI orders the corners bottom-left, top-left, top-right, bottom-right, so [0] and [2]
		// span the panel once converted to this object's space.
		Vector3[] corners = m_Panel.worldCorners;
		for( int i = 0; i < 4; ++i )
		{
			// リスト描画範囲の四隅
			 m_PanelCorners[i] = gameObject.transform.InverseTransformPoint( corners[i] );
		}
	}

	///========================================
	/// スクロールアイテムリスト設定用メソッド
	///----------------------------------------
	// リストに表示するアイテムのGameObjectを生成
	public void SetupItemList( CharaScrollBlock i_Base, UIButton i_Deselect )
	{
		// スクロール用アイテムがすでに初期化されていない場合終了
		if( m_ScrollView == null ) { return; }

		// アイテムサイズが未設定の場合終了
		if( m_ItemSize <= 0f ) { return; }

		// インスペクタで設定したゲームオブジェクト
		// 元があった方がやりやすいので残しておく
		i_Base.name = "Block_00";
		// The base block becomes element 0; only the clones below get findItem here.
		m_ItemList.Add( i_Base );

		// リスト要素の位置を移動させる方向
		m_PositionDir = new Vector3( 0f, -1f );

		// 方向とサイズを考慮して、アイテムどうしの移動量を設定する
		m_ItemDelta = m_PositionDir * m_ItemSize;

		// できるだけ処理を軽くするため表示領域分のみアイテムを生成
		for( int i = 1; i < m_ItemNum; ++i )
		{
			// アイテムのゲームオブジェクトを生成、名前を設定
			GameObject obj = Instantiate( i_Base.gameObject ) as GameObject;
			obj.name = "Block_" + i.ToString( "00" );

			// アイテムのTransformの親設定
 			obj.transform.parent = transform;
			// 座標を初期化
			obj.transform.localPosition = Vector3.zero;
			// スケールを初期化
			obj.transform.localScale = Vector3.one;

			CharaScrollBlock block = obj.GetComponent<CharaScrollBlock>();
   	   		block.findItem();

			// アイテムを取得してリストに入れる
      	 	m_ItemList.Add( block );
		}

		// Row 0 always lands on block m_Offset (see UpdateItemList), so the deselect button goes
		// there to appear on the first row.
		m_ItemList[ m_Offset ].setDeselect( i_Deselect );
	}

	///========================================
	/// スクロールエリア作成用メソッド
	///----------------------------------------
	// dateからリストの範囲を取得し、スクロールビューの範囲を作成する。
	// また、リストアイテムに情報を与える。
	public void SetupScrollArea( List<CardData> i_CardList, List<string> i_DisableList, List<string> i_SelectList)
	{
		// スクロール用アイテムがすでに初期化されていない場合終了
		if( m_ScrollView == null ) { return; }

		// プレファブ数cellHeightが未設定の場合終了
		if( m_ItemSize <= 0 ) { return; }

		// Rows are counted by ceiling division. With 23 cards, a deselect slot and 5 slots per
		// row, 23 + 1 = 24, plus 4 gives 28, and 28 / 5 = 5 rows. With m_IsUseEmpty the user's
		// card capacity replaces the card count, so rows past the cards still exist.
		int i_Count = ( m_IsUseEmpty ) ? calvonor.SingletonMono<ServerData>.instance.userData.cardCap : i_CardList.Count;
		i_Count = ( m_IsUseDeselect ) ? i_Count + 1 : i_Count;
		i_Count += m_ItemList[0].itemNum - 1;
		m_ShowItemNum = i_Count / m_ItemList[0].itemNum;

		// 作ったら登録
		m_CardList = i_CardList;

		setDisableList( i_DisableList );
		setSelectList( i_SelectList );

		Vector3 areaCenter = Vector3.Lerp( m_PanelCorners[0], m_PanelCorners[2], 0.5f );

		// リストを表示エリアの中央に移動させる
  		if( m_ScrollArea == null )
		{
			GameObject obj = new GameObject( "ScrollArea" );
   			obj.transform.parent          = transform;
   			obj.layer                     = gameObject.layer;
    		obj.transform.localRotation   = Quaternion.identity;
    		obj.transform.localScale      = Vector3.one;
			m_ScrollArea = obj.AddComponent<UIWidget>();
		}

		// With a top pivot at y = itemSize / 2 and height itemSize * rows, the widget starts half
		// a row above row 0. With size 120 and 5 rows it spans y 60 to -540, while rows sit at 0
		// to -480.
		m_ScrollArea.pivot = UIWidget.Pivot.Top;
		m_ScrollArea.width = (int)(m_PanelCorners[2].x - m_PanelCorners[0].x);
	    // ドラッグ判定のためのスクロールビューの範囲
		m_ScrollArea.height = m_ItemSize * m_ShowItemNum;

		m_ScrollArea.transform.localPosition
			 = new Vector3( areaCenter.x, m_ItemSize / 2f );

		m_CurrentTopItemPositionIndex = -1;

		ResetPosition();
	}

	public void setDisableList( List<string> i_DisableList)
	{
		m_DisableIndexList.Clear();
		
		for(int i = 0; i < m_CardList.Count ; i++ )
		{
			m_DisableIndexList.Add( i_DisableList.Contains( m_CardList[i].uniqueId )?true:false );
		}
	}

	public void setSelectList( List<string> i_SelectList)
	{
		m_SelectIndexList.Clear();
		
		for(int i = 0; i < m_CardList.Count ; i++ )
		{
			m_SelectIndexList.Add( i_SelectList.Contains( m_CardList[i].uniqueId )?true:false );
		}
	}

	public void setDisable( CardData i_Card, bool i_Value)
	{
		// A card absent from m_CardList gives -1, which the list indexer rejects with an
		// exception. The new flag reaches the screen only when that card's row is next rebound
		// through updateCard.
		int index = m_CardList.IndexOf(i_Card);
		m_DisableIndexList[index] = i_Value;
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
	public void UpdateItemList( bool i_IsCheck = true )
	{
		// プレファブ数cellHeightが未設定の場合終了
		if( m_ItemSize <= 0 ) { return; }
		// リストが設定されていない場合終了
		if( m_ItemList.Count <= 0 ) { return; }
		// スクロールビューのクリック領域が設定されていない場合終了
		if( m_Panel == null ) { return; }

		// 現在表示領域の最上部に来ているアイテムの対応している見えないアイテムのベースを設定
		int curTpItmPosIndex = (int)( -m_Panel.clipOffset.y / m_ItemSize );
    	// The top row index is truncated: a clip offset y of -250 with size 120 gives 2. Nothing
    	// is rebound while that index is unchanged, unless i_IsCheck is false.
    	if( curTpItmPosIndex == m_CurrentTopItemPositionIndex  && i_IsCheck ) { return; }
   		m_CurrentTopItemPositionIndex = curTpItmPosIndex;

		// 更新対象のオブジェクト
        int cacheIndex = curTpItmPosIndex % m_ItemList.Count;
        // C#'s remainder keeps the sign, so a negative top row needs one block count added back.
        if ( cacheIndex < 0 ) { cacheIndex += m_ItemList.Count; }

		// インデックスの更新
		// 表示位置が古いインデックスなら見えないインデックスを変更して位置を移動しなければならない
		int curItmIndex = curTpItmPosIndex - m_Offset;
      	for( int i = 0; i < m_ItemList.Count; ++i, ++cacheIndex, ++curItmIndex  )
        {
			// 順繰りに回す
			if( cacheIndex >= m_ItemList.Count )
			{
				cacheIndex -= m_ItemList.Count;
			}
			// スクロールバーの表示領域に対象を持っていくよりも先に情報を更新されてしまっていて無駄が生まれる
        	// たとえば下ドラッグしていたが、途中で上に引き返す、この時点で表示領域に対象をもっていく必要はないが
			// 読み込みが先にされるため読み込み無駄が発生してしまう
			CharaScrollBlock block = m_ItemList[cacheIndex];
   			if( block.index == curItmIndex  && i_IsCheck ) { continue ; }

			//表示領域外判定
			if( 0 <= curItmIndex && curItmIndex < m_ShowItemNum )
			{
				// 表示領域に見えない位置のアイテムを持っていく
				block.transform.localPosition = m_ItemDelta * curItmIndex;

				int index;
				int cnt;
				List<CardData> itemList;
				List<bool> disableList;
				List<bool> selectList;

				if( m_IsUseDeselect )
				{
					// Row 0 holds the deselect button in its first slot, so it takes at most
					// itemNum - 1 cards from index 0 and passes true to show the button.
					if( curItmIndex==0 )
					{
						// データ取得
						index = 0;
						cnt = Mathf.Min( block.itemNum - 1, m_CardList.Count );
						itemList    = m_CardList.GetRange( index, cnt );
						disableList = m_DisableIndexList.GetRange( index, cnt );;
						selectList  = m_SelectIndexList.GetRange( index, cnt );;

						block.updateCard( curItmIndex, itemList, m_IsUseEmpty, true, m_IsUseDeckThumb, m_IsCollection, disableList, selectList);

						continue;
					}
					else
					{
						// データ取得
						index = curItmIndex * block.itemNum - 1;
						cnt = Mathf.Min( block.itemNum , m_CardList.Count - index);
					}
				}
				else
				{
					// データ参照可能判定
					index = curItmIndex * block.itemNum;
					cnt = Mathf.Min( block.itemNum , m_CardList.Count - index);
				}
				
				// 網羅チェック
				// データ参照可能判定
				if( index < m_CardList.Count )
				{
					// データ取得
					itemList = m_CardList.GetRange( index, cnt );
					disableList = m_DisableIndexList.GetRange( index, cnt );;
					selectList = m_SelectIndexList.GetRange( index, cnt );;
				}
				else // データ未参照
				{
					// 空リスト
					itemList = new List<CardData>();
					disableList = new List<bool>();
					selectList = new List<bool>();
				}

				// カード情報更新
				block.updateCard( curItmIndex, itemList, m_IsUseEmpty, false, m_IsUseDeckThumb, m_IsCollection, disableList, selectList);
			}
			else
			{
				// 表示領域に見えるアイテムを削除
				block.updateCard( curItmIndex, new List<CardData>(), false, false, false, false, new List<bool>(), new List<bool>() );
			}
        } 
	}
}
