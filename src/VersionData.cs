/*
 * Records the client version at construction and a DLC version starting at 0.
 */
using UnityEngine;

[System.Serializable]
public class VersionData
{
	public string appVersion;
	public int dlcVersion;

	public VersionData()
	{
		appVersion = GlobalDefine.CLIENT_VERSION;
		dlcVersion = 0;
	}
}
