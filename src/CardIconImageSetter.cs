/*
 * Loads a card's icon image through the CardImageLoader that RequireComponent keeps on the same
 * object.
 */
using UnityEngine;

[RequireComponent(typeof(CardImageLoader))]
public class CardIconImageSetter : MonoBehaviour {

    /// <summary>
    /// アイコン画像を設定
    /// </summary>
    public void setImage(int cardId)
    {
        var cardImage = GetComponent<CardImageLoader>();
        cardImage.loadIconImage(cardId);
    }
}
