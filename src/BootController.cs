/*
 * Starts the PartyTrack launch, then on the first Update requests scene index 1 and disables
 * itself, so the load is requested once.
 */
using UnityEngine;

public class BootController : MonoBehaviour {
    public launch m_PartyTrackLaunch;

    void Start () {
        m_PartyTrackLaunch.startPartyTrack();
    }

    void Update() {
        Application.LoadLevelAsync(1);
        this.enabled = false;
    }
}
