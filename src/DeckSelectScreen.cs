/*
 * Deck selection screen that moves to deck editing by setting m_NextScreen, calling moveToNext and
 * deactivating itself.
 */
using UnityEngine;

// 課題->(チーム編集)->解説
public class DeckSelectScreen : ScreenBase {
    // moveToDeckEdit()でしか参照していない
    // ここが外れていても、遷移後に直接m_NextScreenを書き換えて起動に支障はない
    public ScreenBase m_DeckEditScreen;

    /// <summary>
    /// チーム編集に移動する
    /// </summary>
    public void moveToDeckEdit()
    {
        m_NextScreen = m_DeckEditScreen;
        moveToNext();
        gameObject.SetActive(false);
    }
}
