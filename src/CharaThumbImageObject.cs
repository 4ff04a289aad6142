/*
 * Drives one character thumbnail. setup caches a card's id and its lock and party flags, and a
 * show method then picks which overlays and info widgets appear. Most show variants first set the
 * per-card badges, then call the private showCharaThumb, which loads the card image from the
 * cached id and switches each info widget on or off. The boolean properties read and write an
 * overlay sprite's active state directly, so reading one reports what is on screen. Call setup
 * before a show method, because showCharaThumb loads from the cached id and the list variants read
 * the cached flags.
 */
using UnityEngine;

public class CharaThumbImageObject : MonoBehaviour
{
	public CardImageLoader iconImage;

	public IconButton iconButton;

	public EmptyButton emptyButton;

	public HoldButton holdButton;

	public UISprite knockedOut;

	public CharaCommonHpAtInfo hpAtkInfo;

	public CharaLvInfo lvInfo;

	public CharaMovesInfo movesInfo;

	public CharaRarityInfo rarityInfo;

	public CharaTypeInfo typeInfo;

	public UISprite nowSelectedIcon;

	public UISprite lockIcon;

	public UISprite newIcon;

	public UISprite leaderMark;

	public UISprite joinPartyIcon;

	public UISprite unknownIcon;

	public UISprite alertIcon;

	public UISprite medalIcon;

	public UISprite movesIcon;

	public UISprite thumbSize;

	public ThumbDepthController depthController;

	/// <summary>
	/// Set only by the setup overloads, and only for a nonzero id. A show call before any setup
	/// loads the icon for the default 0.
	/// </summary>
	private int cardId;

	/// <summary>
	/// This field and the two below are cached by setup(CardData) and read only by the ForList show
	/// variants to toggle their badges.
	/// </summary>
	private bool isJoinParty;

	private bool isLocked;

	private bool isNew;

	/// <summary>
	/// There is no backing field: the value is the leader sprite's active state, and the properties
	/// below work the same way for their own sprites.
	/// </summary>
	public bool isLeader
	{
		get
		{
			return leaderMark.gameObject.activeSelf;
		}
		set
		{
			leaderMark.gameObject.SetActive(value);
		}
	}

	public bool isSelected
	{
		get
		{
			return nowSelectedIcon.gameObject.activeSelf;
		}
		set
		{
			nowSelectedIcon.gameObject.SetActive(value);
		}
	}

	public bool isKnockOut
	{
		get
		{
			return knockedOut.gameObject.activeSelf;
		}
		set
		{
			knockedOut.gameObject.SetActive(value);
		}
	}

	public bool isUnknown
	{
		get
		{
			return unknownIcon.gameObject.activeSelf;
		}
		set
		{
			unknownIcon.gameObject.SetActive(value);
		}
	}

	public bool isAlert
	{
		get
		{
			return alertIcon.gameObject.activeSelf;
		}
		set
		{
			alertIcon.gameObject.SetActive(value);
		}
	}

	/// <summary>
	/// Returns early on null or card id 0, which leaves the previous widget values and cached id
	/// untouched.
	/// </summary>
	public void setup(CardData i_CardData)
	{
		if (i_CardData == null)
		{
			return;
		}
		if (i_CardData.cardId == 0)
		{
			return;
		}
		// HP is passed as both current and maximum, so the thumbnail always shows a full bar.
		hpAtkInfo.setHpImage(i_CardData.hp, i_CardData.hp);
		hpAtkInfo.setAtkImage(i_CardData.attack);
		lvInfo.value = i_CardData.lv;
		lvInfo.changeColor(i_CardData.lv, i_CardData.maxLv);
		FixedCardData.Param param = i_CardData.param;
		// The move's master data feeds both the moves widget image and, below, the sprite name of
		// movesIcon.
		FixedMoveData.Param param2 = calvonor.SingletonMono<FixedData>.instance.moveData.findFromMoveId(param.moveId);
		movesInfo.setMovesImage(param2.value);
		rarityInfo.setRarityImage(param.rare);
		typeInfo.setTypeImage(param.type);
		isLocked = i_CardData.isLocked;
		isJoinParty = i_CardData.isUsed;
		// Every overlay is reset to off here, so a reused thumbnail never carries over selection,
		// knock-out or alert from an earlier card.
		isNew = false;
		isSelected = false;
		isKnockOut = false;
		isUnknown = false;
		isAlert = false;
		medalIcon.gameObject.SetActive(false);
		movesIcon.gameObject.SetActive(false);
		movesIcon.spriteName = param2.moveId.ToString();
		cardId = i_CardData.cardId;
		thumbSize.gameObject.SetActive(false);
	}

	/// <summary>
	/// Id-only path: it hides HP/attack and level plus the badges, but leaves the cached lock,
	/// party and new flags unchanged. An id of 0 is ignored.
	/// </summary>
	public void setup(int i_CardId)
	{
		if (i_CardId != 0)
		{
			hpAtkInfo.isUsed = false;
			lvInfo.isUsed = false;
			lockIcon.gameObject.SetActive(false);
			medalIcon.gameObject.SetActive(false);
			joinPartyIcon.gameObject.SetActive(false);
			newIcon.gameObject.SetActive(false);
			cardId = i_CardId;
		}
	}

