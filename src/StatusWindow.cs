using UnityEngine;

/// <summary>
/// 農場トップのステータスウィンドウ
/// Shows the water and manure held and the cards held against the card cap.
/// </summary>
public class StatusWindow : MonoBehaviour {

	private UILabel m_WaterNum;
	private UILabel m_ManureNum;
	private UILabel m_CardNum;

	void Awake()
	{
		m_WaterNum = transform.Find("WaterNum").GetComponent<UILabel>();
		m_ManureNum = transform.Find("ManureNum").GetComponent<UILabel>();
		m_CardNum = transform.Find("CardNum").GetComponent<UILabel>();
	}

	/// <summary>
	/// 表示
	/// </summary>
	public void show()
	{
		updateUserData();
		updateUserCardData();
		gameObject.SetActive(true);
	}

	/// <summary>
	/// 非表示
	/// </summary>
	public void hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// 水と肥料の表示を更新
	/// </summary>
	public void updateUserData()
	{
		UserData userData = ServerData.instance.userData;
		m_WaterNum.text = userData.water.ToString();
		m_ManureNum.text = userData.manure.ToString();
	}

	/// <summary>
	/// 所持カード数の表示を更新
	/// </summary>
	public void updateUserCardData()
	{
		// Example: 12 cards with a cap of 50 reads "12/50".
		m_CardNum.text = ServerData.instance.userCardData.cardNum + "/" + ServerData.instance.userData.cardCap;
	}
}
