/*
 * Drives AdMediation against TestAdProvider components and checks what it reports. xUnit builds a
 * new test-class instance for each test, so each test gets its own AdMediationSetting, registered
 * as a resource in the constructor with an Android profile of UnityAd then Admob for interstitials
 * and Admob alone for rewards. A test changes the setting, the platform, the network or a remote
 * config file, then Init adds AdMediation with one provider per network and records every
 * interstitial result. IconAndBannerTests covers the icon ad retry and the banner fit.
 */
using System.Collections.Generic;
using System.IO;
using garlavio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdMediationTests : SceneTest
{
    readonly AdMediationSetting setting = ScriptableObject.CreateInstance<AdMediationSetting>();
    /// <summary>
    /// Each entry is "result provider"; where no provider applies, the string ends in a space, as
    /// in "NoAds ".
    /// </summary>
    readonly List<string> results = new List<string>();
    readonly Dictionary<ProviderID, TestAdProvider> providers = new Dictionary<ProviderID, TestAdProvider>();

    public AdMediationTests()
    {
        // Player.Build.Set assigns the Builder's _debug field before the Builder is registered.
        Engine.RegisterResource("GARLAVIO/Builder", Player.Build.Set(ScriptableObject.CreateInstance<Builder>(), "_debug", true));
        Engine.RegisterResource("GARLAVIO/AdMediationSetting", setting);
        setting.InterstitialAndroid = new List<ProviderID> { ProviderID.UnityAd, ProviderID.Admob };
        setting.RewardAndroid = new List<ProviderID> { ProviderID.Admob };
        // Skipping is off here, so each eligible ShowInterstitial call tries to show; the skip
        // test turns it on before Init.
        setting.IsSkipInterstitial = false;
    }

    AdMediation Init()
    {
        var go = new GameObject("AdMediation");
        go.AddComponent<AdMediation>();
        // Both providers sit on the AdMediation's GameObject and are kept by ID so tests can flip
        // their ready flags.
        foreach (var id in new[] { ProviderID.Admob, ProviderID.UnityAd })
            (providers[id] = go.AddComponent<TestAdProvider>()).Provider = id;
        // AdMediation.Instance is read only after one engine frame, once the new components have
        // run, and the listener is added after that.
        Engine.Frame();
        AdMediation.Instance.InterstitialResultListener += (r, p) => results.Add(r + " " + p);
        return AdMediation.Instance;
    }

    [Fact]
    public void Without_network_an_interstitial_gives_NoInternet()
    {
        var ads = Init();
        // The network is cut after Init, and the result carries no provider.
        Application.internetReachability = NetworkReachability.NotReachable;
        ads.ShowInterstitial();
        Assert.Equal(new[] { "NoInternet " }, results);
    }

    [Fact]
    public void Time_limits_skip_interstitials_at_startup_and_too_soon_after_the_last()
    {
        setting.IsTimeLimited = true;
        var ads = Init();
        // Right after startup the time limit holds the call back, and a held-back call reports
        // nothing.
        ads.ShowInterstitial();
        Assert.Empty(results);
        // With the startup delay at zero the next call shows UnityAd, first in the Android
        // profile, and the call straight after it is held back as too soon.
        setting.DelayInterstitial = 0;
        ads.ShowInterstitial();
        ads.ShowInterstitial();
        Assert.Equal(new[] { "ShowUp UnityAd" }, results);
    }

    [Fact]
    public void Skip_step_one_goes_show_skip_show()
    {
        setting.IsSkipInterstitial = true;
        var ads = Init();
        // With skipping on, three calls go show, skip, show; the skipped one reports nothing.
        for (int i = 0; i < 3; i++) ads.ShowInterstitial();
        Assert.Equal(new[] { "ShowUp UnityAd", "ShowUp UnityAd" }, results);
    }

    [Fact]
    public void Providers_are_tried_in_profile_order_and_none_ready_gives_NoAds()
    {
        var ads = Init();
        providers[ProviderID.UnityAd].InterstitialReady = false;
        // UnityAd is not ready, so the next provider in the profile, Admob, shows; with both not
        // ready the result is NoAds with no provider.
        ads.ShowInterstitial();
        providers[ProviderID.Admob].InterstitialReady = false;
        ads.ShowInterstitial();
        Assert.Equal(new[] { "ShowUp Admob", "NoAds " }, results);
    }

    [Fact]
    public void On_iOS_the_iOS_profile_is_used()
    {
        // The iOS profile and platform are set before Init; Admob shows even though the Android
        // profile starts with UnityAd.
        setting.InterstitialIOS = new List<ProviderID> { ProviderID.Admob };
        Application.platform = RuntimePlatform.IPhonePlayer;
        Init().ShowInterstitial();
        Assert.Equal(new[] { "ShowUp Admob" }, results);
    }

    [Fact]
    public void A_reward_calls_its_callback_once()
    {
        var ads = Init();
        // ShowReward returns true because Admob, the only reward provider, is ready; the test
        // provider completes the reward one frame later, which Engine.Frame lets run.
        Assert.True(ads.ShowReward(ok => results.Add("reward " + ok)));
        Engine.Frame();
        // A second completion report from the same provider must not call the callback again.
        ads.OnCompletedReward(providers[ProviderID.Admob], true);
        Assert.Equal(new[] { "reward True" }, results);
        providers[ProviderID.Admob].RewardReady = false;
        // With no reward provider ready, ShowReward returns false.
        Assert.False(ads.ShowReward(ok => results.Add("again")));
    }

    string Config(string json)
    {
        // Writes the JSON to a unique temp file, switches remote config on and points the
        // setting's test URL at the file's URI.
        var file = Path.Combine(Path.GetTempPath(), "config-" + System.Guid.NewGuid() + ".json");
        File.WriteAllText(file, json);
        setting.ActiveRemoteConfig = true;
        return setting.TestRemoteConfigUrl = new System.Uri(file).AbsoluteUri;
    }

    [Fact]
    public void Remote_config_applies_only_when_active_and_a_bad_provider_keeps_that_profile_alone()
    {
        // Active false in the file means none of its values are applied, so the setting keeps its
        // own.
        Config("{\"Active\": false, \"IsTimeLimited\": true, \"InterstitialProfilesAndroid\": \"Admob\"}");
        Init();
        Engine.Frame();
        Assert.False(setting.IsTimeLimited);
        Assert.Equal(new[] { ProviderID.UnityAd, ProviderID.Admob }, setting.InterstitialAndroid);

        Fresh();
        // The setting resource is registered again after Fresh so the second Init finds it.
        Engine.RegisterResource("GARLAVIO/AdMediationSetting", setting);
        // Nobody names no provider, so the interstitial profile keeps its old order while the skip
        // step and the reward profile are applied.
        Config("{\"Active\": true, \"SkipInterstitialStep\": 3, \"InterstitialProfilesAndroid\": \"Admob,Nobody\", \"RewardProfilesAndroid\": \"UnityAd\"}");
        Init();
        Engine.Frame();
        Assert.Equal(3, setting.SkipInterstitialStep);
        Assert.Equal(new[] { ProviderID.UnityAd, ProviderID.Admob }, setting.InterstitialAndroid);
        Assert.Equal(new[] { ProviderID.UnityAd }, setting.RewardAndroid);
    }

    [Fact]
    public void Remote_config_is_fetched_cached_and_applied()
    {
        // Semicolons separate providers as commas do, and the given order replaces the profile.
        Config("{\"Active\": true, \"BetweenInterstitialLimited\": 5, \"InterstitialProfilesAndroid\": \"Admob;UnityAd\"}");
        Init();
        Engine.Frame();
        Assert.Equal(5, setting.BetweenInterstitialLimited);
        Assert.Equal(new[] { ProviderID.Admob, ProviderID.UnityAd }, setting.InterstitialAndroid);
        // The parsed config is also kept by RemoteFileSync.
        Assert.Equal(5, RemoteFileSync.Instance.GetData<AdRemoteConfig>().BetweenInterstitialLimited);
    }
}

