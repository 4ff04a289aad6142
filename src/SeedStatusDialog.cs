using UnityEngine;

/// <summary>
/// 成長中の畑の状態ダイアログ
/// Shows what grows on the tapped field and the time left until harvest; while Growth Powder is held,
/// offers it to end the growth at once.
/// </summary>
public class SeedStatusDialog : MonoBehaviour {

	private UILabel m_SeedName;
	private UILabel m_RemainingTime;
	private UIButton m_Close;
	private UIButton m_UseItem;

	// 成長促進アイテム
	private Item0100 m_Item;

	// 表示中の畑
	private BlockObject m_Block;

	void Awake()
	{
		m_SeedName = transform.Find("SeedName").GetComponent<UILabel>();
		m_RemainingTime = transform.Find("RemainingTime").GetComponent<UILabel>();
		m_Close = transform.Find("Close").GetComponent<UIButton>();

		EventDelegate.Set(m_Close.onClick, delegate
		{
			close();
			// The block tap stopped the house effect; closing starts it again as the other farm dialogs do.
			m_Block.m_MyScreen.houseEffect.playEffect();
			CommonSEPlayer.findComponent().playCancel();
		});

		m_Item = gameObject.AddComponent<Item0100>();
		m_UseItem = transform.Find("UseItem").GetComponent<UIButton>();
		EventDelegate.Set(m_UseItem.onClick, showUseItemConfirm);
	}

	/// <summary>
	/// 成長促進アイテムの使用確認
	/// </summary>
	private void showUseItemConfirm()
	{
		close();
		FarmConfirmDialog dialog = m_Block.m_MyScreen.farmConfirmDialog;
		dialog.ShowUseItemFullGrowthConfirm();
		EventDelegate.Set(dialog.buttonYes.onClick, delegate
		{
			dialog.HideDialog();
			m_Block.requestUseItem();
			m_Block.m_MyScreen.houseEffect.playEffect();
			CommonSEPlayer.findComponent().playYes();
		});
		EventDelegate.Set(dialog.buttonNo.onClick, delegate
		{
			dialog.HideDialog();
			m_Block.m_MyScreen.houseEffect.playEffect();
			CommonSEPlayer.findComponent().playCancel();
		});
	}

	/// <summary>
	/// 畑の状態を表示
	/// </summary>
	public void displayStatus(BlockObject i_Block)
	{
		m_Block = i_Block;
		m_SeedName.text = i_Block.seedStatus.param.seedName;
		updateRemainingTime();
		// 所持している時だけ使用ボタンを出す
		m_UseItem.gameObject.SetActive(m_Item.havingNum > 0);
		gameObject.SetActive(true);
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public void close()
	{
		gameObject.SetActive(false);
	}

	void Update()
	{
		if (m_Block == null)
		{
			return;
		}
		updateRemainingTime();
	}

	private void updateRemainingTime()
	{
		System.TimeSpan wait = m_Block.seedStatus.waitTimeSpan;
		if (wait.Ticks < 0)
		{
			wait = System.TimeSpan.Zero;
		}
		// Example: 1 hour 5 minutes 9 seconds left reads "01:05:09".
		m_RemainingTime.text = string.Format("{0:00}:{1:00}:{2:00}", (int)wait.TotalHours, wait.Minutes, wait.Seconds);
	}
}