	/// <summary>
	/// Shows the empty button in place of the card icon and turns off every info widget and badge.
	/// isUsedButton is written only when it differs, the same pattern showCharaThumb uses.
	/// </summary>
	public void showEmpty(bool isUsedButton)
	{
		emptyButton.isUsed = true;
		if (emptyButton.isUsedButton != isUsedButton)
		{
			emptyButton.isUsedButton = isUsedButton;
		}
		iconButton.isUsed = false;
		hpAtkInfo.isUsed = false;
		lvInfo.isUsed = false;
		movesInfo.isUsed = false;
		rarityInfo.isUsed = false;
		typeInfo.isUsed = false;
		isUnknown = false;
		isAlert = false;
		nowSelectedIcon.gameObject.SetActive(false);
		lockIcon.gameObject.SetActive(false);
		newIcon.gameObject.SetActive(false);
		knockedOut.gameObject.SetActive(false);
		leaderMark.gameObject.SetActive(false);
		movesIcon.gameObject.SetActive(false);
		joinPartyIcon.gameObject.SetActive(false);
		medalIcon.gameObject.SetActive(false);
	}

	public void showCollectionThumb()
	{
		isKnockOut = false;
		isAlert = false;
		movesIcon.gameObject.SetActive(false);
		lockIcon.gameObject.SetActive(false);
		newIcon.gameObject.SetActive(false);
		joinPartyIcon.gameObject.SetActive(false);
		medalIcon.gameObject.SetActive(false);
		// Only the button, type and rarity widgets end up on. HP/attack, level and moves are
		// switched off.
		showCharaThumb(true, false, false, false, false, true, true, false, false, false);
	}

	public void showUnknown()
	{
		emptyButton.isUsed = true;
		emptyButton.isUsedButton = false;
		isKnockOut = false;
		iconButton.isUsed = false;
		hpAtkInfo.isUsed = false;
		lvInfo.isUsed = false;
		movesInfo.isUsed = false;
		rarityInfo.isUsed = false;
		typeInfo.isUsed = false;
		isAlert = false;
		nowSelectedIcon.gameObject.SetActive(false);
		lockIcon.gameObject.SetActive(false);
		newIcon.gameObject.SetActive(false);
		knockedOut.gameObject.SetActive(false);
		leaderMark.gameObject.SetActive(false);
		movesIcon.gameObject.SetActive(false);
		joinPartyIcon.gameObject.SetActive(false);
		medalIcon.gameObject.SetActive(false);
		// Draws the unknown icon one depth above the empty icon so it renders on top of it.
		unknownIcon.depth = emptyButton.emptyIcon.depth + 1;
		isUnknown = true;
	}

	public void showCommonCharaThumb()
	{
		isKnockOut = false;
		movesIcon.gameObject.SetActive(false);
		lockIcon.gameObject.SetActive(false);
		newIcon.gameObject.SetActive(false);
		joinPartyIcon.gameObject.SetActive(false);
		medalIcon.gameObject.SetActive(false);
		// Shows the card image only: the button is inactive and every info widget is off.
		showCharaThumb(false, false, false, false, false, false, false, false, false, false);
	}

	public void showCommonCharaThumb(bool isUsedButton)
	{
		movesIcon.gameObject.SetActive(false);
		lockIcon.gameObject.SetActive(false);
		newIcon.gameObject.SetActive(false);
		joinPartyIcon.gameObject.SetActive(false);
		medalIcon.gameObject.SetActive(false);
		// Shows the button as requested, with level, type and rarity. HP/attack and moves are off.
		showCharaThumb(isUsedButton, false, true, true, false, true, true, true, false, true);
	}

	public void showDeckCharaThumb(bool isUsedButton, bool isLeader)
	{
		leaderMark.gameObject.SetActive(isLeader);
		if (isLeader)
		{
			// A leader gets a different moves image, which keeps the moves widget in step with the
			// leader mark set above.
			movesInfo.changeMovesImageForLeader();
		}
		else
		{
			movesInfo.setMovesImage();
		}
		movesIcon.gameObject.SetActive(false);
		lockIcon.gameObject.SetActive(false);
		newIcon.gameObject.SetActive(false);
		joinPartyIcon.gameObject.SetActive(false);
		medalIcon.gameObject.SetActive(false);
		// Shows HP/attack, level and moves. Type and rarity are off.
		showCharaThumb(isUsedButton, true, true, true, true, false, false, false, true, false);
	}

	/// <summary>
	/// Same widget set as showCommonCharaThumb(bool), but the lock, new and party badges follow the
	/// flags cached by setup(CardData).
	/// </summary>
	public void showCommonCharaThumbForList(bool isUsedButton)
	{
		movesIcon.gameObject.SetActive(false);
		lockIcon.gameObject.SetActive(isLocked);
		newIcon.gameObject.SetActive(isNew);
		joinPartyIcon.gameObject.SetActive(isJoinParty);
		medalIcon.gameObject.SetActive(false);
		showCharaThumb(isUsedButton, false, true, true, false, true, true, true, false, true);
	}

