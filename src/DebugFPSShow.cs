using UnityEngine;

public class DebugFPSShow : calvonor.SingletonMono<DebugFPSShow> {
	private float m_accumulated = 0; // Checked FPS 
	private float m_timeUntilNextInterval = 0; // Time until next time to check FPS 
	private int m_numFrames = 0;
	public float m_updateInterval = 1; // FPS check interval 

	private Rect m_Rect;	// label Rect
	private float m_Fps;		// FPS
	private float m_fontScale;	// font scale
	public GUIStyleState m_GUIStyleState;
	public GUIStyle m_GUIStyle;

	void Awake () {
		// Starts disabled; Update and OnGUI run only after something enables the component.
		this.enabled = false;
		m_GUIStyle = new GUIStyle(); //GUIStyleを生成 
		m_GUIStyleState.textColor = new Color(255, 0, 0, 1);	//文字の色を設定 
		m_GUIStyle.normal = m_GUIStyleState;	//ノーマル時の文字色と背景色を設定 
		
		// Scaled to a 640-pixel-tall baseline: on a 1280-tall screen the font is 32.
		m_fontScale = Screen.height / 640f;
		m_GUIStyle.fontSize = (int)(16 * m_fontScale);	//フォントサイズを設定 

		m_Rect = new Rect(0f, Screen.height - m_GUIStyle.fontSize, 100f, 100f );
	}

	// Use this for initialization 
	void Start(){
		m_timeUntilNextInterval = 0f;//fps値カウント間隔
	}
	
	void OnGUI () {
		string fpsTxt = "FPS:" + m_Fps.ToString();
		GUI.Label(m_Rect, fpsTxt, m_GUIStyle);
	}
	
	// Update is called once per frame 
	void Update () {
		m_timeUntilNextInterval -= Time.deltaTime;
		// Each frame adds its instant FPS; for example 60, 30 and 60 over three frames give an
		// average of 50.
		m_accumulated += Time.timeScale / Time.deltaTime;
		m_numFrames++;
		if (m_timeUntilNextInterval <= 0) {
			m_Fps = m_accumulated / m_numFrames;
			m_Fps = (float)System.Math.Round(m_Fps, 2);
			
			m_timeUntilNextInterval = m_updateInterval;
			m_accumulated = 0;
			m_numFrames = 0;
		}
	}
}
