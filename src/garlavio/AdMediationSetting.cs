/*
 * Holds the ad settings in a ScriptableObject singleton that is created on first use. The settings
 * are network flags and ids, lists of provider ids for each platform and ad type, icon ads, and
 * timing rules for interstitials. The fields are public so AdMediation can read them and overwrite
 * them from remote config at runtime, which changes the one shared instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace garlavio
{
	public  class AdMediationSetting : ScriptableObject
	{
		static private AdMediationSetting instance;

		#region Ad Network Setting
		[SerializeField]
		public bool IsAdmobActived;
		[SerializeField]
		public string AdmobIOSIntertitial;
		[SerializeField]
		public string AdmobIOSBanner;
		[SerializeField]
		public string AdmobAndroidIntertitial;
		[SerializeField]
		public string AdmobAndroidBanner;

		[SerializeField]
		public bool IsChartBoostActived;

		[SerializeField]
		public bool IsUnityAdActived;
		[SerializeField]
		public string UnityAdIdIOS;
		[SerializeField]
		public string UnityAdIdAndroid;

		[SerializeField]
		public bool IsVungleActived;
		[SerializeField]
		public string VungleAndroidAppId;
		[SerializeField]
		public string VungleIOSAppId;
		#endregion

		#region Ad Profiles

		/// <summary>
		/// AdMediation walks each list in order and uses the first provider that is ready. Remote
		/// config may replace a list's contents, but it refills the same list instance.
		/// </summary>
		[SerializeField]
		public List<ProviderID> InterstitialIOS = new List<ProviderID> ();
		[SerializeField]
		public List<ProviderID> RewardIOS = new List<ProviderID> ();
		[SerializeField]
		public List<ProviderID> BannerIOS = new List<ProviderID> ();

		[SerializeField]
		public List<ProviderID> InterstitialAndroid = new List<ProviderID> ();
		[SerializeField]
		public List<ProviderID> RewardAndroid = new List<ProviderID> ();
		[SerializeField]
		public List<ProviderID> BannerAndroid = new List<ProviderID> ();
		#endregion

		#region Icon Ad Profile
		[SerializeField]
		public List<IconAd> IconAds = new List<IconAd> ();
		#endregion
		/// <summary>
		/// The delay request fail.
		/// </summary>
		[SerializeField]
		public float DelayRequestFail = 30;
		/// <summary>
		/// The interstitial time out.
		/// </summary>
		[SerializeField]
		public float InterstitialTimeOut = 60f;

		/// <summary>
		/// When this is on, an interstitial needs DelayInterstitial seconds since launch and
		/// BetweenInterstitialLimited seconds since the last interstitial shown.
		/// </summary>
		[SerializeField]
		public bool IsTimeLimited;
		/// <summary>
		/// The delay interstitial.
		/// </summary>
		[SerializeField]
		public float DelayInterstitial = 60;

		[SerializeField]
		public float BetweenInterstitialLimited = 90;
		[SerializeField]
		public bool IsSkipInterstitial = true;
		/// <summary>
		/// With IsSkipInterstitial on, a step of 1 alternates. The first request shows and drops
		/// the counter to 0, the next is skipped and resets it to 1, and so on.
		/// </summary>
		[SerializeField]
		public int SkipInterstitialStep = 1;


		[SerializeField]
		public bool ActiveRemoteConfig;
		/// <summary>
		/// The remote config URL.
		/// </summary>
		[SerializeField]
		public string RemoteConfigUrl = string.Empty;

		[SerializeField]
		public string TestRemoteConfigUrl = string.Empty;

		[SerializeField]
		public bool TestMode = true;

		#region instance and singleton
		/// <summary>
		/// Built by Utility.CreateInstanceForSetting on first access and cached in the static field
		/// after that.
		/// </summary>
		static public AdMediationSetting Instance
		{
			get
			{			
				if (instance == null)
				{
					instance = Utility.CreateInstanceForSetting<AdMediationSetting> ();
				}
				return instance;
			}
		}

		/// <summary>
		/// Reads only the Android profile on every platform, and a null list counts as inactive.
		/// </summary>
		public bool IsActiveInterstitial (ProviderID network)
		{
			return InterstitialAndroid != null && InterstitialAndroid.Contains (network);

		}

		public bool IsActiveReward (ProviderID network)
		{
			return RewardAndroid != null && RewardAndroid.Contains (network);
		}

		public bool IsActiveBanner (ProviderID network)
		{
			return BannerAndroid != null && BannerAndroid.Contains (network);
		}
		#endregion
	}
}
