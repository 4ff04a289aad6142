/*
 * Volume settings for three channels, defaulting to 0.5, 0.7 and 1.0.
 */
using UnityEngine;

public class SoundSettingsData
{
	public float bgmVolume;
	public float seVolume;
	public float voiceVolume;

	public SoundSettingsData()
	{
		bgmVolume = 0.5f;
		seVolume = 0.7f;
		voiceVolume = 1.0f;
	}
}
