/*
 * Checks which ad network MyAdsManager plays for each button and whether it rewards, by reading
 * the lines the ad stubs log and the alreadyRewarded count. Every test gives the manager its ids
 * and sends Start, then presses buttons. An empty id leaves its network without ads, so the
 * theories pick which networks can play. The tests pin the fallback orders: Vungle, Fyber, then
 * AdColony for the rewarded button, and Fyber, AdColony, then Vungle between interfaces.
 */
using System;
using UnityEngine;
using Xunit;

public class MyAdsManagerTests : PlayTest
{
    /// <summary>
    /// A manager as the engine makes it. An empty id leaves its network without ads; the AdMob ids of the
    /// Inspector are used only with production ads on.
    /// </summary>
    static MyAdsManager StartAds(bool useProductionAds, string admob = "", string vungle = "vungle", string fyber = "fyber", string adcolony = "adcolony")
    {
        GameObject gameObject = new GameObject("Ads");
        MyAdsManager ads = gameObject.AddComponent<MyAdsManager>();
        ads.useProductionAds = useProductionAds;
        ads.admobAppId = ads.admobAndroidVideoId = ads.admobAndroidInterstitialId = ads.admobAndroidBannerId = admob;
        ads.vungleAndroidAppId = ads.vunglePlacementId = vungle;
        ads.fyberAppId = ads.fyberClientSecurityToken = fyber;
        ads.adcolonyAppId = ads.adcolonyZoneId = adcolony;
        gameObject.SendMessage("Start");
        return ads;
    }

    /// <summary>
    /// Combined delegates run in order: AdMob video, AdMob interstitial, Vungle, AdColony, Fyber;
    /// adding two such chains runs the five twice in a row.
    /// </summary>
    static Action PlayEachNetwork(MyAdsManager ads) =>
        (Action)ads.PlayAdmobVideo + ads.ShowAdmobInterstitial + ads.PlayVungleVideo + ads.PlayAdcolonyVideo + ads.PlayFyberInterstitial;

    /// <summary>
    /// Counts non-overlapping occurrences: "a X b X" split on "X" gives three pieces, so 2.
    /// </summary>
    static int Count(string output, string line) => output.Split(line).Length - 1;

    [Theory]
    [InlineData(false, "AdMob: rewarded video played")]
    [InlineData(true, "Can't play Admob Video")]
    public void StartUsesTheTestIdsUnlessProductionAdsAreOn(bool useProductionAds, string expected)
    {
        MyAdsManager ads = StartAds(useProductionAds);
        Assert.Contains(expected, Output(ads.PlayAdmobVideo));
    }

    [Fact]
    public void FailedAdmobLoadIsLoggedOnceAndTheRunGoesOn()
    {
        MyAdsManager ads = null;
        // Start is captured too because the failed rewarded load happens inside it; the AdMob stub
        // fails no request made while a failure is being reported, so a retry from the handler
        // cannot loop, and one log line is expected.
        string output = Output(() => ads = StartAds(true));
        Assert.Equal(1, Count(output, "HandleRewardBasedVideoFailedToLoad event received with message"));
        Assert.Contains("Vungle: ad played", Output(ads.PlayVungleVideo));
    }

    [Fact]
    public void FailedInterstitialLoadIsAskedForAgain()
    {
        StartAds(true);
        // The failed load's coroutine logs on its first step and ends, so the second frame's line
        // can only come from a new load asked for after the first failure.
        Assert.Contains("AdMob: interstitial failed to load", Output(Engine.NextFrame));
        Assert.Contains("AdMob: interstitial failed to load", Output(Engine.NextFrame));
    }

    [Fact]
    public void RewardedVideoPlaysAdmobOnItsTurnsAndRewards()
    {
        MyAdsManager ads = StartAds(false);
        // Turns 0 and 4 play AdMob, turns 1, 2, 3 and 5 play Vungle, and each press grants exactly
        // one reward.
        for (int turn = 0; turn < 6; turn++)
        {
            ads.alreadyRewarded = 0;
            string output = Output(ads.playRewardedVdeo);
            Assert.Equal(turn % 4 == 0, output.Contains("AdMob: rewarded video played"));
            Assert.Equal(turn % 4 != 0, output.Contains("Vungle: ad played"));
            Assert.Equal(1, ads.alreadyRewarded);
        }
    }

    [Theory]
    [InlineData("", "fyber", "adcolony", "Fyber: rewarded video played")]
    [InlineData("", "", "adcolony", "AdColony: ad played")]
    public void RewardedVideoFallsBackInOrderAndRewards(string vungle, string fyber, string adcolony, string played)
    {
        // With production ads on and the AdMob ids empty, an empty Vungle id falls to Fyber, and
        // an empty Fyber id as well falls to AdColony.
        MyAdsManager ads = StartAds(true, "", vungle, fyber, adcolony);
        Assert.True(ads.isRewardedVideoAvailable());
        Assert.Contains(played, Output(ads.playRewardedVdeo));
        Assert.Equal(1, ads.alreadyRewarded);
    }

    [Fact]
    public void RewardedVideoWithNoAdRewardsNothing()
    {
        // Production ads with every id empty leave no network with an ad, so the press grants
        // nothing.
        MyAdsManager ads = StartAds(true, "", "", "", "");
        Assert.False(ads.isRewardedVideoAvailable());
        Assert.False(ads.isRewardedVideoAvailable2());
        ads.playRewardedVdeo();
        Assert.Equal(0, ads.alreadyRewarded);
    }

