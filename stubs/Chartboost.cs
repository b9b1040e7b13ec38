// Stand-in for the Chartboost plugin: no ad is fetched or shown. One rewarded video is cached at a location,
// and showing it plays it to the end and leaves none cached.
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation();
    }

    public static class Chartboost
    {
        static CBLocation cached;

        public static void cacheRewardedVideo(CBLocation location) => cached = location;

        public static bool hasRewardedVideo(CBLocation location) => location != null && cached == location;

        public static void showRewardedVideo(CBLocation location)
        {
            if (hasRewardedVideo(location))
            {
                cached = null;
                Debug.Log("Chartboost: rewarded video played");
            }
        }
    }
}
