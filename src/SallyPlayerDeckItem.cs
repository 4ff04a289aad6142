/*
 * Player deck slot: Awake adds a thumbnail loader to CharaIcon when none is assigned. setupData
 * first resets the slot to empty and stops there for a null card or card id 0.
 */
using UnityEngine;

public class SallyPlayerDeckItem : SallyDeckItem
{
	void Awake()
	{
		if( m_ThumbObj == null )
		{
			m_ThumbObj = transform.Find( "CharaIcon" ).gameObject.AddComponent<ThumbImageLoader>();
		}
	}

	public void showEmpty()
	{
		m_ThumbObj.loadThumbImage();
		m_ThumbObj.setDragableButton();
		m_ThumbObj.hideThumb();
	}

	public override void setupData( CardData i_CardData, bool isLeader )
	{
		showEmpty();

		if( i_CardData == null ) return;
		if( i_CardData.param.cardId == 0 ) return;
		
		m_ThumbObj.loadThumbImage(i_CardData);
		m_ThumbObj.showDeckCharaThumb( false, isLeader );
	}
}
