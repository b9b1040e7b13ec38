// Stand-in for the Vungle plugin: no ad is fetched or shown. A placement that is set is playable once init
// has an app id, and playAd plays its ad to the end at once.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AdFinishedEventArgs : EventArgs
{
    public bool IsCompletedView;
}

public static class Vungle
{
    static HashSet<string> playable;
    public static event Action<string, bool> adPlayableEvent;
    public static event Action<string> onAdStartedEvent;
    public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;
    public static event Action onInitializeEvent;

    public static void init(string appId, string[] placementIds)
    {
        playable = string.IsNullOrEmpty(appId) ? null : placementIds.Where(id => !string.IsNullOrEmpty(id)).ToHashSet();
    }

    public static bool isAdvertAvailable(string placementId) => playable != null && playable.Contains(placementId);

    public static void playAd(string placementId)
    {
        Debug.Log("Vungle: ad played");
        onAdStartedEvent?.Invoke(placementId);
        onAdFinishedEvent?.Invoke(placementId, new AdFinishedEventArgs { IsCompletedView = true });
    }
}
