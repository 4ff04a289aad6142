/*
 * Adds an NGUI UISlider on wake, with the gauge's scale and background child sprites as foreground
 * and background. setValue passes through the fill fraction, 0 to 1.
 */
using UnityEngine;

public class HybridExpGauge : MonoBehaviour 
{
	private UISlider	m_Slider;
	
	private UISprite	m_Bg;
	private UISprite	m_Scale;
	
	void Awake ()
	{
		m_Slider = gameObject.AddComponent<UISlider>();
		
		var bg = transform.FindChild("LevelUpGaugeBg").GetComponent<UISprite>();
		var scale = transform.FindChild("LevelUpGaugeScale").GetComponent<UISprite>();
		
		m_Slider.foregroundWidget = scale;
		m_Slider.backgroundWidget = bg;
	}
	
	public void setValue( float i_Value )
	{
		m_Slider.value = i_Value;
	}
}
