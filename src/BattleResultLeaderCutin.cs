/*
 * Fills a result cut-in with a deck name and leader thumbnail from the shared BattleData.
 * isPlayerSide selects the player or enemy deck and the matching name label child. Each call adds
 * a new ThumbImageLoader to the CharaIcon child.
 */
using UnityEngine;

public class BattleResultLeaderCutin : MonoBehaviour
{
    public bool isPlayerSide;

    public UILabel labelDeckName;
    public ThumbImageLoader leaderIcon;

    /// <summary>
    /// 先にリーダーデータがセットされていること
    /// </summary>
    public void setupCutin()
    {
        leaderIcon = transform.FindChild("CharaIcon").gameObject.AddComponent<ThumbImageLoader>();
        // The icon's own sprite is switched off before the thumbnail loads.
        leaderIcon.GetComponent<UISprite>().enabled = false;
        BattleFixedDeck deckData;

        if (isPlayerSide)
        {
            deckData = calvonor.SingletonMono<BattleData>.instance.playerDeck;
            
            labelDeckName = transform.FindChild("ResultBattlePlayerDeckName").gameObject.GetComponent<UILabel>();
        }
        else
        {
            deckData = calvonor.SingletonMono<BattleData>.instance.enemyDeck;
            labelDeckName = transform.FindChild("ResultBattleEnemyDeckName").gameObject.GetComponent<UILabel>();
        }

        labelDeckName.text = deckData.deckName;
        leaderIcon.loadThumbImage(deckData.leaderCard.cardEntity);
        leaderIcon.showCharaIcon();
        leaderIcon.fixResizeIcon();
    }
}
