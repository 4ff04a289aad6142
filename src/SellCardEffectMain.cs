/*
 * Main sell layer; load centers it and pushes it back to local z 30.
 */
using UnityEngine;

public class SellCardEffectMain : EffectBase
{
    protected override void Start()
    {
    }

    public void load()
    {
        loadLWF();

        moveToCenter();

        var lp = this.transform.localPosition;
        lp.z = 30f;

        this.transform.localPosition = lp;
    }
}