    [Fact]
    public void SecondRewardedVideoSkipsAdmobAndLeavesItsTurn()
    {
        MyAdsManager ads = StartAds(false, "", "", "", "");
        Assert.True(ads.isRewardedVideoAvailable());
        Assert.False(ads.isRewardedVideoAvailable2());
        // The second button plays nothing here and leaves AdMob's turn, so the first button still
        // plays AdMob next.
        Assert.DoesNotContain("played", Output(ads.playRewardedVdeo2));
        Assert.Contains("AdMob: rewarded video played", Output(ads.playRewardedVdeo));
        Assert.False(ads.isRewardedVideoAvailable());
    }

    [Fact]
    public void AdBetweenInterfacesShowsEveryOtherCall()
    {
        MyAdsManager ads = StartAds(false);
        bool shown = true;
        string output = Output(() => shown = ads.playAdBetweenInterfaces());
        Assert.True(shown);
        Assert.Contains("AdMob: interstitial played", output);
        // The second call shows nothing and returns false; the third plays Fyber.
        Assert.DoesNotContain("played", Output(() => shown = ads.playAdBetweenInterfaces()));
        Assert.False(shown);
        Assert.Contains("Fyber: rewarded video played", Output(() => shown = ads.playAdBetweenInterfaces()));
        Assert.True(shown);
    }

    [Theory]
    [InlineData("", "adcolony", "AdColony: ad played")]
    [InlineData("", "", "Vungle: ad played")]
    public void AdBetweenInterfacesFallsBackInOrder(string fyber, string adcolony, string played)
    {
        MyAdsManager ads = StartAds(true, "", "vungle", fyber, adcolony);
        // With AdMob out, an empty Fyber id falls to AdColony, and with both empty it falls to
        // Vungle.
        Assert.Contains(played, Output(() => ads.playAdBetweenInterfaces()));
    }

    [Fact]
    public void AdBetweenInterfacesNeverRewardsAPendingRewardedPlay()
    {
        MyAdsManager ads = StartAds(true, "", "", "", "adcolony");
        // The zone changes, so the ad played now is not replaced and the rewarded play below stays pending.
        ads.adcolonyZoneId = "other";
        ads.PlayAdcolonyVideo();
        ads.playRewardedVdeo2();
        ads.adcolonyZoneId = "adcolony";
        // Once the zone is set back, the stub answers this request at once, and its ShowAd raises
        // a reward event, yet the count must stay 0.
        ads.RequestAdcolonyAd();
        Assert.Contains("AdColony: ad played", Output(() => ads.playAdBetweenInterfaces()));
        Assert.Equal(0, ads.alreadyRewarded);
    }

    [Fact]
    public void AdsNoAdmobPlaysVungleWithoutReward()
    {
        MyAdsManager ads = StartAds(false);
        string output = Output(ads.playAdsNoAdmob);
        Assert.Contains("Vungle: ad played", output);
        // No AdMob line at all, not even a failure message, and no reward.
        Assert.DoesNotContain("AdMob", output);
        Assert.Equal(0, ads.alreadyRewarded);
    }

    [Fact]
    public void BannerShowsAtTheAskedPositionAndHides()
    {
        MyAdsManager ads = StartAds(false);
        Assert.Equal("", Output(ads.hideAdmobBanner));
        Assert.Contains("AdMob: banner shown at Top", Output(ads.showAdmobBanner));
        string output = Output(() => ads.LoadAdmobBanner("bottom"));
        Assert.Contains("AdMob: banner removed from Top", output);
        Assert.Contains("AdMob: banner shown at Bottom", output);
        // "Bottom" with a capital gives Top, so only the lowercase word moves the banner.
        Assert.Contains("AdMob: banner shown at Top", Output(() => ads.LoadAdmobBanner("Bottom")));
        Assert.Contains("AdMob: banner removed from Top", Output(ads.hideAdmobBanner));
        Assert.Equal("", Output(ads.hideAdmobBanner));
    }

    [Fact]
    public void EachNetworkPlaysDirectlyAgainOnceItsAdIsBack()
    {
        MyAdsManager ads = StartAds(false);
        // The AdMob stubs clear their loaded flag on Show, so the second round plays only because
        // the manager has loaded again.
        string output = Output(PlayEachNetwork(ads) + PlayEachNetwork(ads));
        foreach (string played in new[] { "AdMob: rewarded video played", "AdMob: interstitial played", "Vungle: ad played", "AdColony: ad played", "Fyber: rewarded video played" })
        {
            Assert.Equal(2, Count(output, played));
        }
    }

    [Fact]
    public void NetworksWithoutAnAdSayThatTheyCant()
    {
        MyAdsManager ads = StartAds(true, "", "", "", "");
        string output = Output(PlayEachNetwork(ads));
        Assert.DoesNotContain("played", output);
        // "an't" matches Can't and can't alike; the five calls give four such lines.
        Assert.Equal(4, Count(output, "an't"));
    }

    [Fact]
    public void ChartboostCachesAnotherVideoWhenNoneIsCached()
    {
        MyAdsManager ads = StartAds(false);
        // The Chartboost stub holds one cached video and clears it on show: the second press finds
        // none, says so and caches another, which the third press plays.
        Assert.Contains("Chartboost: rewarded video played", Output(ads.PlayChartboostVideo));
        Assert.Contains("Can't play Chartboost Video", Output(ads.PlayChartboostVideo));
        Assert.Contains("Chartboost: rewarded video played", Output(ads.PlayChartboostVideo));
    }
}
