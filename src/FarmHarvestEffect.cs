using UnityEngine;

/// <summary>
/// —Í¥úˆ—‚Ì”wŒi‚ÉŽg‚í‚ê‚éƒGƒtƒFƒNƒg‚Ì§Œäƒ‚ƒWƒ…[ƒ‹
/// 
/// –â‘è‚Ì‚ ‚éŠÖ”‚Æ”r‘¼ˆ—‚Æ‚·‚×‚«‚Æ‚±‚ë
/// </summary>
public class FarmHarvestEffect : HarvestEffectBase
{
	public FarmManager m_FarmRoot = null;
	/// <summary>
	/// Reads through m_FarmRoot on every access, so m_FarmRoot must be assigned before
	/// lwfEvent_Finish runs.
	/// </summary>
	public FarmPlayHarvestScreen m_FarmPlayHarvestScreen { get { return m_FarmRoot.playHarvest; } }

	// common effect ‚ÅŒÄ‚Î‚ê‚é
	void lwfEvent_Finish()
	{
		// The harvest screen moves back before the fade starts, so the white fade covers the
		// change.
		m_FarmPlayHarvestScreen.moveToBack();

		whiteFade();
	}

	/*============================================================
	*	Šeíˆ—
	*///==========================================================
	/// <summary>
	/// ƒGƒtƒFƒNƒgÄ¶
	/// </summary>
	/// <param name="i_PlayLabel">‹N“®ƒ‰ƒxƒ‹–¼</param>
	/// <param name="i_RarityId">‘æ‚*”’lƒŒƒAƒŠƒeƒB‚ÅŽg‚¤ƒ‰ƒxƒ‹‚Ö‐Ø‚è‘Ö‚¦</param>
	public override void playEffect(string i_PlayLabel, int i_RarityId)
	{
		base.playEffect(i_PlayLabel, i_RarityId);
	}
}
