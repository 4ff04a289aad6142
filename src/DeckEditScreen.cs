/*
 * Deck edit screen that moves either to card selection or to team selection, setting m_NextScreen
 * before calling moveToNext and then deactivating itself.
 */
using UnityEngine;

// 課題->チーム編集->(解説)
public class DeckEditScreen : ScreenBase
{
    // 参照代入済
    public ScreenBase m_CardSelectScreen;
    // moveToTeamSelect()でしか参照していない
    // ここが外れていても、遷移後に直接m_NextScreenを書き換えて起動に支障はない
    public ScreenBase m_DeckSelectScreen;

    /// <summary>
    /// キャラ選択に移動
    /// </summary>
    public void moveToCardSelect()
    {
        // m_NextScreen must be set before moveToNext, which moves to whatever it holds.
        m_NextScreen = m_CardSelectScreen;
        moveToNext();

        gameObject.SetActive(false);
    }

    /// <summary>
    /// チーム選択に移動
    /// </summary>
    public void moveToTeamSelect()
    {
        m_NextScreen = m_DeckSelectScreen;
        moveToNext();

        gameObject.SetActive(false);
    }
}
