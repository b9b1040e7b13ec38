// Stand-in for the Fyber plugin: no ad is fetched or shown. Once started with an app id, a request makes a
// rewarded video available at once, and starting it plays it to the end.
using System;
using UnityEngine;

namespace FyberPlugin
{
    public enum AdFormat { REWARDED_VIDEO }

    public class RequestError
    {
        public string Description;
    }

    public class AdResult
    {
        public string Message;
    }

    public static class User
    {
        public static void SetGdprConsent(bool consent) { }
    }

    public class Fyber
    {
        internal static string startedAppId;
        readonly string appId;

        Fyber(string appId)
        {
            this.appId = appId;
        }

        public static Fyber With(string appId) => new Fyber(appId);

        public Fyber WithSecurityToken(string securityToken) => this;

        public void Start() => startedAppId = appId;
    }

    public static class FyberCallback
    {
        public static event Action<Ad> AdAvailable;
        public static event Action<AdFormat> AdNotAvailable;
        public static event Action<RequestError> RequestFail;
        public static event Action<AdResult> AdFinished;

        internal static void Answer()
        {
            if (string.IsNullOrEmpty(Fyber.startedAppId))
            {
                RequestFail?.Invoke(new RequestError { Description = "Fyber is not started with an app id" });
            }
            else
            {
                AdAvailable?.Invoke(new Ad());
            }
        }

        internal static void Finish(AdResult result) => AdFinished?.Invoke(result);
    }

    public class RewardedVideoRequester
    {
        public static RewardedVideoRequester Create() => new RewardedVideoRequester();

        /// <summary>
        /// The stub answers inside Request, before it returns, whereas the Fyber SDK raises these
        /// FyberCallback events only once its network request has completed.
        /// </summary>
        public void Request() => FyberCallback.Answer();
    }

    public class Ad
    {
        public AdFormat AdFormat => AdFormat.REWARDED_VIDEO;

        public void Start()
        {
            Debug.Log("Fyber: rewarded video played");
            FyberCallback.Finish(new AdResult { Message = "CLOSE_FINISHED" });
        }
    }
}
