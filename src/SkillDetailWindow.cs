/*
 * Popup showing one card's stats, skill and lock state. Awake wires child labels and buttons by
 * name and leaves the popup hidden. setLabel fills it from a card item and rebinds the change and
 * leader buttons to that item. showWindow and hideWindow swap collider activity so only the popup
 * takes touches while it is open, and WindowLockIcon reads cardData back to sync and send lock
 * changes.
 */
using UnityEngine;

public class SkillDetailWindow : MonoBehaviour
{
    public UILabel m_CharaATNum;
    public UILabel m_CharaCostNum;
    public UILabel m_CharaHPNum;
    public UILabel m_CharaLvNum;
    public UILabel m_CharaName;
    public UILabel m_CharaRarity;
    public UILabel m_CharaSkillName;
    public UILabel m_CharaSkillExplain;
    public UILabel m_CharaSkillManaCostNum;
    public UIButton m_ChangeCharaButton;
    public UIButton m_ChangeLeaderButton;
    public WindowLockIcon m_LockIcon;
    private CardData m_CardData;

    public CardData cardData { get { return m_CardData; } }

    private CommonSEPlayer m_SEPlayer;            // SEプレイヤー.
    private UISprite m_DialogBg;
    private OutOfAreaCollider m_OutOfAreaColl;
    public ThumbImageLoader m_Thumb;

    /// <summary>
    /// 起動.
    /// </summary>
    void Awake()
    {
        // Children are found by exact name; a renamed child makes this throw.
        m_CharaATNum = transform.FindChild("CharaAttackNum").GetComponent<UILabel>();
        m_CharaCostNum = transform.FindChild("CharaCardCostNum").GetComponent<UILabel>();
        m_CharaHPNum = transform.FindChild("CharaHpNum").GetComponent<UILabel>();
        m_CharaLvNum = transform.FindChild("CharaLvNum").GetComponent<UILabel>();
        m_CharaName = transform.FindChild("CharaName").GetComponent<UILabel>();
        m_CharaRarity = transform.FindChild("CharaRarity").GetComponent<UILabel>();
        m_CharaSkillExplain = transform.FindChild("CharaSkillExplain").GetComponent<UILabel>();
        m_CharaSkillName = transform.FindChild("CharaSkillName").GetComponent<UILabel>();
        m_CharaSkillManaCostNum = transform.FindChild("CharaSkillManaCostNum").GetComponent<UILabel>();
        // ThumbImageLoader is added at runtime rather than read.
        m_Thumb = transform.FindChild("CharaIcon").gameObject.AddComponent<ThumbImageLoader>();
        m_ChangeCharaButton = transform.FindChild("CharaChange").GetComponent<UIButton>();
        m_ChangeLeaderButton = transform.FindChild("SelectLeader").GetComponent<UIButton>();
        m_DialogBg = transform.FindChild("DialogBg").GetComponent<UISprite>();
        // Collider sized to the background sprite, with autoResizeBoxCollider keeping it matched
        // to the sprite's size.
        BoxCollider col =  m_DialogBg.gameObject.AddComponent<BoxCollider>();
        col.size = m_DialogBg.localSize;
        m_DialogBg.autoResizeBoxCollider = true;
        Transform unselectableArea = transform.FindChild("UnselectableArea");
        m_OutOfAreaColl = unselectableArea.gameObject.AddComponent<OutOfAreaCollider>();
        // m_SEPlayer is set further down, but the delegate reads the field only at click time, so
        // it is filled by then.
        m_OutOfAreaColl.onClick = delegate()
        {
            hideWindow();
            m_SEPlayer.playCancel();
        };
        // Adding the component runs its Awake right away, while this window is still active, and
        // it finds this window through its parent.
        m_LockIcon = transform.FindChild("LockIcon").gameObject.AddComponent<WindowLockIcon>();
        m_SEPlayer = CommonSEPlayer.findComponent();
        UIButton button_close = transform.FindChild("Close").GetComponent<UIButton>();
        EventDelegate.Set(button_close.onClick, delegate()
        {
            this.hideWindow();
            this.m_SEPlayer.playCancel();
        });

        // Starts hidden; showWindow activates it.
        gameObject.SetActive(false);
    }

    public void setLabel(EditCardItem i_CardItem)
    {
        m_CardData = i_CardItem.CardData;
        m_CharaATNum.text = m_CardData.attack.ToString();
        m_CharaCostNum.text = m_CardData.param.cost.ToString();
        m_CharaHPNum.text = m_CardData.hp.ToString();
        m_CharaLvNum.text = m_CardData.lv.ToString();
        // Level reads as lv/maxLv, e.g. 12/50.
        m_CharaLvNum.text += "/" + m_CardData.maxLv.ToString();
        m_CharaName.text = m_CardData.param.cardName;

        // The rarity name comes from fixed data by the card's rare id.
        string rarity = calvonor.SingletonMono<FixedData>.instance.rareData.findFromRareId(m_CardData.param.rare).rareName;
        var skill = m_CardData.param.skillEntity;
        m_CharaRarity.text = rarity;
        m_CharaSkillName.text = skill.skillName;
        m_CharaSkillExplain.text = skill.description;
        m_CharaSkillManaCostNum.text = skill.cost.ToString();

        m_Thumb.loadThumbImage(m_CardData);
        m_Thumb.showDeckCharaThumb(false, i_CardItem.isLeader);

        // Rebinds on every call, so the buttons act on the item shown now.
        registButtonEvent(i_CardItem);

        // Reads the new m_CardData through cardData, so the lock state matches this card.
        m_LockIcon.changeLockIcon(cardData.isLocked);
    }

    private void registButtonEvent(EditCardItem i_CardItem)
    {
        // Set replaces the previous handlers, so earlier items no longer react.
        EventDelegate.Set(m_ChangeCharaButton.onClick, delegate()
        {
            this.hideWindow();
            i_CardItem.cardChange();
            this.m_SEPlayer.playTap();
        });

        EventDelegate.Set(m_ChangeLeaderButton.onClick, delegate()
        {
            i_CardItem.setLeader();
            this.m_SEPlayer.playTap();
        });
    }

    //ウインドウを表示する
    public void showWindow()
    {
        //周囲のコライダー処理無効化
        foreach (BoxCollider col in transform.parent.GetComponentsInChildren<BoxCollider>())
        {
            col.enabled = false;
        }
        //自分(ウインドウ)のコライダー処理有効化
        foreach (BoxCollider col in transform.GetComponentsInChildren<BoxCollider>())
        {
            // The parent loop also disabled this window's own colliders, so this loop must run
            // after it to turn them back on.
            col.enabled = true;
        }

        gameObject.SetActive(true);
    }

    //ウインドウを隠す
    public void hideWindow()
    {
        // Already hidden: nothing to undo.
        if (!gameObject.activeSelf)
        {
            return;
        }
        gameObject.SetActive(false);

        //周囲のコライダー処理再度有効化
        colliderAllActive();
    }

    public void colliderAllActive()
    {
        // Enables every BoxCollider under the parent, including ones that were off before
        // showWindow.
        foreach (BoxCollider col in transform.parent.GetComponentsInChildren<BoxCollider>())
        {
            col.enabled = true;
        }
    }
}
