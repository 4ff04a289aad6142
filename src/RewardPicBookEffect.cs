/*
 * Plays a reward animation over a screen fade. play jumps to the "start" label, maps the given
 * number to an effect type, plays a sound and shows the fade at depth 31. The branch event jumps
 * to the matching "messageNN" label, and the finish event hides the fade.
 */
using UnityEngine;

public class RewardPicBookEffect : calvonor.lwfEx.LWFObjectEx
{
	private int m_EffectType;
	
	private AudioPlayer m_AudioPlayer;
	
	void Start()
	{
		loadLWF( null, null, null );
		
		moveToCenter();
		
		m_AudioPlayer = AudioPlayer.findComponent();
	}
	
	private void lwfEvent_Branch()
	{		
		// m_EffectType is set by play, so effect type 3 plays "message03".
		rootMovie.GotoAndPlay( "message" + m_EffectType.ToString("00") );
	}
	
	private void lwfEvent_Finish()
	{
		calvonor.SingletonMono<Fade>.instance.hide();
	}
	
	public void play( int i_Num )
	{
		rootMovie.GotoAndPlay("start");
		m_EffectType = convertNumToEffectType (i_Num);
		
		m_AudioPlayer.playSE("ji_status_up", false);
		
		calvonor.SingletonMono<Fade>.instance.depth = 31.0f;
		calvonor.SingletonMono<Fade>.instance.show(0.5f, true);
	}
	
	/// <summary>
	/// Gets a value indicating whether this instance is playing.
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance is playing; otherwise, <c>false</c>.
	/// </value>
	public bool isPlaying{ get{ return rootMovie.playing; } }
	
	public int convertNumToEffectType( int num )
	{
		// Only 1, 10, 20, 30 and 40 map to types 1 to 5. Any other number falls back to type 1.
		switch( num )
		{
			case 1:
			{
				return 1;
			}
			case 10:
			{
				return 2;
			}
			case 20:
			{
				return 3;
			}
			case 30:
			{
				return 4;
			}
			case 40:
			{
				return 5;
			}
		}
		
		return 1;
	}
}
