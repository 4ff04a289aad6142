/*
 * Adds a slider at wake that uses the sibling DeckCostGaugeBase and DeckCostGaugeScale sprites as
 * its track and fill, and changeManaGauge sets its value to the cost ratio passed in by
 * EditDeckStatus.
 */
using UnityEngine;

public class EditDeckCostGauge : MonoBehaviour {

    public UISlider m_ManaGaugeSlider;

    void Awake()
    {
        m_ManaGaugeSlider = gameObject.AddComponent<UISlider>();
        UISprite backgroundWidget = transform.parent.FindChild("DeckCostGaugeBase").GetComponent<UISprite>();
        UISprite foregroundWidget = transform.parent.FindChild("DeckCostGaugeScale").GetComponent<UISprite>();
        m_ManaGaugeSlider.backgroundWidget = backgroundWidget;
        m_ManaGaugeSlider.foregroundWidget = foregroundWidget;
    }

    public void changeManaGauge(float value)
    {
        m_ManaGaugeSlider.value = value;
    }
}
