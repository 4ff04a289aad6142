using UnityEngine;

/// <summary>
/// 畑の成長ゲージ
/// Lives on a copy of the "GrowthGauge" template; the gauge shows only while a plant grows
/// (levels 1 to 4).
/// </summary>
public class GrowthGaugeController : MonoBehaviour {

	private readonly int GROWTH_LV_MAX = 5;

	private UISprite[] m_GaugeImage;
	private UISlider m_Gauge;

	void Awake()
	{
		m_GaugeImage = GetComponentsInChildren<UISprite>();

		m_Gauge = gameObject.AddComponent<UISlider>();
		m_Gauge.foregroundWidget = transform.Find("GrowthGaugeScale").GetComponent<UISprite>();
		m_Gauge.backgroundWidget = transform.Find("GrowthGaugeBase").GetComponent<UISprite>();
	}

	public void fitDepth(int i_Depth)
	{
		foreach (UISprite sprite in m_GaugeImage)
		{
			sprite.gameObject.AddComponent<DepthController>().fitDepth(i_Depth);
		}
	}

	/// <summary>
	/// ゲージを更新する。i_Rateは成長の進み具合(0～1)。
	/// </summary>
	public void changeImage(int i_GrowthLv, double i_Rate)
	{
		bool isGrowing = (0 < i_GrowthLv && i_GrowthLv < GROWTH_LV_MAX);
		foreach (UISprite sprite in m_GaugeImage)
		{
			sprite.enabled = isGrowing;
		}
		m_Gauge.value = (float)i_Rate;
	}
}
