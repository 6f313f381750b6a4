/*
 * Reports a connection unless Application.internetReachability is NotReachable.
 */
using UnityEngine;

public static class InternetReachability {
    public static bool isInternetConnected()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }
}
