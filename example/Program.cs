// The start: plays the engine's part. It builds the objects that the scenes would hold, sets the fields that the
// Inspector would, lets the engine call Awake and Start, then presses the game's buttons and prints what comes back.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Main prints the interface name given to the base constructor, reading it back through
/// javaInterfaceName, a field of AndroidJavaProxy.
/// </summary>
class AdListenerProxy : Google.Developers.JavaInterfaceProxy
{
    public AdListenerProxy() : base("com.example.ads.AdListener") { }
}

static class Program
{
    static void Main()
    {
        Console.WriteLine("== Ragdoll");
        Ragdoll(1);
        Ragdoll(-1);

        Console.WriteLine("== Ads: test ids; Vungle, Fyber and AdColony ids set");
        // The AdMob ids are never set, so AddComponent leaves them empty; with production ads off,
        // the tests show that AdMob still loads, on its test ids.
        MyAdsManager ads = StartAds(false, "vungle", "fyber", "adcolony");
        // By the tests, presses one and five play AdMob and the three in between play Vungle, each
        // granting one reward.
        for (int i = 0; i < 5; i++)
        {
            Show("playRewardedVdeo", ads.playRewardedVdeo, ads);
        }
        Show("playRewardedVdeo2", ads.playRewardedVdeo2, ads);
        // With only AdMob loaded, the tests see isRewardedVideoAvailable true and
        // isRewardedVideoAvailable2 false.
        Console.WriteLine("isRewardedVideoAvailable: " + ads.isRewardedVideoAvailable() + ", isRewardedVideoAvailable2: " + ads.isRewardedVideoAvailable2());
        // Reset once, not per call, so the printed count adds up any reward these four calls
        // grant.
        ads.alreadyRewarded = 0;
        for (int i = 0; i < 4; i++)
        {
            Console.WriteLine("playAdBetweenInterfaces: " + ads.playAdBetweenInterfaces() + ", alreadyRewarded " + ads.alreadyRewarded);
        }
        Show("playAdsNoAdmob", ads.playAdsNoAdmob, ads);
        // Hiding before any banner exists prints nothing; the show puts a banner at Top, and
        // loading with "bottom" removes it and shows one at Bottom.
        ads.hideAdmobBanner();
        ads.showAdmobBanner();
        ads.LoadAdmobBanner("bottom");
        ads.hideAdmobBanner();
        ads.PlayAdmobVideo();
        ads.ShowAdmobInterstitial();
        ads.PlayVungleVideo();
        ads.PlayAdcolonyVideo();
        ads.PlayFyberInterstitial();
        // The stubbed Chartboost holds one cached video, so the tests see a play, then Can't play
        // Chartboost Video, then a play again.
        for (int i = 0; i < 3; i++)
        {
            ads.PlayChartboostVideo();
        }

        Console.WriteLine("== Ads: production ids, the video id empty; Fyber and AdColony ids set");
        // With production ads on and no AdMob ids, AdMob can't load and its failed load is logged
        // once; the rewarded button falls back to Fyber.
        ads = StartAds(true, "", "fyber", "adcolony");
        Show("playRewardedVdeo", ads.playRewardedVdeo, ads);
        Console.WriteLine("== Ads: production ids, the video id empty; AdColony id set");
        ads = StartAds(true, "", "", "adcolony");
        Show("playRewardedVdeo", ads.playRewardedVdeo, ads);
        ads.alreadyRewarded = 0;
        Console.WriteLine("playAdBetweenInterfaces: " + ads.playAdBetweenInterfaces() + ", alreadyRewarded " + ads.alreadyRewarded);
        Console.WriteLine("== Ads: production ids, no id set");
        ads = StartAds(true, "", "", "");
        // Two frames pass: the failed interstitial load is asked for again.
        Engine.NextFrame();
        Engine.NextFrame();
        // With every id empty nothing plays: alreadyRewarded stays 0, both availability checks are
        // false, and the five direct calls below print four can't messages between them.
        Show("playRewardedVdeo", ads.playRewardedVdeo, ads);
        Console.WriteLine("playAdBetweenInterfaces: " + ads.playAdBetweenInterfaces());
        Console.WriteLine("isRewardedVideoAvailable: " + ads.isRewardedVideoAvailable() + ", isRewardedVideoAvailable2: " + ads.isRewardedVideoAvailable2());
        ads.PlayAdmobVideo();
        ads.ShowAdmobInterstitial();
        ads.PlayVungleVideo();
        ads.PlayAdcolonyVideo();
        ads.PlayFyberInterstitial();

        Console.WriteLine("== More Games");
        // Clears objects, coroutines and loaded scenes and sets writable static fields back to
        // their defaults, so nothing carries over from the ads runs.
        Engine.Reset();
        GameObject menu = new GameObject("Menu");
        menu.AddComponent<LoadMoreGamesScene>();
        menu.SendMessage("Start");
        Console.WriteLine("Scenes: " + Scenes());
        GameObject moreGames = new GameObject("MoreGames");
        // AddComponent runs Awake at once, which makes this manager MoreGamesManager.instance
        // before the promo starts.
        MoreGamesManager manager = moreGames.AddComponent<MoreGamesManager>();
        manager.fullscreenGame = new GameInfo { linkGooglePlay = "https://play.google.com/store/apps/details?id=com.example.promoted" };
        // Named so that the printed sprite reads "blank preview (UnityEngine.Sprite)" through
        // Object.ToString.
        manager.fullscreenGamePreview = new Sprite { name = "blank preview" };
        GameObject popup = new GameObject("TryThisGame");
        popup.AddComponent<MoreGamesTryThisGame>();
        MGFullscreen fullscreen = Fullscreen();
        // As in the tests, Start hides both images and the manager's coroutine waits a frame, so
        // the first print is False and the one after NextFrame is True, with the sprite.
        fullscreen.gameObject.SendMessage("Start");
        Console.WriteLine("Preview shown: " + fullscreen.imageGamePreview.gameObject.activeSelf);
        Engine.NextFrame();
        Console.WriteLine("Preview shown: " + fullscreen.imageGamePreview.gameObject.activeSelf + ", " + fullscreen.imageGamePreview.sprite);
        // By the tests, ShowMoreGames deactivates a MoreGamesTryThisGame popup, and the second
        // call finds it already inactive.
        fullscreen.ShowMoreGames();
        Console.WriteLine("Popup shown: " + popup.activeSelf);
        fullscreen.ShowMoreGames();
        fullscreen.ClickGame();
        Console.WriteLine("Scenes after ClickGame: " + Scenes());
        // The player leaves More Games (its own close is not among these scripts) and opens it again, twice.
        SceneManager.UnloadScene("MoreGames");
        menu.SendMessage("Start");
        fullscreen.HideMoreGames();
        Console.WriteLine("Scenes after opening again and HideMoreGames: " + Scenes());
        SceneManager.UnloadScene("MoreGames");
        menu.SendMessage("Start");
        // A second MGFullscreen starting in the same run leaves MoreGamesFullscreen unloaded
        // instead of showing the promo again, as the tests expect.
        Fullscreen().gameObject.SendMessage("Start");
        Console.WriteLine("Scenes after opening again and a later MGFullscreen Start: " + Scenes());

        Console.WriteLine("== JavaInterfaceProxy");
        Console.WriteLine("AndroidJavaProxy interface: " + new AdListenerProxy().javaInterfaceName);
    }

