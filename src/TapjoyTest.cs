/*
 * Subscribes to Tapjoy's connect and placement events in Start. Once connected, it requests
 * content for the placement named "Main". When a request succeeds, it shows the content if any is
 * available and otherwise logs that there is none.
 */
using UnityEngine;
using TapjoyUnity;
using UnityEngine.UI;

public class TapjoyTest : MonoBehaviour
{
    void Start ()
    {
        Tapjoy.OnConnectSuccess += HandleConnectSuccess;
        TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;
    }
    
    public void HandleConnectSuccess ()
    {
        TJPlacement placement = TJPlacement.CreatePlacement ("Main");
        if (null != placement) {
            placement.RequestContent ();
        }
    }

    public void HandlePlacementRequestSuccess (TJPlacement placement)
    {
        if (placement.IsContentAvailable ()) {
            Debug.Log ("C#: Content available for " + placement.GetName ());
            placement.ShowContent ();
        } else {
            Debug.Log ("C#: No content available for " + placement.GetName ());
        }
    }
}
