using System;
using System.Collections.Generic;
using System.IO;
using garlavio;
using garlavio.pooling;
using UnityEngine;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    /// <summary>
    /// Scene "samples": the framework's sample scripts on their objects, AdMediation with the
    /// ad-network stand-in, an IconAdView and an AdmobBannerFit.
    /// </summary>
    public static class SamplesScene
    {
        /// <summary>A file of the player's assets folder, as a file:// url of this machine.</summary>
        public static string AssetUrl(string file) => new Uri(Path.Combine(AppContext.BaseDirectory, "assets", file)).AbsoluteUri;

        public static void Load()
        {
            Engine.RegisterResource("GARLAVIO/Builder", ScriptableObject.CreateInstance<Builder>().Set("_debug", true));
            var ads = ScriptableObject.CreateInstance<AdMediationSetting>();
            ads.ActiveRemoteConfig = true;
            ads.RemoteConfigUrl = ads.TestRemoteConfigUrl = AssetUrl("remote-config.json");
            ads.InterstitialAndroid = new List<ProviderID> { ProviderID.Admob, ProviderID.UnityAd };
            ads.RewardAndroid = new List<ProviderID> { ProviderID.UnityAd, ProviderID.Admob };
            ads.BannerAndroid = new List<ProviderID> { ProviderID.Admob };
            ads.IconAds.Add(new IconAd { Id = "icon", ImageUrl = AssetUrl("icon.png"), AdUrl = "https://ads.example.com/app" });
            Engine.RegisterResource("GARLAVIO/AdMediationSetting", ads);

            Engine.BuildingAssets = true;
            var bullet1 = Obj("Bullet1");
            bullet1.AddComponent<MyBullet>();
            var bullet2 = Obj("Bullet2");
            bullet2.AddComponent<MyBullet>();
            Engine.BuildingAssets = false;

            Engine.BeginScene();
            Obj("Main Camera", null, 0, 1).AddComponent<Camera>();
            var adMediation = Obj("AdMediation");
            adMediation.AddComponent<AdMediation>();
            adMediation.AddComponent<TestAdProvider>().Provider = ProviderID.Admob;
            adMediation.AddComponent<TestAdProvider>().Provider = ProviderID.UnityAd;
            Obj("MessageDispatcherSample").AddComponent<MessageDispatcherSample>();
            Obj("PriorityMessageSample").AddComponent<PriorityMessageSample>();
            Obj("ExampleEventBus").AddComponent<ExampleEventBus>();
            Obj("TestGameScore").AddComponent<TestGameScore>();
            var weapon = Obj("Weapon", null, 0, -2).AddComponent<MyWeapon>();
            weapon.BulletPrefab1 = bullet1;
            weapon.BulletPrefab2 = bullet2;
            Obj("Rotator", null, -3, 0).AddComponent<RotateBehaviour>().RotationAmount = new Vector3(0, 0, 90);
            Obj("Looker", null, 3, 0).AddComponent<LookAtBehaviour>().Target = Obj("LookTarget", null, 3, 4).transform;
            Obj("Billboard", null, 5, 0).AddComponent<LookAtCameraBehaviour>();
            var scroller = Obj("Scroller", null, 0, 3);
            scroller.AddComponent<Renderer>().sharedMaterials = new[] { new Material { name = "Scroll" } };
            scroller.AddComponent<ScrollBehaviour>();

            var canvas = Ui("Canvas", null, true);
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(720, 1280);
            Ui("IconAd", canvas.transform).AddComponent<IconAdView>();
            var content = Ui("Content", canvas.transform, true);
            Text("ContentText", content.transform, "Content");
            var fit = Ui("BannerFit", canvas.transform).AddComponent<AdmobBannerFit>();
            fit.Position = BannerPostion.Bottom;
            fit.ContentRect = (RectTransform)content.transform;
            Engine.EndScene();
            AdMediation.Init();
        }
    }

    /// <summary>The ads commands: they call AdMediation.Instance and print what comes back.</summary>
    public static class AdsCommands
    {
        static AdMediation listening;

        public static void Execute(string arg)
        {
            var ads = AdMediation.Instance;
            if (ads == null)
            {
                Engine.Print("AdMediation has not initialized (scene samples, after its first frame)");
                return;
            }
            if (listening != ads)
            {
                listening = ads;
                ads.InterstitialResultListener += (result, provider) => Engine.Print("interstitial: " + result + (provider == null ? "" : " by " + provider));
            }
            var words = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (words.Length > 0 ? words[0] : "")
            {
                case "interstitial": ads.ShowInterstitial(); break;
                case "banner" when words.Length > 1 && Enum.TryParse<BannerPostion>(words[1], true, out var position): ads.ShowBanner(position); break;
                case "hide": ads.HideBanner(); break;
                case "reward":
                    Engine.Print("reward shown: " + ads.ShowReward(success => Engine.Print("reward completed: " + success)));
                    break;
                default: Engine.Print("usage: ads interstitial | banner Top|Bottom | hide | reward"); return;
            }
            Engine.Frame();
        }
    }
}
