using UnityEngine;

/// <summary>
/// 畑の成長段階の画像切り替え
/// Lives on a copy of the "Growth" template: children FramGrowthLv1 to FramGrowthLv4 are the
/// growing plant, FramGrowthLv5 holds one crop sprite per card type.
/// </summary>
public class GrowthLvImageController : MonoBehaviour {

	private readonly int GROWTH_LV_MAX = 5;

	private GameObject[] m_GrowthImage;
	private CropImageController m_Lv5Vege;
	private GameObject m_Current;

	/// <summary>
	/// 収穫できる野菜の画像
	/// </summary>
	public CropImageController lv5vege
	{
		get
		{
			return m_Lv5Vege;
		}
	}

	/// <summary>
	/// 表示中の画像、何も植えられていなければnull
	/// </summary>
	public GameObject current
	{
		get
		{
			return m_Current;
		}
	}

	public void initialize()
	{
		// Index 0 stays empty: growth level 0 shows no plant.
		m_GrowthImage = new GameObject[GROWTH_LV_MAX];
		for (int lv = 1; lv < GROWTH_LV_MAX; lv++)
		{
			m_GrowthImage[lv] = transform.FindChild("FramGrowthLv" + lv).gameObject;
		}
		m_Lv5Vege = transform.FindChild("FramGrowthLv" + GROWTH_LV_MAX).gameObject.AddComponent<CropImageController>();
		m_Lv5Vege.init();

		deactiveAll();
		m_Current = null;
	}

	public void fitDepth(int i_Depth)
	{
		for (int lv = 1; lv < GROWTH_LV_MAX; lv++)
		{
			foreach (UISprite sprite in m_GrowthImage[lv].GetComponentsInChildren<UISprite>(true))
			{
				sprite.gameObject.AddComponent<DepthController>().fitDepth(i_Depth);
			}
		}
		m_Lv5Vege.fitDepth(i_Depth);
	}

	/// <summary>
	/// 成長段階の画像に切り替える。0は何も表示しない。
	/// </summary>
	public void changeImage(int i_GrowthLv)
	{
		deactiveAll();

		if (i_GrowthLv <= 0)
		{
			m_Current = null;
			return;
		}

		if (i_GrowthLv >= GROWTH_LV_MAX)
		{
			// The crop sprite itself is chosen by the block with changeCropImagebyId.
			m_Current = m_Lv5Vege.gameObject;
		}
		else
		{
			m_Current = m_GrowthImage[i_GrowthLv];
		}
		m_Current.SetActive(true);
	}

	/// <summary>
	/// 引っ張った野菜を元の位置に戻す
	/// </summary>
	public void resetPositionLv5()
	{
		// DragCropObject puts the crop back and lets it be pulled again when it is disabled.
		if (m_Lv5Vege.current == null)
		{
			return;
		}
		m_Lv5Vege.current.gameObject.SetActive(false);
		m_Lv5Vege.current.gameObject.SetActive(true);
	}

	private void deactiveAll()
	{
		for (int lv = 1; lv < GROWTH_LV_MAX; lv++)
		{
			m_GrowthImage[lv].SetActive(false);
		}
		m_Lv5Vege.gameObject.SetActive(false);
	}
}
