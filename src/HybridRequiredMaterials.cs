/*
 * Shows the water and manure needed for fusion from HybridData, in red when a cost exceeds the
 * user's stock.
 */
using UnityEngine;

public class HybridRequiredMaterials : MonoBehaviour
{
	private HybridData m_HybridData;
	
	private UILabel m_NeedManure;
	private UILabel m_NeedWater;
	
	void Awake()
	{
		m_HybridData = GameObject.Find("CharaCharaHybridSD.psd").GetComponent<HybridData>();
		
		m_NeedManure = transform.FindChild("ManureNum").GetComponent<UILabel>();
		m_NeedWater = transform.FindChild("WaterNum").GetComponent<UILabel>();
	}
	
	public void setLabel()
	{
		var userData = calvonor.SingletonMono<ServerData>.instance.userData;
		
		setNeedWaterText( userData );
		setNeedManureText( userData );
	}
	
	private readonly string COLOR_RED = "[FF0000]";
	
	private string convertText ( int i_MaterialValue )
	{
		return COLOR_RED + i_MaterialValue.ToString() + "[-]";
	}
	
	private void setNeedWaterText( UserData i_UserData )
	{
		// costWater is recomputed on each read. A cost of 30 with 20 water shows "[FF0000]30[-]",
		// while equal amounts show plain.
		if( m_HybridData.costWater > i_UserData.water ) {
			m_NeedWater.text = convertText( m_HybridData.costWater );
			return;
		}
		
		m_NeedWater.text = m_HybridData.costWater.ToString();
	}
	
	private void setNeedManureText( UserData i_UserData )
	{
		if( m_HybridData.costManure > i_UserData.manure ) {
			m_NeedManure.text = convertText( m_HybridData.costManure );
			return;
		}
		
		m_NeedManure.text = m_HybridData.costManure.ToString();
	}
}
