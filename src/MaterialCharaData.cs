/*
 * Manages the five material slot items, found as children MaterialCharaItem01 to
 * MaterialCharaItem05. setData copies slot i of HybridData into item i and must be called before
 * loadIcon so the icons show the current cards.
 */
using UnityEngine;

public class MaterialCharaData : MonoBehaviour 
{
	public MaterialCharaItem[] m_MaterialCharaItem;
	
	public HybridData m_HybridData;

	void Awake()
	{
		m_MaterialCharaItem = new MaterialCharaItem[5];
		
		for( int i = 0; i < m_MaterialCharaItem.Length; i ++ ) {
			// Index 0 looks up "MaterialCharaItem01". A missing child throws.
			m_MaterialCharaItem[i] = transform.FindChild("MaterialCharaItem" + ((i+1).ToString("00"))).gameObject.AddComponent<MaterialCharaItem>();
		}
		
		m_HybridData = GameObject.Find ("CharaCharaHybridSD.psd").GetComponent<HybridData>();
	}
	
	public void loadIcon()
	{
		for( int i = 0; i < m_MaterialCharaItem.Length; i++ ) {
			m_MaterialCharaItem[i].loadIcon();
		}
	}
	
	public void setData()
	{
		for( int i = 0; i < m_MaterialCharaItem.Length; i++ ) {
			// materialCardList must have at least five entries, one per item.
			m_MaterialCharaItem[i].setData( m_HybridData.materialCardList[i], i );
		}
	}
	
	public void showIcon()
	{
		for( int i = 0; i < m_MaterialCharaItem.Length; i++ ) {
			m_MaterialCharaItem[i].showIcon();
		}
	}
}
