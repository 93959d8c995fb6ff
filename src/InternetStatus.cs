/*
 * Reports connectivity from Unity's reachability state; the callback form calls back at once with
 * false when nothing is reachable or FeatureManager.sharedInstance is null, and with true
 * otherwise.
 */
using UnityEngine;
using System;

public static class InternetStatus
{
  public static bool IsInternetAvailable
  {
    get
    {
      return Application.internetReachability != NetworkReachability.NotReachable;
    }
  }

  public static void IsInternetAvailableByServerPing(Action<bool> action)
  {
    var isInternetAvailable = IsInternetAvailable;
    if (!isInternetAvailable || FeatureManager.sharedInstance == null)
    {
      action(false);
      return;
    }
    action(isInternetAvailable);
  }
}
