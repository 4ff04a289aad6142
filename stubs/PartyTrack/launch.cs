// Stand-in for the PartyTrack SDK's start-up script: the component that starts the tracking service when the boot scene opens.
using UnityEngine;

/// <summary>
/// A device without the tracking service: starting it does nothing.
/// </summary>
public class launch : MonoBehaviour
{
	public void startPartyTrack()
	{
	}
}
