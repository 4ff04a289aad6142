using UnityEngine;
using calvonor;
 
public class EditLabel : MonoBehaviour
{
  UILabel                    m_TargetLabel;
  /// <summary>変更前の名前</summary>
  string                     m_OldName;
  int                        m_MaxLength;
  TouchScreenKeyboard        m_Keyboard;
  System.Action  closeCallBack;
  Rect            m_TextRect;
  public Rect    m_ButtonRect;
  void Awake()
  {
    enabled = false;
    m_TextRect   = new Rect( 0, 0, 200, 30);
    m_ButtonRect = new Rect( m_TextRect.width, 0, m_TextRect.width/3, m_TextRect.height);
  }
  
  /// <summary>
  /// Disable
  /// </summary>
  void OnDisable()
  {
    enabled = false;
  }

  void Update()
  {
    if( isEditor) { return ; }
    
    if( m_Keyboard.wasCanceled )
    {
      onWasCanceled();
      return ;
    }

    if( m_Keyboard.done )
    {
      onDone();
      return ;
    }
  }

  void OnGUI()
  {
    if( !isEditor) { return ; }
    m_TargetLabel.text = GUI.TextField( m_TextRect, m_TargetLabel.text, m_MaxLength);
    m_TargetLabel.text = cut( m_TargetLabel.text );
    if( GUI.Button( m_ButtonRect, "OK" ))
    {
      if( closeCallBack != null )
      {
        closeCallBack();
      }
    }

    if( checkNGWord() ){ m_TargetLabel.text = oldName; }
  }

  protected virtual void onDone()
  {
    m_TargetLabel.text = m_Keyboard.text;
    m_TargetLabel.text = cut( m_TargetLabel.text);

    if( checkNGWord() ){ m_TargetLabel.text = oldName; }

    if( closeCallBack != null )
    {
      closeCallBack();
    }

    closeKeyBoard();
  }

  protected virtual void onWasCanceled()
  {
    closeKeyBoard();
  }
  

  /// <summary>変更前の名前</summary>
  public string    oldName { get { return m_OldName;    } }

  /// <summary>
  /// キーボードを開く
  /// </summary>
  public void openKeyboard(UILabel i_Label, int i_MaxLength, System.Action closeCallBack = null, TouchScreenKeyboardType i_Type = TouchScreenKeyboardType.Default)
  {
    m_TargetLabel = i_Label;
    m_MaxLength   = i_MaxLength;
    this.closeCallBack  = closeCallBack;
    m_OldName     = i_Label.text;
    m_Keyboard = TouchScreenKeyboard.Open( i_Label.text, i_Type );
    enabled       = true;
    if( !isEditor) { showFade(); }
  }

  protected void closeKeyBoard()
  {
    hideFade();
    m_Keyboard    = null;
    enabled       = false;
  }

  /// <summary>
  /// NGワードチェック
  /// </summary>
  /// <returns>名前が変更されたか否か</returns>
  protected bool checkNGWord()
  {
    FixedNGWordData data = SingletonMono<FixedData>.instance.ngWordData;
    return data.isValid( m_TargetLabel.text ) == false;
  }

  /// <summary>
  /// 文字数制限を行う
  /// </summary>
  /// <param name="i_TargetStr">文字数制限を行う対象</param>
  protected string cut(string i_TargetStr)
  {
    if(i_TargetStr.Length <= m_MaxLength){ return i_TargetStr;                }
    else                                 { return i_TargetStr.Substring(0, m_MaxLength); }
  }

  protected void showFade()
  {
    Fade.instance.show( 0.5f, true );
  }

  protected void hideFade()
  {
    Fade.instance.hide();
  }

  protected bool isEditor
  {
    get
    {
#if UNITY_EDITOR
      return true;
#else
      return false;
#endif
    }
  }
}
