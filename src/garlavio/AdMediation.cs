using UnityEngine;
using System.Collections.Generic;
using System;
using DG.Tweening;


namespace garlavio
{
	/// <summary>
	/// Scene-persistent singleton that picks among configured providers for each ad type.
	/// </summary>
	public class AdMediation : MonoBehaviour
	{
		private static AdMediation _Instance = null;

		private List<AdProvider> Providers = new List<AdProvider> ();

		#region Component's Events
		void Start ()
		{
			// The first instance to reach Start becomes the singleton and survives scene loads;
			// any later copy destroys its whole GameObject. Instance stays null until this Start
			// runs.
			if (_Instance == null) {
				_Instance = this;
				DontDestroyOnLoad (_Instance);
				OnInitialize ();
			} else {
				
				DestroyImmediate (this.gameObject);
				return;
			}
		
		}
		#endregion


		public static AdMediation Instance {
			get { 
				return _Instance;
			}
		}

		public static void Init ()
		{
			// This only creates the object; the singleton is assigned later, in its Start.
			if (FindObjectOfType<garlavio.AdMediation> () == null) {
				GameObject systemManagerObject = new GameObject ();
				systemManagerObject.name = "AdMediation";
				systemManagerObject.AddComponent<garlavio.AdMediation> ();
			}
		}

		// Check mode test on screen
		private void OnGUI ()
		{
			// Drawn on every GUI pass while TestMode is on, which is the asset's default.
			if (AdMediationSetting.Instance.TestMode) {
				GUIStyle fontstyle = new GUIStyle ();
				fontstyle.fontSize = 20;
				GUI.Label (new Rect (10, 10, 100, 20), "Ads Test Mode...", fontstyle);
			}
		}

		#region Lifecircle

		private OnCompletedReward CompletedRewardCallback;

		private DateTime LastInterstitialTime;

		private DateTime AppLaunchTime;

		private bool _EnableInterstitial;

		public event OnInterstitialResult InterstitialResultListener;

		private bool EnableInterstitial {
			get {
				// Latches true once DelayInterstitial seconds have passed since launch and never
				// turns false again, even if remote config later raises the delay.
				if (!_EnableInterstitial 
				    && Utility.SecondsFrom (AppLaunchTime) >= AdMediationSetting.Instance.DelayInterstitial) {
					_EnableInterstitial = true;
				}
				return _EnableInterstitial;
			}
		}


		#endregion

		/// <summary>
		/// A negative value means the counter has not yet been seeded from SkipInterstitialStep; the
		/// first ShowInterstitial call with skipping on seeds it.
		/// </summary>
		private int skipInterstitialCount = -1;

		#region ad network delegate
		void OnInitialize ()
		{
			// The startup delay is measured from here, not from process start.
			AppLaunchTime = DateTime.Now;
			Providers.AddRange (GetComponents<AdProvider> ());
			foreach (var provider in Providers) {
				if (provider != null) {
					provider.OnInitialize (this);
				}
			}

			// Apply configuration from remote config if enabled
			if (AdMediationSetting.Instance.ActiveRemoteConfig 
				&& Application.platform != RuntimePlatform.WindowsEditor 
				&& Application.platform != RuntimePlatform.OSXEditor) {
				// Editor runs keep the local settings; remote config is only applied on other
				// platforms.
				this.loadRemoteConfigAd ();
			}

			// Log Data
			CLog.Log (this, "Initialized all of ad networks");
		}

		/// <summary>
		/// Load remote ad config
		/// </summary>
		private void loadRemoteConfigAd ()
		{
			// Read cached config
			var cachedConfig = RemoteFileSync.Instance.GetData<AdRemoteConfig> ();
			// The cached copy is applied first so its values hold right away; the fetched one
			// overrides it when it arrives.
			if (cachedConfig != null) {
				applyRemoteConfig (cachedConfig);
			}

			// Try to fetch new config
			var url = AdMediationSetting.Instance.TestMode ? AdMediationSetting.Instance.TestRemoteConfigUrl 
				: AdMediationSetting.Instance.RemoteConfigUrl;
			RemoteFileSync.Instance.FetchData<AdRemoteConfig> (url, config => {
				applyRemoteConfig (config);
			}, 10f);
		}

