/*
 * While the button is held, calls function every m_Interval seconds, the first call after one full
 * interval. Pressing or releasing resets the timer, and dragging also ends the hold.
 */
using UnityEngine;

/// <summary>
/// Attach to a button to turn it into a repeat button.
/// </summary>

public class HoldButton : MonoBehaviour
{
    public System.Action function;

    bool m_IsHold;
    float m_Timer;
    public float m_Interval = 0.5f;

    void Start()
    {
    }

    private void OnPress(bool pressed)
    {
          m_IsHold = pressed;
          m_Timer = 0;
    }

    private void OnDrag(Vector2 delta)
    {
        m_IsHold = false;
        m_Timer = 0;
    }

    private void Update()
    {
        if (m_IsHold == false) { return; }

        m_Timer += Time.deltaTime;
        if (m_Timer < m_Interval) { return; }

        if (function == null) { return; }

        function();
        // Resetting to 0 drops the overshoot: with interval 0.5 and a frame at 0.52, the next call
        // waits another full 0.5.
        m_Timer = 0;
    }
}
