/*
 * Builds a UISlider on the frame child at Awake, wiring the background and scale sprites. It
 * exposes the slider value as expBarLength, the fill fraction.
 */
using UnityEngine;

public class BattleResultExpBar : MonoBehaviour {
    public UISlider m_ExpBar;

    private void Awake()
    {
        m_ExpBar = transform.FindChild("LevelUpGaugeFrame").gameObject.AddComponent<UISlider>();
        m_ExpBar.backgroundWidget = transform.FindChild("LevelUpGaugeBg").GetComponent<UISprite>();
        m_ExpBar.foregroundWidget = transform.FindChild("LevelUpGaugeScale").GetComponent<UISprite>();
    }
    public float expBarLength
    {
        get { return m_ExpBar.value; }
        set { m_ExpBar.value = value; }
    }

}
