/*
 * Handles one card slot of an edit deck. initialize adds a thumbnail loader and swipe components
 * to the icon objects, wires taps on the empty icon to card selection, and wires taps on the
 * character icon to card info on the parent EditDeckItem. CardData decides whether the slot shows
 * an empty frame or a thumbnail, with or without the leader mark. setLeader refuses to move the
 * leader while the deck's total cost is above the user's cap, and startTutorial switches the
 * slot's inputs off.
 */
using UnityEngine;

/// <summary>
/// デッキで編集する枠についている列挙アイテムのスクリプト
/// デッキを開いた時に初期化が走ります
/// </summary>
public class EditCardItem : MonoBehaviour {
    public ThumbImageLoader m_CharaIcon;
    public CharaEditDeckScreen m_CharaEditDeckScreen;
    private EditDeckItem m_MyDeckItem;
    private CardData m_CardData;

    public bool isLeader{
        // Reads leader state from whether the leader mark is active, so it holds only after
        // initialize and a thumbnail load.
        get{return m_CharaIcon.thumbObj.leaderMark.gameObject.activeSelf;}
    }

    public CardData CardData{
        get{return m_CardData;}
        set{m_CardData = value;}
    }

	public void initialize () {
        // Run this once per slot: each call adds new components rather than reusing existing ones.
        m_CharaIcon = transform.FindChild("CharaIcon").gameObject.AddComponent<ThumbImageLoader>();
        m_CharaEditDeckScreen = GameObject.Find("CharaEditDeckSD.psd").GetComponent<CharaEditDeckScreen>();
        m_MyDeckItem = transform.parent.GetComponent<EditDeckItem>();
        m_CharaIcon.loadThumbImage();
        m_CharaIcon.setEmptyButtonEvent(cardChange);
        // The lambda captures this slot, so the parent shows info for the card that was tapped.
        m_CharaIcon.setIconButtonEvent(() => m_MyDeckItem.showCardInfo(this));

        GameObject CharIcon = transform.Find("CharaIcon/Thumb/CharaThumbImage/CharaThumb").gameObject;
        // CharaController's tutorial fetches this EditIconSwipe from the follower slot, so it must
        // be added before that lookup.
        CharIcon.AddComponent<EditIconSwipe>();

        //空アイコンにスワイプ用のスクリプトを設定
        GameObject EmptyIcon = transform.Find("CharaIcon/Thumb/CharaThumbImage/Empty").gameObject;
        EmptyIcon.AddComponent<EditIconSwipe>();
        EmptyIcon.AddComponent<UIDragScrollView>();
    }

    //チュートリアル用関数
    public void startTutorial() {
        // Expects initialize to have added EditIconSwipe and UIDragScrollView, and a HoldButton to
        // already sit on CharaThumb.
        GameObject CharIcon = transform.Find("CharaIcon/Thumb/CharaThumbImage/CharaThumb").gameObject;
        GameObject EmptyIcon = transform.Find("CharaIcon/Thumb/CharaThumbImage/Empty").gameObject;
        CharIcon.GetComponent<UIButton>().setColliderEnaibled(false);
        CharIcon.GetComponent<EditIconSwipe>().enabled = false;
        CharIcon.GetComponent<HoldButton>().enabled = false;
        EmptyIcon.GetComponent<UIButton>().setColliderEnaibled(false);
        EmptyIcon.GetComponent<UIDragScrollView>().enabled = false;
    }

    public void loadIcon() {
        m_CharaIcon.loadThumbImage(CardData);
        showCharaIcon();
    }

    public void setData() {
        // All children are activated first, so a slot hidden earlier becomes visible again; only
        // an empty slot is changed further here.
        childActive(true);

        if (m_CardData == null) {
            showEmpty();
            return;
        }
    }

    /// <summary>
    /// 空白枠アイコンを表示します
    /// </summary>
    public void showEmpty() {
        invisibleEmpty();
        m_CharaIcon.showEmptyIcon(true);
    }

    /// <summary>
    /// キャラアイコンを表示します
    /// </summary>
    public void showCharaIcon() {
        // The second argument is the leader mark flag: false here and in deactiveLeader, true in
        // activeLeader.
        m_CharaIcon.showDeckCharaThumb(true, false);
    }

    /// <summary>
    /// リーダーマークをつけます。
    /// 編集関係でも使います
    /// </summary>
    public void activeLeader() {
        m_CharaIcon.showDeckCharaThumb(true, true);
    }

    /// <summary>
    /// リーダーマークをけします。
    /// 編集関係でも使います
    /// </summary>
    public void deactiveLeader() {
        m_CharaIcon.showDeckCharaThumb(true, false);
    }

    private void childActive(bool flag) {
        foreach (Transform child in transform) {
            child.gameObject.SetActive(flag);
        }
    }

    /// <summary>
    /// 空白用アイコンに変更になったときの処理
    /// 空白写真を透明にし、レアリティとクラスのアイコンを非表示にします
    /// </summary>
    private void invisibleEmpty() {
        Transform trans = transform.Find("CharaIcon/Thumb/CharaThumbImage");
        UIButton button = trans.FindChild("Empty").GetComponent<UIButton>();
        // Every button state colour gets alpha 0 and the tween duration is 0, so the empty button
        // stays transparent in every state with no colour fade.
        Color visibleColor = new Color(255, 255, 255, 0);
        button.defaultColor = visibleColor;
        button.pressed = visibleColor;
        button.hover = visibleColor;
        button.disabledColor = visibleColor;
        button.duration = 0;

        trans.FindChild("Empty/Background").GetComponent<UISprite>().alpha = 0;
        trans.FindChild("CharaRarity").gameObject.SetActive(false);
        trans.FindChild("CharaClassIcon").gameObject.SetActive(false);
    }

    public void showCardInfo() {
        m_MyDeckItem.showCardInfo(this);
    }

    public void cardChange() {
        m_CharaEditDeckScreen.showCardList(this.gameObject);
    }

    public void setLeader() {
        // While the deck is over its cap the dialog is shown and the leader, labels and skill
        // window are left unchanged.
        if (checkCapOver()) {
            m_CharaEditDeckScreen.showCapOverDialog();
        } else {
            m_MyDeckItem.m_LeaderChanger.leaderChange(this.gameObject);
            m_CharaEditDeckScreen.m_EditDeckStatus.setLabel();
            m_CharaEditDeckScreen.m_SkillDetailWindow.hideWindow();
        }
    }

    private bool checkCapOver()
    {

        int totalCost = m_MyDeckItem.DeckData.totalCost;
        int deckCap = calvonor.SingletonMono<ServerData>.instance.userData.deckCostCap;

        // Strictly greater, so a total cost equal to the cap is allowed, the same threshold the
        // status marker uses.
        if (totalCost > deckCap)
        {
            return true;
        }

        return false;
    }
}
