using UnityEngine;

/// <summary>
/// Attach to a button to turn it into a repeat button.
/// </summary>

public class RepeatButton : MonoBehaviour
{
	bool m_IsPressed;
	float m_NextClick;

	public float interval = 0.25f;
	
	void OnPress(bool isPressed)
	{
		m_IsPressed = isPressed;
		// Uses realtimeSinceStartup, so the timing does not depend on Time.timeScale.
		m_NextClick = Time.realtimeSinceStartup + interval;
	}
	
	void Update() {
		if( m_IsPressed && Time.realtimeSinceStartup >= m_NextClick ) {
			m_NextClick = Time.realtimeSinceStartup + interval;
			SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}
}
