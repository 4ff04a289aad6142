/*
 * Holds one deck page: it attaches EditCardItem components to its member slots, keeps the DeckData
 * it shows, and refreshes slot icons from it. initialize must run first. setData then stores a
 * deck and copies each slot's CardData into the items, and loadIcon draws them and has
 * EditDeckLeaderChanger mark the leader.
 */
using UnityEngine;

public class EditDeckItem : MonoBehaviour {

	public SkillDetailWindow m_SkillDetailWindow;

	/// <summary>
	/// 各カードへの操作.
	/// </summary>
	public EditCardItem   [] m_EditCardArray;

	public EditDeckLeaderChanger m_LeaderChanger;

	DeckData m_DeckData;

	UISprite m_MemberSettingBg;
    int m_DeckId;

    public int deckId
    {
        get { return m_DeckId; }
    }

    public void initialize(int i_DeckId)
    {
		m_LeaderChanger	= GetComponent<EditDeckLeaderChanger>();

        m_DeckId = i_DeckId;

		m_EditCardArray = new EditCardItem[GlobalDefine.DECK_CARD_MAX];
		for( int i=0; i< m_EditCardArray.Length; i++ )
        {
			// Attaches an EditCardItem to the children MemberCharaItem01, MemberCharaItem02 and so
			// on, one per deck slot.
			m_EditCardArray[i] = (transform.FindChild("MemberCharaItem0"+(i+1).ToString())).gameObject.AddComponent<EditCardItem>();
			m_EditCardArray[i].initialize();
		}
		
		for( int i=0; i< m_EditCardArray.Length; i++ ) {
			// Renames the slots to "00", "01" and so on, so each name equals its slot index;
			// EditDeckLeaderChanger.leaderChange parses this name back into the leader index.
			m_EditCardArray[i].gameObject.name = (i).ToString("00");
		}
		
		m_MemberSettingBg = transform.FindChild("MemberSettingBgFrame").GetComponent<UISprite>();
		m_MemberSettingBg.gameObject.AddComponent<UIDragScrollView>();
		// The collider spans the screen width and twice the frame height, shifted 35 units down,
		// so drags on the background reach the UIDragScrollView.
		BoxCollider boxCol = m_MemberSettingBg.gameObject.AddComponent<BoxCollider>();
		boxCol.size = new Vector3(Screen.width, m_MemberSettingBg.height * 2);
		boxCol.center = new Vector3(0, -35, 0);
	}

    public void loadIcon()
    {
        for (int i = 0; i < m_EditCardArray.Length; i++)
        {
            // Emptiness comes from m_DeckData, so setData must have been called before this.
            if (m_DeckData.isNotSetCard(i))
            {
                m_EditCardArray[i].showEmpty();
            }
            else
            {
                m_EditCardArray[i].loadIcon();
            }
        }
        m_LeaderChanger.leaderSet();
    }

    public void setData( DeckData i_DeckData )
    {
		m_DeckData = i_DeckData;
        setCardData();
	}
    public void updateIcon()
    {
        for (int cardIndex = 0; cardIndex < m_EditCardArray.Length; cardIndex++)
        {
            // Every slot is refreshed, including empty ones, whose CardData is null.
            m_EditCardArray[cardIndex].m_CharaIcon.thumbObj.setup(m_EditCardArray[cardIndex].CardData);
        }
    }
    public void setCardData()
    {
        for (int i = 0; i < m_EditCardArray.Length; i++)
        {
            if (m_DeckData.isNotSetCard(i))
            {
                m_EditCardArray[i].CardData = null;
            }
            else
            {
                CardData cards = m_DeckData.getCardData(i);
                m_EditCardArray[i].CardData = cards;
            }
        }
    }

	// スキル詳細ウィンドウを出現
	public void showCardInfo( EditCardItem cardItem )
	{
		// The window is looked up on first use and cached afterwards.
		if( m_SkillDetailWindow == null ) {
			m_SkillDetailWindow = GameObject.Find("CharaEditDeckSD.psd/EditDeck").transform.Find("SkillDetailWindow").GetComponent<SkillDetailWindow> ();
		}
		
		m_SkillDetailWindow.setLabel(cardItem);
		m_SkillDetailWindow.showWindow();
	}
	
	public DeckData DeckData{
		get{	return m_DeckData;		}
		set{	m_DeckData = value;		}
	}

	public EditCardItem[] EditCardItem{
		get{	return m_EditCardArray;		}
		set{	m_EditCardArray = value;	}
	}
}
