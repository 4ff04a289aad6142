/*
 * Fades this object by tweening its alpha, where 0 is transparent and 1 is opaque, with a default
 * of one second.
 */
using UnityEngine;

public class ScreenFade : MonoBehaviour
{
	public Camera 	m_FadeCamera;
	public UISprite m_FadeBG;
	
	void OnEnable()
	{
		// The camera depth goes back to 29 on every enable, replacing any value from setDepth.
		m_FadeCamera.depth = 29;
	}
	
	public void setAlpha( float i_Alpha )
	{
		// A duration of zero applies the alpha at once.
		TweenAlpha.Begin( gameObject, 0, i_Alpha );
	}
	
	public void fadein()
	{
		TweenAlpha.Begin( gameObject, 1, 0.0f );
	}

	public void fadein( float i_Duration )
	{
		TweenAlpha.Begin( gameObject, i_Duration, 0.0f );
	}
	
	public void fadeout()
	{
		TweenAlpha.Begin( gameObject, 1, 1.0f );
	}
	
	public void fadeout( float i_Duration )
	{
		TweenAlpha.Begin( gameObject, i_Duration, 1.0f );
	}
	
	public void setDepth( int i_Depth )
	{
		m_FadeCamera.depth = i_Depth;
	}
}
