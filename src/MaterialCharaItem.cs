/*
 * Represents one material slot: it keeps the assigned card and slot index and shows that card's
 * thumbnail, or an empty icon when the slot is null. selectMaterialCard opens the material list
 * through the fusion screen's character list.
 */
using UnityEngine;

public class MaterialCharaItem : MonoBehaviour 
{
	public CharaHybridScreen m_CharaHybridScreen;
	public ThumbImageLoader m_CharaIcon;
	
	private CardData m_CardData;
	
	public CardData cardData
	{
		get{ return m_CardData; }
		set{ m_CardData = value; }
	}
	
	private int m_Number;
	
	public int Number
	{
		get{ return m_Number; }
		set{ m_Number = value; }
	}

	void Awake()
	{
		m_CharaHybridScreen = GameObject.Find("CharaCharaHybridSD.psd").GetComponent<CharaHybridScreen>();
		m_CharaIcon = transform.FindChild("CharaIcon").gameObject.AddComponent<ThumbImageLoader>();
	}
	
	public void setData( CardData i_CardData, int i_Number )
	{
		m_Number = i_Number;
		m_CardData = i_CardData;
	}
	
	public void loadIcon()
	{
		m_CharaIcon.loadThumbImage( m_CardData );
		
		showIcon();
	}
	
	public void showIcon()
	{
		// Nothing is shown until ThumbImageLoader has created its thumbnail object.
		if( m_CharaIcon.thumbObj == null ) {
			return;
		}
		
		m_CharaIcon.loadThumbImage( m_CardData );
		
		// A null card shows the empty-slot icon, so cleared slots stay visibly empty.
		if( cardData == null ) {
			m_CharaIcon.showEmptyIcon(true);
		}
		else {
			m_CharaIcon.showCommonCharaThumb(true);
		}
	}
	
	/// <summary>
	/// Selects the material card.
	/// </summary>
	public void selectMaterialCard()
	{
		m_CharaHybridScreen.charaList.selectMaterialCard();
	}
}
