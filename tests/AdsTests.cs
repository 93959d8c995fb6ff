/*
 * Tests the ads code on a fresh engine booted on its own temporary folder. Each test loads the
 * starting content and a UI root, then advances the engine with Engine.Frame or Engine.RunUntil so
 * that components get their frames. The tests cover four things: the AdsManager comes up once as a
 * singleton and wires the promotion integrator and banner; a rewarded video answers only its first
 * caller; WeightedRandomList picks in proportion to weight; BannerInfo reads its limits from the
 * weights that Host.Boot stores.
 */
using System;
using System.IO;
using System.Linq;
using Ads;
using DLC;
using DLC.Marshalling;
using Game.UI;
using UnityEngine;
using Utility.Random;
using Xunit;

/// <summary>
/// FeatureManager starts AdsManager, AdsManager joined to the AdMob controller, the weighted list, BannerInfo.
/// </summary>
public class AdsTests
{
    /// <summary>Fresh engine with the starting content (one promoted application) and a UI root.</summary>
    static void Boot()
    {
        // A new Guid folder per boot keeps files written by earlier tests out of this run.
        Engine.Start(Path.Combine(Path.GetTempPath(), "puzzle-ads-" + Guid.NewGuid().ToString("N")));
        ContentLoader.Init();
        ContentStoreParser.Parse(Resources.Load<TextAsset>(URLManager.StartingSetsConfigPath).text, Content.Instance);
        // PromoBanner searches this root's children, so the banner must end up under it.
        new GameObject("UIRoot", typeof(ServiceLocator));
    }

    static void BootWithAdsManager()
    {
        Boot();
        new GameObject("AdsManager", typeof(AdsManager));
        // One frame lets the new AdsManager run its start-up before a test calls its static
        // methods.
        Engine.Frame();
    }

    static SectionBanner PromoBanner()
    {
        // Single throws unless exactly one SectionBanner exists; true includes inactive objects,
        // which matters because the banner is expected to be inactive.
        return ServiceLocator.RootGameObject.GetComponentsInChildren<SectionBanner>(true).Single();
    }

    [Fact]
    public void FeatureManagerStartsAdsManager()
    {
        Boot();
        FeatureManager.UsedFeature.Clear(); // static: every FeatureManager start adds the features again
        new GameObject("FeatureManager", typeof(FeatureManager));
        Assert.True(Engine.RunUntil(() => AdsManager.Instance != null, 2f));
        Engine.Frame();
        Assert.Same(AdsManager.Instance.gameObject, ((ExternalSDKFeature)FeatureManager.UsedFeature[FeatureManager.AVAILABLE_SDK.ADS_MANAGER]).SdKStorage);
        Assert.False(AdsManager.IsFullscreenLoaded()); // no interstitial requested yet

        Assert.Contains(Engine.Log, line => line.Contains("PromotionIntegratorToUnity(com.unity3d.player.UnityPlayer.currentActivity, 1)"));
        Assert.Contains(Engine.Log, line => line.Contains("PromotionIntegratorToUnity.InitPromotionIntegrator(http://"));
        Assert.True(PromoBanner().ContainsBanners);
        Assert.False(PromoBanner().gameObject.activeSelf);

        AdsManager first = AdsManager.Instance;
        // A second AdsManager must give way to the first; Unity's == null is true for a destroyed
        // object, which Assert.Null would not see.
        AdsManager second = new GameObject("AdsManager", typeof(AdsManager)).GetComponent<AdsManager>();
        Assert.True(second == null);
        Assert.Same(first, AdsManager.Instance);
    }

    [Fact]
    public void RewardedVideoCallsBackOnceWhenLoaded()
    {
        BootWithAdsManager();
        AdsManager.PreloadRewardedVideo();
        Assert.True(Engine.RunUntil(AdsManager.IsRewardedVideoLoaded, 2f));

        int rewarded = 0, notLoaded = 0;
        // A failed callback would add 100, so a total of 1 proves exactly one successful call.
        AdsManager.ShowRewardedVideo(success => rewarded += success ? 1 : 100);
        AdsManager.ShowRewardedVideo(success => notLoaded++); // the shown video is used up, the next one still loads
        Assert.True(Engine.RunUntil(AdsManager.IsRewardedVideoLoaded, 2f));
        // The two extra frames give any late callback time to arrive before the counts are
        // checked.
        Engine.Frame();
        Engine.Frame();

        Assert.Equal(1, rewarded);
        Assert.Equal(0, notLoaded);
    }

    [Fact]
    public void WeightedListPicksByWeight()
    {
        Boot();
        // A fixed seed makes the 4000 picks repeat from run to run.
        UnityEngine.Random.InitState(7);
        var list = new WeightedRandomList<Weighted> { new Weighted(0), new Weighted(1), new Weighted(3) };
        var picks = Enumerable.Range(0, 4000).Select(i => list.GetRandom()).ToList();

        Assert.DoesNotContain(list[0], picks);
        // Weights 3 and 1 give an expected ratio of 3 (about 3000 picks against 1000); the range
        // allows for random spread.
        Assert.InRange(picks.Count(pick => pick == list[2]) / (double)picks.Count(pick => pick == list[1]), 2.5, 3.5);
        // A list whose only weight is zero has nothing to pick and gives null.
        Assert.Null(new WeightedRandomList<Weighted> { new Weighted(0) }.GetRandom());
    }

    [Fact]
    public void BannerInfoTakesItsRequestLimitFromTheWeightsTheBootCopied()
    {
        string data = Path.Combine(Path.GetTempPath(), "puzzle-ads-" + Guid.NewGuid().ToString("N"));
        Host.Boot(data);
        Assert.Equal(4, new BannerInfo("admob").RequestLimit); // weights 45 and 20 in the starting content
        Assert.Equal(2, new BannerInfo("cross_promo").RequestLimit);
        // A name without a weight falls back to a limit of 5.
        Assert.Equal(5, new BannerInfo("unknown").RequestLimit);
        // The stored content file must hold the cross_promo entry, which shows that the boot wrote
        // the weights there.
        Assert.Contains("\"cross_promo\"", File.ReadAllText(ContentLoader.GetStoragePath()));
        Directory.Delete(data, true);
    }

    class Weighted : IHaveWeight
    {
        public double Weight { get; }

        public Weighted(double weight)
        {
            Weight = weight;
        }
    }
}
