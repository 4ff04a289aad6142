/*
 * Reports connectivity as any reachability other than NotReachable, without contacting a server.
 */
using UnityEngine;

namespace calvonor {
    public static class NetworkUtil
    {
        public static bool isConnected { get { return (Application.internetReachability != NetworkReachability.NotReachable); } }
    }   
}
