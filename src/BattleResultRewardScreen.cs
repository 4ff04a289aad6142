/*
 * Reward result screen that shows its reward caption once, on Start.
 */
using UnityEngine;

public class BattleResultRewardScreen : ScreenBase
{
    void Start()
    {
        showCaption();
    }

    public override void showCaption()
    {
        this.captionRoot.resultRewardCaption.show(this);
    }

}
