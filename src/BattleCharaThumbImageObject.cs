/*
 * Sets up one character thumbnail in battle from card data and controls how it looks afterwards.
 * setup picks the player or enemy status panel and hides the other one. It also colours the moves
 * info and writes level, HP and attack into the chosen panel, then loads the icon for the card.
 * For enemies it also turns off dragging and overwrites the rotation root. The other methods
 * change scale, drawing depth, the input collider, the leader mark and whether the thumbnail is
 * shown.
 */
using UnityEngine;

public class BattleCharaThumbImageObject : MonoBehaviour
{
    public GameObject rotObjRoot;
    public UIButton button;
    public BattleIconDrag dragDrop;
    public CardImageLoader iconImage;
    public BattleCharaStatusInfo playerStatusInfo = null;
    public BattleCharaStatusInfo enemyStatusInfo = null;
    /// <summary>
    /// Holds whichever of playerStatusInfo or enemyStatusInfo setup chose; it stays null until
    /// setup runs with a non-null card whose id is not 0.
    /// </summary>
    private BattleCharaStatusInfo selectStatusInfo;
    public CharaMovesInfo movesInfo = null;
    public UISprite leaderMark = null;
    public UISprite thumbSize = null;

    //デプスコントローラー
    public ThumbDepthController depthController = null;
    
    private int cardId;
    
    /// <summary>
    /// ステータス情報.
    /// </summary>
    public BattleCharaStatusInfo statusInfo
    {
        get
        {
            return selectStatusInfo;
        }
    }
    
    /// <summary>
    /// リーダーマーク.
    /// </summary>
    public bool isLeader
    {
        get
        {
            // Reads and writes the sprite's enabled flag. This is a separate switch from the
            // GameObject active state that setup and showLeaderMark change.
            return leaderMark.enabled;
        }
        set
        {
            leaderMark.enabled = value;
        }
    }

    /// <summary>
    /// カードデータのセット.
    /// </summary>
    public void setup(CardData i_CardData, bool isPlayer)
    {
        // On either early return nothing is changed, so statusInfo stays null and no icon is
        // loaded.
        if (i_CardData == null)                 return;
        if (i_CardData.cardId == 0)             return;
        
        if (isPlayer) {
            selectStatusInfo = playerStatusInfo;
            enemyStatusInfo.m_Root.SetActive(false);
            movesInfo.setColor(BattleDefine.PLAYER_COLOR);
        } else {
            // プレイヤー以外は操作無効に
            dragDrop.setDragEnabled(false);
            selectStatusInfo = enemyStatusInfo;
            playerStatusInfo.m_Root.SetActive(false);
            // Enemy thumbnails get their rotation root's local rotation replaced.
            rotObjRoot.transform.localRotation = new Quaternion(0, 0, 180, 0);
            movesInfo.setColor(BattleDefine.ENEMY_COLOR);
        }
        selectStatusInfo.setLvImage(i_CardData.lv, i_CardData.maxLv);
        // The card's hp is passed as both the current and the maximum value.
        selectStatusInfo.setHpImage(i_CardData.hp, i_CardData.hp);
        selectStatusInfo.setAtkImage(i_CardData.attack);
        // Hidden after every successful setup; only showLeaderMark(true) shows it again.
        leaderMark.gameObject.SetActive(false);
        cardId = i_CardData.cardId;
        loadIcon(cardId);
    }
    
    //リーダーマークの表示のセット
    public void showLeaderMark(bool value)
    {
        leaderMark.gameObject.SetActive(value);
    }

    /// <summary>
    /// アイコン再読み込み.
    /// </summary>
    public void loadIcon(int i_CardId)
    {
        iconImage.loadIconImage(i_CardId);
    }
    
    public void resizeThumb(int i_Width,int i_Height){
        // Scale is the requested size divided by the sprite's size, e.g. 120x90 on a 100x100
        // sprite gives a scale of (1.2, 0.9, 1).
        transform.localScale = new Vector3((float)i_Width/thumbSize.width, (float)i_Height/thumbSize.height,1);
    }

    /// <summary>
    /// サムネイルの表示順序を上げる.
    /// </summary>
    public void addThumbDepth(int i_Depth)
    {
        // Does nothing when no depth controller is assigned.
        if (depthController == null) return;
        
        // 外部から数値でのデプスの変更を可能に
        depthController.addDepth(i_Depth);
    }


	public void setButtonEnabled(bool value)
	{
		// Turns the attached collider on or off, which switches input to the thumbnail.
		this.collider.enabled = value;
	}

	// 表示
	public void show()
	{
		this.gameObject.SetActive(true);
	}
	// 非表示
	public void hide()
	{
		this.gameObject.SetActive(false);
	}

}
