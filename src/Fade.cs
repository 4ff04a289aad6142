/*
 * Shows a full-screen color overlay that blocks touches through a mesh collider and animates its
 * color. show and hide change the overlay at once, and the four start methods set start and end
 * colors, fixing alpha so the overlay either clears or fills. fadeStart resets the timer and runs
 * a single fadeUpdate coroutine, which blends the color over m_FadeSec seconds. When the blend
 * finishes, a clear overlay is hidden with its collider off, and then the stored callback runs.
 */
using UnityEngine;
using System.Collections;

public class Fade : calvonor.SingletonMono<Fade>
{
	public Renderer m_Renderer = null;
	public Camera m_Camera = null;
	public float m_FadeSec = 0;
	public MeshCollider m_Collider = null;

	public Color m_StartColor;
	public Color m_EndColor;

	private float m_TimeCount = 0;
	private bool m_IsFadeEnd = false;
	private FadeEndCollBack m_CollBack = null;
	private Coroutine m_FadeCoroutine = null;


	public FadeEndCollBack collBack
	{
		set { m_CollBack = value; }
	}


	public bool isFadeEnd
	{
		get { return m_IsFadeEnd; }
	}


	public float depth
	{
		set { m_Camera.depth = value; }
		get { return m_Camera.depth; }
	}

	public bool isCollider
	{
		get { return m_Collider.enabled; }
		set { m_Collider.enabled = value; }
	}

	public float alpha
	{
		get{ return m_Renderer.material.color.a; }
	}

	public Color color
	{
		set{ m_Renderer.material.color = value; }
		get{ return m_Renderer.material.color; }
	}


	/// <summary>
	/// The overlay starts hidden and counts as finished, so the first show saves the material's
	/// starting color for hide to restore.
	/// </summary>
	protected override void initializeSingleton()
	{
		m_IsFadeEnd = true;
		m_Renderer.gameObject.SetActive( false );
	}


	/// <summary>
	/// With m_FadeSec 0.5, after 0.25 s the blend factor is 0.5, halfway between the colors; a zero
	/// duration makes the factor infinite, so the end color is set on the first frame.
	/// </summary>
	private IEnumerator fadeUpdate()
	{
		while( true ){
			m_TimeCount += Time.deltaTime;
			float lerp = m_TimeCount / m_FadeSec;
			Color c = Color.Lerp( m_StartColor, m_EndColor, lerp );
			m_Renderer.material.color = c;
			if( lerp >= 1.0f ) break;
			yield return 0;
		}

		m_IsFadeEnd = true;
		// フェードアウトの時はMeshを非表示にする
		if( m_Renderer.material.color.a == 0.0f ){
			m_Renderer.gameObject.SetActive( false );
			isCollider = false;
		}
			
		// フェード終了コールバック
		if( m_CollBack != null ) m_CollBack();
	}

	public void show( float i_Alpha, bool i_IsCollider =true)
	{
		// The color is saved only when no fade or earlier show is active, so calling show twice
		// still lets hide return to the color from before the first call.
		if( m_IsFadeEnd ) m_EndColor = m_Renderer.material.color; 
		m_IsFadeEnd = false;
		isCollider  = i_IsCollider;
		Color c = Color.black;
		c.a = i_Alpha;
		m_Renderer.material.color = c;

		m_Renderer.gameObject.SetActive( true );
	}

	public void hide()
	{
		m_IsFadeEnd = true;
		m_Renderer.material.color = m_EndColor;
		m_Renderer.gameObject.SetActive( false );
		isCollider = false;
	}

	/// <summary>
	/// フェードアウトの開始
	/// </summary>
	public void startFadeIn( Color i_EndColor, FadeEndCollBack i_CollBack = null )
	{
		// Goes from opaque to clear whatever alpha the given colors carry; this overload starts
		// from the material's current rgb.
		m_CollBack = i_CollBack;
		m_StartColor = m_Renderer.material.color;
		m_EndColor = new Color( i_EndColor.r, i_EndColor.g, i_EndColor.b );
		m_StartColor.a = 1.0f;
		m_EndColor.a = 0.0f;
		m_Renderer.gameObject.SetActive( true );
		fadeStart();
	}

	public void startFadeIn( Color i_StartColor, Color i_EndColor, FadeEndCollBack i_CollBack = null )
	{
		m_CollBack = i_CollBack;
		m_StartColor = i_StartColor;
		m_EndColor = new Color( i_EndColor.r, i_EndColor.g, i_EndColor.b );
		m_StartColor.a = 1.0f;
		m_EndColor.a = 0.0f;
		m_Renderer.gameObject.SetActive(true);
		fadeStart();
	}

	/// <summary>
	/// フェードインの開始
	/// </summary>
	public void startFadeOut( Color i_EndColor, FadeEndCollBack i_CollBack = null )
	{
		// Goes from clear to opaque, and the end color's rgb becomes the color the screen is left
		// covered in.
		m_CollBack = i_CollBack;
		m_StartColor = m_Renderer.material.color;
		m_EndColor = new Color( i_EndColor.r, i_EndColor.g, i_EndColor.b );
		m_StartColor.a = 0.0f;
		m_EndColor.a = 1.0f;
		m_Renderer.gameObject.SetActive( true );
		fadeStart();
	}

	/// <summary>
	/// The start alpha lets a fade begin partly covered: 0.5 starts at half alpha and still ends
	/// fully opaque.
	/// </summary>
	public void startFadeOut( Color i_StartColor, Color i_EndColor, FadeEndCollBack i_CollBack = null, float i_StartAlpha=0f )
	{
		m_CollBack = i_CollBack;
		m_StartColor = i_StartColor;
		m_EndColor = new Color( i_EndColor.r, i_EndColor.g, i_EndColor.b );
		m_StartColor.a = i_StartAlpha;
		m_EndColor.a = 1.0f;
		m_Renderer.gameObject.SetActive( true );
		fadeStart();
	}

	public delegate void FadeEndCollBack();


	/// <summary>
	/// The collider is enabled for the whole fade so touches are blocked. A new call stops
	/// a coroutine already running, so only one fade writes the color at a time.
	/// </summary>
	private void fadeStart()
	{
		m_IsFadeEnd = false;
		m_TimeCount = 0.0f;
		m_Renderer.material.color = m_StartColor;
		isCollider = true;
		// The new coroutine restarts the timer from the start color, so an interrupted fade never
		// finishes or calls its callback.
		if( m_FadeCoroutine != null ) StopCoroutine( m_FadeCoroutine );
		m_FadeCoroutine = StartCoroutine( fadeUpdate() );
	}
	

}
