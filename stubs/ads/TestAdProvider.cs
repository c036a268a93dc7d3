// Stand-in for an ad network (an AdProvider of the project's garlavio framework): no ad is fetched or
// shown; each instance serves the network its Provider field names, reports display and dismiss to
// AdMediation, completes rewards a frame later, and keeps its banner shown until hidden. Whether an
// interstitial or a reward is ready is a field the host may set.
using System.Collections;
using garlavio;
using UnityEngine;

public class TestAdProvider : AdProvider
{
    public ProviderID Provider;
    public bool InterstitialReady = true;
    public bool RewardReady = true;
    private bool showingBanner;

    public override ProviderID ID
    {
        get { return Provider; }
    }

    public override bool IsSupport(AdType adType)
    {
        return true;
    }

    public override bool IsInterstitialReady
    {
        get { return InterstitialReady; }
    }

    public override void ShowInterstitial()
    {
        Manager.OnDisplayAd(this, AdType.Interstitial);
        Manager.OnDimissAd(this, AdType.Interstitial);
    }

    public override void ShowBanner(BannerPostion position)
    {
        showingBanner = true;
        Engine.Print(ID + " banner at " + position);
        Manager.OnDisplayAd(this, AdType.Banner);
    }

    public override bool IsShowingBanner()
    {
        return showingBanner;
    }

    public override void HideBanner()
    {
        showingBanner = false;
        Manager.OnDimissAd(this, AdType.Banner);
    }

    public override bool IsRewardReady
    {
        get { return RewardReady; }
    }

    public override void ShowReward()
    {
        Manager.OnDisplayAd(this, AdType.Rewarded);
        StartCoroutine(FinishReward());
    }

    private IEnumerator FinishReward()
    {
        yield return null;
        Manager.OnCompletedReward(this, true);
        Manager.OnDimissAd(this, AdType.Rewarded);
    }
}
