/*
 * Applies the inspector-set m_Fps as Unity's target frame rate during Awake.
 */
using UnityEngine;

public class FpsController : MonoBehaviour
{
	
	public int m_Fps = 30;
	
	// Use this for initialization
	private void Awake()
	{
		Debug.Log("Awake scene framerate : " + m_Fps);
		Application.targetFrameRate = m_Fps;
	}
}
