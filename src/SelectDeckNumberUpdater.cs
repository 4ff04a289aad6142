using UnityEngine;

/// <summary>
/// デッキ選択番号更新クラス.
/// </summary>
public class SelectDeckNumberUpdater : MonoBehaviour
{
    public CharaEditDeckScreen m_CharaEditDeckScreen;               // デッキ編集画面.
    public UICenterOnChild m_UICenterOnChild;                       // デッキページセンター画面.
    public EditDeckStatus m_DeckStatusLabelSetter;                  // デッキ情報ラベルセッター.
    public DeckPageChanger m_DeckPagingChanger;                     // デッキページ変更クラス.
    public bool m_IsInit;

    /// <summary>
    /// 起動.
    /// </summary>
    void Awake()
    {
        // Scene objects are looked up by name, so renaming "CharaEditDeckSD.psd", "DeckStatus" or
        // "Paging" breaks this lookup. The centering is on this deck list's own "Root" (many objects
        // bear that name).
        m_CharaEditDeckScreen = GameObject.Find("CharaEditDeckSD.psd").GetComponent<CharaEditDeckScreen>();
        m_UICenterOnChild = GetComponent<UICenterOnChild>();
        m_DeckStatusLabelSetter = transform.parent.parent.FindChild("DeckStatus").GetComponent<EditDeckStatus>();
        m_DeckPagingChanger = transform.parent.parent.FindChild("Paging").GetComponent<DeckPageChanger>();
    }

    /// <summary>
    /// 更新.
    /// </summary>
    void Update()
    {
        // Runs on every Fire1 release, not only on swipes, so the selected deck follows whatever
        // page the centering settled on.
        if (!Input.GetButtonUp("Fire1"))
            return;

        setDeckData();
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    public void initialize()
    {
        setDeckData();
        m_IsInit = true;
    }

    /// <summary>
    /// デッキ情報をデータにセットする.
    /// </summary>
    public void setDeckData()
    {
        // 表示するデッキ番号更新.
        int deckNumber = int.Parse(m_UICenterOnChild.centeredObject.name);
        // The centered page object's name must parse as an int deck number, or int.Parse throws.
        m_CharaEditDeckScreen.selectDeckNumber = deckNumber;

        // デッキページ変更.
        m_DeckPagingChanger.changePage(m_CharaEditDeckScreen.selectDeckNumber);

        // デッキ情報更新.
        m_DeckStatusLabelSetter.setLabel();
    }
}