    static void Ragdoll(float scaleX)
    {
        GameObject root = new GameObject("Ragdoll");
        root.transform.localScale = new Vector3(scaleX, 1, 1);
        root.AddComponent<Animator>();
        GameObject arm = new GameObject("Arm");
        arm.transform.SetParent(root.transform);
        arm.transform.localEulerAngles = new Vector3(0, 0, 350);
        // The ragdoll script goes on last because AddComponent runs its Awake at once, so the
        // arm's angle, joint limits and body must already be set.
        HingeJoint2D joint = arm.AddComponent<HingeJoint2D>();
        joint.limits = new JointAngleLimits2D { min = -30, max = 45 };
        Rigidbody2D body = arm.AddComponent<Rigidbody2D>();
        body.bodyType = RigidbodyType2D.Kinematic;
        RagdollRefreshJointsScript ragdoll = root.AddComponent<RagdollRefreshJointsScript>();
        // Printed after that Awake, so any change it makes to the limits, for the angle and for
        // the mirroring, shows here.
        Console.WriteLine("scale.x " + scaleX + ": limits -30..45 at z 350 become " + joint.limits.min + ".." + joint.limits.max);
        ragdoll.EnablePhysic();
        Console.WriteLine("EnablePhysic: " + body.bodyType + ", animator enabled " + root.GetComponent<Animator>().enabled);
        ragdoll.DisablePhysic();
        Console.WriteLine("DisablePhysic: " + body.bodyType + ", animator enabled " + root.GetComponent<Animator>().enabled);
    }

    static MyAdsManager StartAds(bool useProductionAds, string vungle, string fyber, string adcolony)
    {
        Engine.Reset();
        GameObject gameObject = new GameObject("Ads");
        MyAdsManager ads = gameObject.AddComponent<MyAdsManager>();
        ads.useProductionAds = useProductionAds;
        ads.vungleAndroidAppId = ads.vunglePlacementId = vungle;
        ads.fyberAppId = ads.fyberClientSecurityToken = fyber;
        ads.adcolonyAppId = ads.adcolonyZoneId = adcolony;
        gameObject.SendMessage("Start");
        return ads;
    }

    static void Show(string button, Action press, MyAdsManager ads)
    {
        // Zeroed before the press, so the printed count is that press's reward alone: 1 after a
        // rewarded play, 0 when nothing plays.
        ads.alreadyRewarded = 0;
        press();
        Console.WriteLine(button + ": alreadyRewarded " + ads.alreadyRewarded);
    }

    static string Scenes() => string.Join(", ", SceneManager.loadedScenes);

    static MGFullscreen Fullscreen()
    {
        MGFullscreen fullscreen = new GameObject("MoreGamesFullscreen").AddComponent<MGFullscreen>();
        fullscreen.imageBkg = new GameObject("Background").AddComponent<Image>();
        fullscreen.imageGamePreview = new GameObject("Preview").AddComponent<Image>();
        return fullscreen;
    }
}
