/*
 * A harvest effect base that adds rarity selection and a finish callback to EffectBase playback,
 * plus a white fade. The rarity is applied after the play label starts. lwfEvent_Finish invokes
 * the callback set most recently through the three-argument overload.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(LWFSpriteRenderer))]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class HarvestEffectBase : EffectBase
{
	public Action finishCallBack;

	/*============================================================
	*	Šeíˆ—
	*///==========================================================
	/// <summary>
	/// ƒGƒtƒFƒNƒgÄ¶
	/// </summary>
	/// <param name="i_PlayLabel">‹N“®ƒ‰ƒxƒ‹–¼</param>
	/// <param name="i_RarityId">‘æ‚*”’lƒŒƒAƒŠƒeƒB‚ÅŽg‚¤ƒ‰ƒxƒ‹‚Ö‐Ø‚è‘Ö‚¦</param>
	public virtual void playEffect( string i_PlayLabel, int i_RarityId )
	{
		base.playEffect( i_PlayLabel );
		// The rarity id is shifted by one: id 0 passes 1, and id 2 passes 3.
		GotoAndStopMovie("rarity", ( i_RarityId + 1 ), false );
	}

	/// <summary>
	/// ƒGƒtƒFƒNƒgÄ¶
	/// </summary>
	/// <param name="i_PlayLabel">‹N“®ƒ‰ƒxƒ‹–¼</param>
	/// <param name="i_RarityId">‘æ‚*”’lƒŒƒAƒŠƒeƒB‚ÅŽg‚¤ƒ‰ƒxƒ‹‚Ö‐Ø‚è‘Ö‚¦</param>
	public virtual void playEffect(string i_PlayLabel, int i_RarityId, Action finishCallBack)
	{
		playEffect(i_PlayLabel, i_RarityId);
		// Assigned after playing, replacing any earlier callback. The two-argument overload keeps
		// whichever callback was already set.
		this.finishCallBack = finishCallBack;
	}

	// common effect ‚ÅŒÄ‚Î‚ê‚é
	void lwfEvent_Finish()
	{
		finishCallBack();
	}

	public void whiteFade()
	{
		AudioPlayer player = AudioPlayer.findComponent();

		Fade fade = Fade.instance;
		fade.show(1f, true);
		fade.m_Renderer.material.color = Color.white;
		// The same 0.5 seconds is used for the fade, for stopping the harvest sound and for
		// bringing back the BGM.
		fade.m_FadeSec = 0.5f;
		fade.startFadeIn(Color.white, null);
		player.stopSoundWithFade("harvest", fade.m_FadeSec);
		player.playBGMWithFade(true, fade.m_FadeSec);
	}

	public int currentFrame { get { return lwf.rootMovie.currentFrame; } }
}
