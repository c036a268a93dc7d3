/*
 * Each field mirrors a remote setting as a nullable. AdMediation copies only the non-null values,
 * and only when Active is true. Profile strings hold provider ids separated by commas or
 * semicolons.
 */
namespace garlavio
{
	public class AdRemoteConfig
	{
		public bool? Active;
		public bool? IsTimeLimited;
		public float? DelayInterstitial;
		public float? BetweenInterstitialLimited;
		public bool? IsSkipInterstitial = true;
		public int? SkipInterstitialStep;
		public string InterstitialProfilesAndroid;
		public string RewardProfilesAndroid;
		public string BannerProfilesAndroid;
		public string InterstitialProfilesIOS;
		public string RewardProfilesIOS;
		public string BannerProfilesIOS;
	}
}
