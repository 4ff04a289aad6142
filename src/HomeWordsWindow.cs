using UnityEngine;

/// <summary>
/// Home popup window that shows a text message.
/// </summary>
public class HomeWordsWindow : MonoBehaviour {
  private UILabel m_Text;
  private Vector3 m_InititalPos;
  //-----------------------------------------------------------------------------
  // Properties
  //-----------------------------------------------------------------------------
  public bool isActive {
    get { return this.gameObject.activeSelf; }
  }

  //-----------------------------------------------------------------------------
  // Methods
  //-----------------------------------------------------------------------------
  /// <summary>
  /// Finds the text label, stores the initial position and starts hidden.
  /// </summary>
  private void Awake() {
    // Requires a child named "WordsText" with a UILabel, or this line throws.
    m_Text = transform.FindChild("WordsText").GetComponent<UILabel>();
    m_InititalPos = transform.localPosition;
    // m_InititalPos must be stored before this call, because hide writes it back.
    hide();
  }

  /// <summary>
  /// Shows the window.
  /// </summary>
  public void show() {
    // Activate
    this.gameObject.SetActive(true);
  }

  /// <summary>
  /// Sets the text and shows the window.
  /// </summary>
  public void show(string i_Text) {
    // Activate
    setUp(i_Text);
    // Text is set first so the window never appears with old text.
    show();
  }

  /// <summary>
  /// Sets the text shown by the window.
  /// </summary>
  public void setUp(string i_Text) {
    m_Text.text = i_Text;
  }

  /// <summary>
  /// Hides the window and restores its initial position.
  /// </summary>
  public void hide() {
    // Deactivate
    this.gameObject.SetActive(false);
    // Restores the position captured in Awake, undoing any movement made while shown.
    transform.localPosition = m_InititalPos;
  }
}