public class IconAndBannerTests : SceneTest
{
    [Fact]
    public void Icon_ad_retries_a_failed_load_every_sixty_seconds_of_real_time()
    {
        // The icon file does not exist yet, so the first load fails.
        var file = Path.Combine(Path.GetTempPath(), "icon-" + System.Guid.NewGuid() + ".png");
        var setting = ScriptableObject.CreateInstance<AdMediationSetting>();
        // IconAds can be added to at once because serialized lists of a new ScriptableObject start
        // empty rather than null.
        setting.IconAds.Add(new IconAd { ImageUrl = new System.Uri(file).AbsoluteUri, AdUrl = "https://ads.example.com" });
        Engine.RegisterResource("GARLAVIO/AdMediationSetting", setting);
        var image = new GameObject("Icon").AddComponent<IconAdView>().GetComponent<Image>();
        Engine.Frame();
        // The file appears only after the failed attempt, so only a retry can load it.
        File.Copy(Path.Combine(System.AppContext.BaseDirectory, "assets", "icon.png"), file);
        // Scaled time is frozen, so the retry has to count real time to fire.
        Time.timeScale = 0;
        // At 59 seconds no retry has happened; after 60.1 the image is loaded and shown.
        Engine.RunSeconds(59);
        Assert.False(image.enabled);
        Engine.RunSeconds(1.1f);
        Assert.True(image.enabled);
        // The loaded sprite has the width of the asset icon.png, 4 pixels.
        Assert.Equal(4, image.sprite.texture.width);
        File.Delete(file);
    }

    [Theory]
    [InlineData(BannerPostion.Top, -75)]
    [InlineData(BannerPostion.Bottom, 75)]
    public void Banner_fit_shifts_the_content_away_from_the_banner(BannerPostion position, float y)
    {
        Engine.BeginScene();
        new GameObject("Canvas").AddComponent<CanvasScaler>().referenceResolution = new Vector2(720, 1280);
        var content = new GameObject("Content").AddComponent<RectTransform>();
        var fit = new GameObject("Fit").AddComponent<AdmobBannerFit>();
        fit.Position = position;
        fit.ContentRect = content;
        Screen.dpi = 480;
        Engine.EndScene();
        // The content loses 150 units of height and moves half of that away from the banner: down
        // (-75) for a top banner, up (75) for a bottom one.
        Assert.Equal(y, content.anchoredPosition.y);
        Assert.Equal(-150, content.sizeDelta.y);
    }
}
