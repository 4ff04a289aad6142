/*
 * Plays fixed UI sound effects by clip name through the AudioPlayer found once in Awake.
 */
using UnityEngine;

public class CommonSEPlayer : MonoBehaviour
{
	AudioPlayer	m_AudioPlayer;

	void Awake()
	{
		// Cached once, so an AudioPlayer must already exist when this wakes.
		m_AudioPlayer	= AudioPlayer.findComponent();
	}


	public void playYes()
	{
		m_AudioPlayer.playSE("kettei");
	}


	public void playCancel()
	{
		m_AudioPlayer.playSE("cancel");
	}


	public void playSwipe()
	{
		m_AudioPlayer.playSE("swipe");
	}
	
	
	public void playTap()
	{
		m_AudioPlayer.playSE("tap");
	}

	public void playRecieveGift()
	{
		m_AudioPlayer.playSE("se_common_gift");
	}

	public static CommonSEPlayer findComponent()
	{
		return FindObjectOfType<CommonSEPlayer>();
	}
}