		/// <summary>
		/// Applies the remote config data to Ad Mediation settings.
		/// </summary>
		/// <param name="config">Config.</param>
		private void applyRemoteConfig (AdRemoteConfig config)
		{
			// Active/ Inactive remote config
			if (config.Active ?? false) {
				// Apply data
				if (config.IsTimeLimited != null) {
					// A config whose Active is null or false changes nothing. Otherwise only
					// fields that carry a value overwrite a setting, and absent ones keep the
					// current value.
					AdMediationSetting.Instance.IsTimeLimited = config.IsTimeLimited.Value;
				}
				if (config.DelayInterstitial != null) {
					AdMediationSetting.Instance.DelayInterstitial = config.DelayInterstitial.Value;
				}
				if (config.BetweenInterstitialLimited != null) {
					AdMediationSetting.Instance.BetweenInterstitialLimited = config.BetweenInterstitialLimited.Value;
				}
				if (config.IsSkipInterstitial != null) {
					AdMediationSetting.Instance.IsSkipInterstitial = config.IsSkipInterstitial.Value;
				}
				if (config.SkipInterstitialStep != null) {
					AdMediationSetting.Instance.SkipInterstitialStep = config.SkipInterstitialStep.Value;
				}
				if (config.InterstitialProfilesAndroid != null) {
					this.convertDataToProfiles (config.InterstitialProfilesAndroid, AdMediationSetting.Instance.InterstitialAndroid);
				}
				if (config.RewardProfilesAndroid != null) {
					this.convertDataToProfiles (config.RewardProfilesAndroid, AdMediationSetting.Instance.RewardAndroid);
				}
				if (config.BannerProfilesAndroid != null) {
					this.convertDataToProfiles (config.BannerProfilesAndroid, AdMediationSetting.Instance.BannerAndroid);
				}
				if (config.InterstitialProfilesIOS != null) {
					this.convertDataToProfiles (config.InterstitialProfilesIOS, AdMediationSetting.Instance.InterstitialIOS);
				}
				if (config.RewardProfilesIOS != null) {
					this.convertDataToProfiles (config.RewardProfilesIOS, AdMediationSetting.Instance.RewardIOS);
				}
				if (config.BannerProfilesIOS != null) {
					this.convertDataToProfiles (config.BannerProfilesIOS, AdMediationSetting.Instance.BannerIOS);
				}
			} 
		}

		/// <summary>
		/// Convert profile data as string to a list of provider ids.
		/// </summary>
		/// <param name="data">Data.</param>
		/// <param name="profile">Profile.</param>
		private void convertDataToProfiles (string data, List<ProviderID> profile) {
			// Commas and semicolons both separate entries and empty entries are dropped, so
			// "A,B;;C" gives three ids. A name that is not a ProviderID leaves the profile as it is.
			var adids = data.Split (new string[] { ",", ";" }, StringSplitOptions.RemoveEmptyEntries);
			var providerIds = new List<ProviderID> ();
			for (int i = 0; i < adids.Length; i++) {
				ProviderID adid;
				if (!Enum.TryParse (adids [i], out adid)) {
					CLog.Warn (this, adids [i] + " is not a provider id");
					return;
				}
				providerIds.Add (adid);
			}
			// Cleared only after every entry has parsed, so a bad entry returns before the existing
			// profile is touched. The same list instance is refilled in place.
			profile.Clear ();
			for (int i = 0; i < providerIds.Count; i++) {
				profile.Add (providerIds [i]);
			}
		}

		// Call by Callers
		public void OnDisplayAd (AdProvider provider, AdType type)
		{
			CLog.Log (this, provider.ID + " provider has displayed " + type);
		}

		public void OnDimissAd (AdProvider provider, AdType type)
		{
			CLog.Log (this, provider.ID + " provider has dismissed " + type);
			
		}

		public void OnCompletedReward (AdProvider provider, bool success)
		{
			// The callback is consumed once; clearing it keeps a repeated completion report from
			// firing it again.
			if (CompletedRewardCallback != null) {
				CompletedRewardCallback.Invoke (success); 
				CompletedRewardCallback = null;
			}
		}
		#endregion

