using UnityEngine;

// 収穫・ガチャで手に入れたカードのフッター
public class HarvestFooter : MonoBehaviour
{
	private CardImageLoader m_CharaIcon;
	private UILabel m_Attack;
	private UILabel m_Hp;
	private UILabel m_Lv;
	private UILabel m_CharaName;

	private void Awake()
	{
		// Children are found by name, as in the battle footer.
		m_CharaIcon = transform.FindChild("CharaIconSmall").gameObject.AddComponent<CardImageLoader>();
		m_Attack = transform.FindChild("CharaAttackNum").GetComponent<UILabel>();
		m_Hp = transform.FindChild("CharaHpNum").GetComponent<UILabel>();
		m_Lv = transform.FindChild("CharaLvNum").GetComponent<UILabel>();
		m_CharaName = transform.FindChild("CharaName").GetComponent<UILabel>();
	}

	// カード情報表示
	public void show(CardData i_CardData)
	{
		m_CharaIcon.gameObject.SetActive(true);
		m_CharaIcon.loadIconImage(i_CardData.cardId);
		m_Attack.text = i_CardData.attack.ToString();
		m_Hp.text = i_CardData.hp.ToString();
		// "current/max", e.g. "1/50".
		m_Lv.text = i_CardData.lv.ToString() + "/" + i_CardData.maxLv.ToString();
		m_CharaName.text = i_CardData.param.cardName;
		this.gameObject.SetActive(true);
	}

	public void hide()
	{
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Also releases the card icon, so the next show loads it again.
	/// </summary>
	public void hideAndUnload()
	{
		hide();
		m_CharaIcon.unload();
	}

	/// <summary>
	/// Clears the card information for a screen that shows several cards at once; stays hidden
	/// until showEmpty.
	/// </summary>
	public void setupEmpty()
	{
		m_CharaIcon.gameObject.SetActive(false);
		m_Attack.text = "---";
		m_Hp.text = "---";
		m_Lv.text = "--";
		m_CharaName.text = string.Empty;
	}

	// 空で表示
	public void showEmpty()
	{
		this.gameObject.SetActive(true);
	}

	/// <summary>
	/// Gives the card icon back for a later show.
	/// </summary>
	public void endEmpty()
	{
		m_CharaIcon.gameObject.SetActive(true);
	}
}
