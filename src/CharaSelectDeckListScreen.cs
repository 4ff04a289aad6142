/*
 * Deck list screen: each time it is enabled, it shows its caption and makes itself the return
 * screen of the deck edit screen. Selecting a deck opens that edit screen.
 */
using UnityEngine;

/// <summary>
/// デッキリストを表示、デッキを選択する画面クラス.
/// </summary>
public class CharaSelectDeckListScreen : ScreenBase 
{
    //================================================================================
    // 変数
    //================================================================================
    public CharaEditDeckScreen m_DeckEditScreen;        // デッキ編集画面

    //================================================================================
    // モノビヘイビア関数
    //================================================================================
    /// <summary>
    /// 画面を表示する
    /// </summary>
    /// <returns>なし</returns>
    protected override void OnEnable()
    {
        base.OnEnable();

        this.showCaption();

        // This is set again on every enable, so the edit screen goes back to this list even after
        // another screen has changed preScreen.
        m_DeckEditScreen.preScreen = this;
    }

    //================================================================================
    // パブリック関数
    //================================================================================
    /// <summary>
    /// デッキ編集画面に遷移
    /// </summary>
    /// <param name="obj">ボタンオブジェクト</param>
    /// <returns>なし</returns>
    public void moveToEditScreen(GameObject obj)
    {
        // The button object passed in is not read; any deck button opens the same edit screen.
        m_DeckEditScreen.showScreen();
    }
}
