using UnityEngine;

/// <summary>
/// Puts a card thumb (the CommonCharaThumbImage prefab) on this object and passes the show modes
/// and button events on to it. The thumb sits at "Thumb/CharaThumbImage" under this object, drawn
/// from the depth of this object's own sprite.
/// </summary>
public class ThumbImageLoader : MonoBehaviour
{
	private static readonly string THUMB_PREFAB = "CommonCharaThumbImageSD.psd";

	private CharaThumbImageObject m_ThumbObj;
	private UISprite m_Icon;

	/// <summary> Null until loadThumbImage has run. </summary>
	public CharaThumbImageObject thumbObj
	{
		get { return m_ThumbObj; }
	}

	/// <summary> The sprite on this object that marks the thumb's place and size. </summary>
	public UISprite icon
	{
		get { return m_Icon; }
	}

	/// <summary>
	/// Makes the thumb on the first call; later calls keep it. A copy of an object whose thumb was
	/// made (Instantiate) keeps the copied thumb.
	/// </summary>
	public void loadThumbImage()
	{
		if (m_ThumbObj != null)
		{
			return;
		}
		m_Icon = GetComponent<UISprite>();
		foreach (Transform child in transform)
		{
			if (child.name == "Thumb" && child.childCount > 0)
			{
				m_ThumbObj = child.GetChild(0).GetComponent<CharaThumbImageObject>();
				return;
			}
		}

		GameObject root = new GameObject("Thumb");
		// A dragged deck icon raises the whole thumb through this (EditIconSwipe).
		root.AddComponent<ThumbDepthController>();
		root.layer = gameObject.layer;
		root.transform.parent = transform;
		root.transform.localPosition = Vector3.zero;
		root.transform.localScale = Vector3.one;

		GameObject thumb = Instantiate(Resources.Load(THUMB_PREFAB)) as GameObject;
		thumb.name = "CharaThumbImage";
		thumb.SetActive(true);
		thumb.transform.parent = root.transform;
		thumb.transform.localPosition = Vector3.zero;
		thumb.transform.localScale = Vector3.one;
		m_ThumbObj = thumb.GetComponent<CharaThumbImageObject>();
		// The thumb's card button is its child "CharaThumb" and its empty-slot button "Empty", each a
		// button itself: the deck screens and the deck tutorial find them by those names.
		m_ThumbObj.iconButton.name = "CharaThumb";
		m_ThumbObj.iconButton.button.gameObject.SetActive(false);
		Destroy(m_ThumbObj.iconButton.button.gameObject);
		m_ThumbObj.iconButton.button = m_ThumbObj.iconButton.GetComponent<UIButton>();
		m_ThumbObj.emptyButton.name = "Empty";
		m_ThumbObj.emptyButton.button.gameObject.SetActive(false);
		Destroy(m_ThumbObj.emptyButton.button.gameObject);
		m_ThumbObj.emptyButton.button = m_ThumbObj.emptyButton.GetComponent<UIButton>();

		if (m_Icon != null)
		{
			m_ThumbObj.addThumbDepth(m_Icon.depth);
		}
	}

	/// <summary>
	/// Null card data only makes sure the thumb exists; the previous card stays set.
	/// </summary>
	public void loadThumbImage(CardData i_CardData)
	{
		loadThumbImage();
		if (i_CardData == null)
		{
			return;
		}
		m_ThumbObj.setup(i_CardData);
	}

	/// <summary>
	/// Releases the card image; loadThumbImage(CardData) loads it again.
	/// </summary>
	public void unload()
	{
		if (m_ThumbObj == null)
		{
			return;
		}
		m_ThumbObj.iconImage.unload();
	}

	/// <summary>
	/// Scales the thumb to the size of this object's sprite.
	/// </summary>
	public void fixResizeIcon()
	{
		m_ThumbObj.resizeThumb(m_Icon.width, m_Icon.height);
	}

	//========================================
	// 表示切り替え
	//----------------------------------------
	public void showCommonCharaThumb(bool isUsedButton)
	{
		m_ThumbObj.showCommonCharaThumb(isUsedButton);
	}

	public void showCommonCharaThumb(bool isUsedButton, bool isLeader)
	{
		m_ThumbObj.showCommonCharaThumb(isUsedButton);
		m_ThumbObj.isLeader = isLeader;
	}

	public void showDeckCharaThumb(bool isUsedButton, bool isLeader)
	{
		m_ThumbObj.showDeckCharaThumb(isUsedButton, isLeader);
	}

	public void showCommonCharaThumbForList(bool isUsedButton)
	{
		m_ThumbObj.showCommonCharaThumbForList(isUsedButton);
	}

	public void showDeckCharaThumbForList(bool isUsedButton)
	{
		m_ThumbObj.showDeckCharaThumbForList(isUsedButton);
	}

	public void showCollectionThumb()
	{
		m_ThumbObj.showCollectionThumb();
	}

	public void showUnknown()
	{
		m_ThumbObj.showUnknown();
	}

	public void hideThumb()
	{
		m_ThumbObj.hideThumb();
	}

	/// <summary>
	/// The card's icon alone, without status or button, for the card set up last.
	/// </summary>
	public void showCharaIcon()
	{
		m_ThumbObj.showCommonCharaThumb();
	}

	/// <summary>
	/// The icon of the given card alone, without status or button.
	/// </summary>
	public void showCharaIcon(int i_CardId)
	{
		loadThumbImage();
		m_ThumbObj.setup(i_CardId);
		m_ThumbObj.showCommonCharaThumb();
	}

	public void showEmptyIcon(bool isUsedButton)
	{
		m_ThumbObj.showEmpty(isUsedButton);
	}

	//========================================
	// アイコン
	//----------------------------------------
	public void activateLockIcon(bool flag)
	{
		m_ThumbObj.lockIcon.gameObject.SetActive(flag);
	}

	public void activateAlertIcon(bool flag)
	{
		m_ThumbObj.isAlert = flag;
	}

	public void activateMedalIcon(bool flag)
	{
		m_ThumbObj.medalIcon.gameObject.SetActive(flag);
	}

	public void activateSelectIcon(bool flag)
	{
		m_ThumbObj.showSelectIcon(flag);
	}

	public void activateButton(bool flag)
	{
		m_ThumbObj.setActivateButton(flag);
	}

	//========================================
	// ボタンイベント
	//----------------------------------------
	public void setIconButtonEvent(EventDelegate.Callback callback)
	{
		EventDelegate.Set(m_ThumbObj.iconButton.button.onClick, callback);
	}

	public void setEmptyButtonEvent(EventDelegate.Callback callback)
	{
		EventDelegate.Set(m_ThumbObj.emptyButton.button.onClick, callback);
	}

	/// <summary>
	/// Called repeatedly while the card icon is held down.
	/// </summary>
	public void setHoldButtonEvent(System.Action callback)
	{
		m_ThumbObj.holdButton.function = callback;
	}

	/// <summary>
	/// Lets a drag that starts on the thumb's buttons scroll the list behind them.
	/// </summary>
	public void setDragableButton()
	{
		addDragScrollView(m_ThumbObj.iconButton.button.gameObject);
		addDragScrollView(m_ThumbObj.emptyButton.button.gameObject);
	}

	private void addDragScrollView(GameObject i_Button)
	{
		if (i_Button.GetComponent<UIDragScrollView>() == null)
		{
			i_Button.AddComponent<UIDragScrollView>();
		}
	}
}
