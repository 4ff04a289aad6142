/*
 * Represents one list row holding ITEM_NUM card slots plus an optional deselect button. Slots come
 * either from existing children through findItem or from a prefab through initialize. updateCard
 * fills the slots from the row's card data and records the row number that the recycle list
 * compares against.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharaScrollBlock : MonoBehaviour {

	float ITEM_SIZE = 120f;
	int ITEM_NUM = 5;
	
	UIButton m_Deselect;
	CharaSelectListObject[] m_List;
	int m_Index = -1;

	public float itemSize
	{
		set{ ITEM_SIZE = value; }
		get{ return ITEM_SIZE; }
	}

	public int itemNum
	{
		set{ ITEM_NUM = value ; }
		get{ return ITEM_NUM ; }
	}

	public int index
	{
		get{ return m_Index; }
	}

	public UIButton deselect
	{
		set { m_Deselect = value; }
	}

	public void findItem()
	{
		m_List = new CharaSelectListObject[ ITEM_NUM ];
		for( int i = 0 ; i < ITEM_NUM ; i++ )
   		{
			Transform child = this.transform.FindChild( i.ToString( "00" ) ) ;
			CharaSelectListObject childObj = child.GetComponent<CharaSelectListObject>();
			childObj.setup();
   	   		m_List[ i ] = childObj ; 
   		} 
	}

	public void setDeselect( UIButton i_Deselect )
	{
		m_Deselect = i_Deselect;
		m_Deselect.transform.parent = transform;
		// 座標を初期化
		m_Deselect.transform.localPosition = Vector3.zero;
		// スケールを初期化
		m_Deselect.transform.localScale = Vector3.one;
	}

	public void initialize( int i_ItemNum, float i_ItemSize, CharaSelectListObject i_Base )
	{
		ITEM_NUM = i_ItemNum;
		ITEM_SIZE	= i_ItemSize;

		m_List = new CharaSelectListObject[ ITEM_NUM ];
		for( int i = 0 ; i < ITEM_NUM ; i++ )
   		{
			// プレファブからロード
			CharaSelectListObject obj = Instantiate( i_Base ) as CharaSelectListObject;
			obj.setup();

			obj.name = i.ToString( "00" );

        	obj.transform.parent = transform;
   	    	// Slots are laid out left to right, ITEM_SIZE apart.
   	    	obj.transform.localPosition = new Vector3( ITEM_SIZE * i, 0f);
   	    	obj.transform.localScale = Vector3.one;

   	   		m_List[ i ] = obj ; 
   		} 
	}

	public void updateCard( int i_Index, List<CardData> i_CardData, bool i_IsUseEmpty, bool i_IsUseDeselect, bool i_UseDeckThumb, bool i_IsCollection, List<bool> i_Disable, List<bool> i_Select )
	{
		m_Index = i_Index;
		
		int cnt = 0;

		// Only a block given a button through setDeselect toggles slot 0. With the button shown,
		// slot 0 is hidden and cards start at slot 1.
		if( m_Deselect != null)
		{
			if( i_IsUseDeselect )
			{
				m_Deselect.gameObject.SetActive(true);
				m_List[cnt].gameObject.SetActive(false);
				cnt++;
			}
			else
			{
				m_Deselect.gameObject.SetActive(false);
				m_List[cnt].gameObject.SetActive(true);
			}
		}

		//表示可能知的カード個数
    	for( int i = 0 ; i < i_CardData.Count ; i++ )
    	{
			// カードNoをセット
			m_List[cnt].setData( i_CardData[ i ], i_UseDeckThumb, i_IsCollection );
			m_List[cnt].setImageActive( true );

			if( i_Disable[i] )
			{
			    m_List[cnt].activateButton( false );
			}
			else
			{
			    m_List[cnt].activateButton( true );
			}

			if( i_Select[i] )
			{
				m_List[cnt].showSelectIcon( true );
			}
			else
			{
				m_List[cnt].showSelectIcon( false );
			}

			cnt++;
    	} 

		//表示可能知的カード個数
    	for(; cnt < ITEM_NUM; cnt++ )
    	{
  		   	m_List[ cnt ].resetData();

		   	m_List[ cnt ].setImageActive( i_IsUseEmpty );
		    m_List[ cnt ].activateButton( false );
    	} 
	}
}