		#region API
		/// <summary>
		/// Shows the interstitial.
		/// </summary>
		public void ShowInterstitial ()
		{
			// check internet connetion
			if (!NetworkUtil.HasNetworkConnection ()) {
				// With no connection the listener gets NoInternet with no provider, and nothing is
				// tried.
				if (InterstitialResultListener != null) {
					InterstitialResultListener.Invoke (ShowAdResult.NoInternet, null);
				}
				return;
			}

			if (AdMediationSetting.Instance.IsTimeLimited) {
				
				// Not enable first interstitial showing on startup OR Delay between interstitial showing
				if (!EnableInterstitial
				    || Utility.SecondsFrom (LastInterstitialTime) < AdMediationSetting.Instance.BetweenInterstitialLimited) {
					// Skips caused by the time limit do not notify InterstitialResultListener.
					CLog.Log (this, "Showing interstitial has been skipped for startup");
					return;
				}
			}

			if (AdMediationSetting.Instance.IsSkipInterstitial) {
				// init skip step
				if (skipInterstitialCount < 0) {
					// The counter is decremented only when an ad is actually shown. At 0 the
					// request is skipped and the counter reset. With step 1 calls go show, skip,
					// show, skip; with step 2 they go show, show, skip; with step 0 every call is
					// skipped.
					skipInterstitialCount = AdMediationSetting.Instance.SkipInterstitialStep;
				}
				if (skipInterstitialCount == 0) {
					skipInterstitialCount = AdMediationSetting.Instance.SkipInterstitialStep;
					CLog.Log (this, "Showing interstitial has been skipped for startup");
					return;
				}
			}
			// Providers are tried in profile order. Ids with no registered provider, or one
			// lacking interstitial support, are skipped with a warning.
			var profile = GetSelectedProviderIds (AdType.Interstitial);
			foreach (var providerId in profile) {
				var provider = FindActiveAdProvider (providerId);
				if (provider == null || !provider.IsSupport (AdType.Interstitial)) {
					CLog.Warn (this, providerId.ToString () + " has not supported Interstitial!");
					continue;
				}
				if (provider.IsInterstitialReady) {
					// ShowUp is reported right after the show call, not when the ad closes.
					LastInterstitialTime = DateTime.Now;
					skipInterstitialCount--;
					provider.ShowInterstitial ();
					if (InterstitialResultListener != null) {
						InterstitialResultListener.Invoke (ShowAdResult.ShowUp, providerId);
					}
					return;
				}
			}
			// Reached when no provider in the profile had an interstitial ready.
			if (InterstitialResultListener != null) {
				InterstitialResultListener.Invoke (ShowAdResult.NoAds, null);
			}
		}

		/// <summary>
		/// Shows the banner.
		/// </summary>
		public void ShowBanner (BannerPostion postion)
		{
			var profile = GetSelectedProviderIds (AdType.Banner);
			foreach (var providerId in profile) {
				var provider = FindActiveAdProvider (providerId);
				if (provider == null || !provider.IsSupport (AdType.Banner)) {
					CLog.Warn (this, providerId.ToString () + " has not supported Banner!");
					continue;
				}
				// The first supporting provider gets the banner; it is not checked for readiness.
				provider.ShowBanner (postion);
				break;
			}
		}

		/// <summary>
		/// Hides the banner.
		/// </summary>
		public void HideBanner ()
		{
			var profile = GetSelectedProviderIds (AdType.Banner);
			// Every provider in the profile is checked, so a banner shown by any of them gets
			// hidden.
			foreach (var providerId in profile) {
				var provider = FindActiveAdProvider (providerId);
				if (provider == null || !provider.IsSupport (AdType.Banner)) {
					CLog.Warn (this, providerId.ToString () + " has not supported Banner!");
					continue;
				}
				if (provider.IsShowingBanner ()) {
					provider.HideBanner ();
				}
			}
		}

		/// <summary>
		/// Show Reward Ad
		/// </summary>
		/// <param name="callback">call back on completed reward video and determine.</param>
		public bool ShowReward (OnCompletedReward callback)
		{
			var profile = GetSelectedProviderIds (AdType.Rewarded);
			foreach (var providerId in profile) {
				var provider = FindActiveAdProvider (providerId);
				if (provider == null || !provider.IsSupport (AdType.Rewarded)) {
					CLog.Warn (this, providerId.ToString () + " has not supported Reward!");
					continue;
				}
				// The callback is stored only when an ad is shown; a later successful call
				// replaces an earlier callback that has not completed yet.
				if (provider.IsRewardReady) {
					provider.ShowReward ();
					CompletedRewardCallback = callback;
				
					return true;
				}
			}
			return false;
		}

		/// <returns>The selected provider identifiers.</returns>
		/// <param name="type">Type.</param>
		private List<ProviderID> GetSelectedProviderIds (AdType type)
		{
			// The iOS profile lists are read on iOS and the Android ones elsewhere; any other
			// AdType yields null.
			List<ProviderID> profile = null;
			var iOS = Application.platform == RuntimePlatform.IPhonePlayer;

			// Query ad mode according to platform
			if (type == AdType.Interstitial) {
				profile = iOS ? AdMediationSetting.Instance.InterstitialIOS : AdMediationSetting.Instance.InterstitialAndroid;
			} else if (type == AdType.Rewarded) {
				profile = iOS ? AdMediationSetting.Instance.RewardIOS : AdMediationSetting.Instance.RewardAndroid;
			} else if (type == AdType.Banner) {
				profile = iOS ? AdMediationSetting.Instance.BannerIOS : AdMediationSetting.Instance.BannerAndroid;
			}
			if (profile == null) {
				CLog.Err (this, "Please add Ad Provider to profiles for reward");
			}
			return profile;
		}

		public AdProvider FindActiveAdProvider (ProviderID idProvider)
		{
			AdProvider result = null;
			// Returns the first provider with a matching ID, or null when none matches.
			foreach (var provider in Providers) {
				if (provider.ID == idProvider) {
					result = provider;
					break;
				}
			}
			return result;
		}

		#endregion
	}
}