	public void showDeckCharaThumbForList(bool isUsedButton)
	{
		// movesIcon is the only badge forced on here. Its sprite name was set from the move id in
		// setup(CardData).
		movesIcon.gameObject.SetActive(true);
		lockIcon.gameObject.SetActive(isLocked);
		newIcon.gameObject.SetActive(isNew);
		joinPartyIcon.gameObject.SetActive(isJoinParty);
		medalIcon.gameObject.SetActive(false);
		showCharaThumb(isUsedButton, true, true, true, false, false, false, true, false, true);
	}

	/// <summary>
	/// Of the parameters, only the button, HP/attack, level, moves, type and rarity flags are read.
	/// Each widget's used flag is written only when it differs, so each setter runs only on a real
	/// change.
	/// </summary>
	private void showCharaThumb(bool isUsedButton, bool isUsedHpAtInfo, bool isUsedLvInfo, bool isUsedFreshessInfo, bool isUsedMovesInfo, bool isUsedTypeInfo, bool isUsedRarityInfo, bool isUsedLockIcon, bool isUsedLeaderIcon, bool isUsedNewIcon)
	{
		loadIcon(cardId);
		iconButton.isUsed = true;
		if (iconButton.isUsedButton != isUsedButton)
		{
			iconButton.isUsedButton = isUsedButton;
		}
		if (hpAtkInfo.isUsed != isUsedHpAtInfo)
		{
			hpAtkInfo.isUsed = isUsedHpAtInfo;
		}
		if (lvInfo.isUsed != isUsedLvInfo)
		{
			lvInfo.isUsed = isUsedLvInfo;
		}
		if (movesInfo.isUsed != isUsedMovesInfo)
		{
			movesInfo.isUsed = isUsedMovesInfo;
		}
		if (rarityInfo.isUsed != isUsedRarityInfo)
		{
			rarityInfo.isUsed = isUsedRarityInfo;
		}
		if (typeInfo.isUsed != isUsedTypeInfo)
		{
			typeInfo.isUsed = isUsedTypeInfo;
		}
		// Hiding the empty button last makes the card icon and the empty placeholder mutually
		// exclusive.
		emptyButton.isUsed = false;
	}

	/// <summary>
	/// Turns off every widget and overlay but keeps the GameObject active, unlike hide.
	/// </summary>
	public void hideThumb()
	{
		iconButton.isUsed = false;
		hpAtkInfo.isUsed = false;
		lvInfo.isUsed = false;
		movesInfo.isUsed = false;
		rarityInfo.isUsed = false;
		typeInfo.isUsed = false;
		lockIcon.gameObject.SetActive(false);
		newIcon.gameObject.SetActive(false);
		leaderMark.gameObject.SetActive(false);
		knockedOut.gameObject.SetActive(false);
		unknownIcon.gameObject.SetActive(false);
		alertIcon.gameObject.SetActive(false);
		emptyButton.isUsed = false;
		movesIcon.gameObject.SetActive(false);
		joinPartyIcon.gameObject.SetActive(false);
		medalIcon.gameObject.SetActive(false);
	}

	public void loadIcon(int i_CardId)
	{
		iconImage.loadIconImage(i_CardId);
	}

	public void resizeThumb(int i_Width, int i_Height)
	{
		// Scale is the target size divided by the reference sprite's size. For example, a 100x100
		// sprite with target 80x120 gives a scale of (0.8, 1.2, 1).
		base.transform.localScale = new Vector3((float)i_Width / (float)thumbSize.width, (float)i_Height / (float)thumbSize.height, 1f);
	}

	public void addThumbDepth(int i_Depth)
	{
		// Unity's overloaded == also treats a destroyed controller as null, so the call is skipped
		// in that case.
		if (!(depthController == null))
		{
			depthController.addDepth(i_Depth);
		}
	}

	public void show()
	{
		base.gameObject.SetActive(true);
	}

	public void hide()
	{
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Acts only when the button state actually changes. A disabled or selected thumbnail shows the
	/// knocked-out overlay, which serves as a dim layer.
	/// </summary>
	public void setActivateButton(bool flag)
	{
		if (iconButton.isUsedButton != flag)
		{
			iconButton.isUsedButton = flag;
			if (flag && !isSelected)
			{
				isKnockOut = false;
			}
			else
			{
				isKnockOut = true;
			}
			// A zero duration makes the colour switch to Normal or Disabled take effect at once
			// instead of tweening.
			iconButton.button.duration = 0f;
			if (flag)
			{
				iconButton.button.state = UIButtonColor.State.Normal;
			}
			else
			{
				iconButton.button.state = UIButtonColor.State.Disabled;
			}
		}
	}

	public void showSelectIcon(bool flag)
	{
		nowSelectedIcon.gameObject.SetActive(flag);
		isSelected = flag;
		// Uses the same dimming rule as setActivateButton: dim when selected or when the button is
		// inactive.
		if (flag || !iconButton.isUsedButton)
		{
			isKnockOut = true;
		}
		else
		{
			isKnockOut = false;
		}
	}
}
