/*
 * Looks up six page indicator toggles, Page01 to Page06, and turns on the one for a deck index.
 * The toggles share one group and have their colliders off, so only these calls change them.
 */
using UnityEngine;

public class DeckPageChanger : MonoBehaviour {
    
    public UIToggle[] m_Page;

    void Awake() {
        m_Page = new UIToggle[6];

        for (int i = 0; i < m_Page.Length; i++) {
            // Names are one-based with two digits: index 0 finds Page01/PageIcon and index 5 finds
            // Page06/PageIcon.
            string pageName = "Page" + (i + 1).ToString("00");

            m_Page[i] = this.transform.Find(pageName + "/PageIcon").gameObject.GetComponent<UIToggle>();
        }

        foreach (UIToggle toggle in m_Page) {
            toggle.group = 1;
            toggle.gameObject.GetComponent<BoxCollider>().enabled = false;
        }
    }

    // 最後に使用したデッキのページを表示する
    public void changePage() {
        int LastDeckId = calvonor.SingletonMono<ServerData>.instance.userData.lastUseDeckID;
        // lastUseDeckID is used directly as the index, so it must be 0 to 5.
        m_Page[LastDeckId].value = true;
        // SendMessage also calls any Set method on the toggle's object, and raises no error when
        // none exists.
        m_Page[LastDeckId].SendMessage("Set", true, SendMessageOptions.DontRequireReceiver);
    }

    // 保有デッキ画面で選択されているデッキを表示する
    public void changePage( int deckId ) {
        m_Page[deckId].value = true;
        m_Page[deckId].SendMessage("Set", true, SendMessageOptions.DontRequireReceiver);
    }
}
