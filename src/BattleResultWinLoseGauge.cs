/*
 * Scales the player and enemy gauge sprites to a fraction of the widths they had at Start. A rate
 * of zero or less hides the sprite instead of shrinking it.
 */
using UnityEngine;

public class BattleResultWinLoseGauge : MonoBehaviour
{
    /// <summary>
    /// gaugeObject.
    /// </summary>
    public UISprite gaugePlayer;
    public UISprite gaugeEnemy;
    public UISprite gaugeBg;

    // width of gauge.
    private int m_MaxLengthPlayer;
    private int m_MaxLengthEnemy;

    void Start()
    {

        // These Start widths are the full lengths. If a rate is set before Start runs, it
        // multiplies by zero.
        this.m_MaxLengthPlayer = this.gaugePlayer.width;
        this.m_MaxLengthEnemy = this.gaugeEnemy.width;
    }
    /// <summary>
    /// playerGauge.
    /// </summary>
    /// <param name="rate"></param>
    public void setPlayerRate(float rate)
    {
        if (rate <= 0.0f)
        {
            this.gaugePlayer.enabled = false;
        }
        else
        {
            this.gaugePlayer.enabled = true;
            // CeilToInt rounds up: a full width of 200 at rate 0.333 gives 66.6, which becomes 67.
            // Rates above 1 are not clamped and widen the sprite past its full length.
            this.gaugePlayer.width = Mathf.CeilToInt(this.m_MaxLengthPlayer * rate);
        }

    }

    /// <summary>
    /// enemyGauge.
    /// </summary>
    /// <param name="rate"></param>
    public void setEnemyRate(float rate)
    {
        if (rate <= 0.0f)
        {
            this.gaugeEnemy.enabled = false;
        }
        else
        {
            this.gaugeEnemy.enabled = true;
            this.gaugeEnemy.width = Mathf.CeilToInt(this.m_MaxLengthEnemy * rate);
        }
    }
}
