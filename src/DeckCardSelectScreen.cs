/*
 * Screen for picking cards for a deck; its one method moves to the deck edit screen through
 * ScreenBase's m_NextScreen and moveToNext, then deactivates itself.
 */
using UnityEngine;

// 課題->(チーム編集)->解説
public class DeckCardSelectScreen : ScreenBase
{
    // moveToTeamEdit()でしか参照していない
    // ここが外れていても、遷移後に直接m_NextScreenを書き換えて起動に支障はない
    public ScreenBase m_DeckEditScreen;

    /// <summary>
    /// チーム編集に戻る
    /// </summary>
    public void moveToTeamEdit()
    {
        m_NextScreen = m_DeckEditScreen;
        moveToNext();
        gameObject.SetActive(false);
    }
}
