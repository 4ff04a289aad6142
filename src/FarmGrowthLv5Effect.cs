/*
 * An effect for growth level 5 whose play overrides pass straight to EffectBase; lwfEvent_Finish
 * is empty.
 */
using UnityEngine;

public class FarmGrowthLv5Effect : EffectBase
{
	protected override void Start()
	{
		base.Start();
	}

	// common effect ‚ÅŒÄ‚Î‚ê‚é
	void lwfEvent_Finish()
	{
	}

	public override void playEffect( string i_PlayLabel )
	{
		base.playEffect( i_PlayLabel );
	}

	public override void playEffect( float x, float y, string i_PlayLabel )
	{
		base.playEffect( x, y, i_PlayLabel );
	}
}
