/*
 * Base class for screens. showScreen and hideScreen switch the GameObject and its caption.
 * moveToNext and moveToBack link screens through the previous and next fields: a subclass sets
 * m_NextScreen and calls moveToNext, which makes this screen the next one's previous screen.
 * Subclasses must call base.Awake so the caption root and sound player are set.
 */
using UnityEngine;

public class ScreenBase : MonoBehaviour
{
    CaptionManager	m_CaptionRoot;
	protected ScreenBase m_PreScreen;
	protected ScreenBase m_NextScreen;
	protected	CommonSEPlayer		m_SEPlayer;

	/// <summary>
	/// ルートオブジェクト
	/// </summary>
    public CaptionManager	captionRoot
    {
        get
        {
            return m_CaptionRoot;
        }
    }

	/// <summary>
	/// １つ前の画面
	/// </summary>
	public ScreenBase preScreen
	{
		get
		{
			return m_PreScreen;
		}
		set
		{
			m_PreScreen = value;
		}
	}

    // ================================ //
    /// <summary>
    /// キャプションのルートを保持
    /// </summary>
    protected virtual void Awake()
    {
        if ( null == m_CaptionRoot )
        {
            // The caption manager is looked up by path only when it is not already set.
            m_CaptionRoot = GameObject.Find ( "HeaderMenu/Caption" ).GetComponent<CaptionManager> ();
        }
        
		m_SEPlayer = CommonSEPlayer.findComponent ();
    }
    
    // ================================ //
    /// <summary>
    /// Raises the enable event.
    /// </summary>
    protected virtual void OnEnable()
    {
	}

    /// <summary>
    /// 再描画
    /// </summary>
    public virtual void reset ()
    {
		// Turning the object off and on again reruns OnDisable and OnEnable.
		gameObject.SetActive ( false );
		gameObject.SetActive ( true );
    }
    
    /// <summary>
    /// 次画面へ
    /// </summary> 
    public virtual void moveToNext ()
    {
		// This screen is hidden before the null check, so a missing target logs an error and
		// leaves this screen hidden.
		hideScreen ();
		if ( null == m_NextScreen )
		{
			Debug.LogError ( "Next Screen is Null" );
			return;
		}
		m_NextScreen.preScreen = this;
        m_NextScreen.showScreen ();
	}
    
    /// <summary>
    /// 前画面へ
    /// </summary>
    public virtual void moveToBack ()
    {
		hideScreen ();
		// There is no null check here, so m_PreScreen must be set before moving back.
		m_PreScreen.showScreen ();
		m_SEPlayer.playCancel ();
	}

	/// <summary>
	/// 任意のスクリーンへ
	/// </summary>
	public virtual void moveToScreen(GameObject screen)
	{
		screen.SetActive (true);
		// This bypasses showScreen and hideScreen, so captions are not updated.
		gameObject.SetActive (false);
	}

	/// <summary>
	/// キャプションの表示
	/// </summary>
	public virtual void showCaption()
	{
	}

	/// <summary>
	/// キャプションの非表示
	/// </summary>
	public virtual void hideCaption()
	{
		m_CaptionRoot.allDeactive ();
	}
    
    /// <summary>
    /// スクリーン上部にある右ボタンをタップした時の処理
    /// </summary>
    public virtual void pushTopRightButton()
    {
    }

    // ================================ //
    /// <summary>
    /// スクリーンの表示
    /// </summary>
    public virtual void showScreen()
    {
        gameObject.SetActive(true);
        // The caption is shown after the object is active, and hideScreen reverses that order.
        showCaption();
    }
    
    /// <summary>
    /// スクリーンの非表示
    /// </summary>
    public virtual void hideScreen()
    {
        hideCaption();
        gameObject.SetActive(false);
    }
}
