/*
 * Shows one card enlarged in a modal dialog. Awake finds the child objects, attaches the loader
 * and icon components, and wires two ways to close: the close button unloads the card image and
 * then hides the dialog, while tapping outside only hides it. Both play a cancel sound.
 * showLargeView fills in the card image, pose data and brand mark, then shows the dialog, and
 * initialize resets it to an unloaded image.
 */
using UnityEngine;

public class CharaLargeViewDialog : MonoBehaviour
{
	private CardImageLoader m_CharaCard;
	private CharaMaturityIconChanger m_CharaMaturityIcon;
	private UIButton m_CloseButton;
	private UILabel m_CardInfo;
	private OutOfAreaCollider m_OutOfAreaColl;
	private UIPanel m_Panel;
	private UISprite m_DialogBg;
	private CharaPoseViewerLoader m_CharaPoseViewerLoader;

	/// <summary>
	/// 起動時1回のみ呼び出されます
	/// </summary>
	private void Awake()
	{
		// 初期取得
		m_CharaCard = transform.FindChild("CharaCard").gameObject.AddComponent<CardImageLoader>();
		m_CharaMaturityIcon = transform.FindChild("CharaMaturityIcon").gameObject.AddComponent<CharaMaturityIconChanger>();
		m_CardInfo = transform.FindChild("CardInfo").GetComponent<UILabel>();
		m_Panel = GetComponent<UIPanel>();
		// 範囲外タップ可能領域
		var obj = transform.FindChild("UnselectableArea");
		m_OutOfAreaColl = obj.gameObject.AddComponent<OutOfAreaCollider>();
		// Tapping outside hides the dialog but keeps the card image loaded, unlike the close
		// button.
		m_OutOfAreaColl.onClick = () =>
		{
			close();
			CommonSEPlayer.findComponent().playCancel();
		};
		// モーダルダイアログの背景
		m_DialogBg = transform.FindChild("DialogBg").GetComponent<UISprite>();
		// DialogBg全体で当たり判定領域を取るようにする(タップされた瞬間に必ずBoxColliderがないと反応しない)
		var col = m_DialogBg.gameObject.AddComponent<BoxCollider>();
		// The collider is sized once here, and autoResizeBoxCollider keeps it matching the sprite
		// if its size changes later.
		col.size = m_DialogBg.localSize;
		m_DialogBg.autoResizeBoxCollider = true;
		m_CharaPoseViewerLoader = m_DialogBg.gameObject.AddComponent<CharaPoseViewerLoader>();
		// ダイアログを閉じる
		m_CloseButton = transform.FindChild("Close").GetComponent<UIButton>();
		EventDelegate.Set(m_CloseButton.onClick, () =>
		{
			closeLargeView();
			CommonSEPlayer.findComponent().playCancel();
		});
	}

	public void initialize()
	{
		m_CharaCard.loadCardImage(0); // 未ロード状態
		m_CharaMaturityIcon.changeMaturity(1);
		m_Panel.depth = 30;
		m_CardInfo.gameObject.SetActive(false);
	}

	// ダイアログ表示
	public void showLargeView(CardData i_CardData)
	{
		// The data is set before the object is activated, so the dialog opens with the new card
		// already requested.
		setData(i_CardData);
		open();
	}

	// ダイアログを閉じる
	public void closeLargeView()
	{
		// The image is unloaded before hiding so the close button frees the card image.
		m_CharaCard.unload(); // カードイメージ削除
		close();
	}

	// カード情報セット
	private void setData(CardData i_CardData)
	{
		var cardData = i_CardData;
		// カード
		m_CharaCard.loadCardImage(cardData.cardId);
		// カードに合わせて、pose情報を差し替える
		m_CharaPoseViewerLoader.setData(cardData.cardId);
		// ブランドIDに合わせて、マークの表示を差し替える
		m_CharaMaturityIcon.changeMaturity(cardData.param.brandId);
	}

	private void close()
	{
		base.gameObject.SetActive(false);
	}

	private void open()
	{
		base.gameObject.SetActive(true);
	}
}
