/*
 * Base class for one ad network component. AdMediation collects these from its own GameObject and
 * calls OnInitialize on each. Before asking a provider to show an ad, AdMediation checks IsSupport
 * and readiness. Every default here reports unsupported or not ready and shows nothing, so
 * subclasses override what their network offers.
 */
using UnityEngine;

namespace garlavio
{
	public abstract class AdProvider : MonoBehaviour
	{
		protected AdMediation Manager;
		public abstract ProviderID ID
		{ get; }

		/// <summary>
		/// Set to "Unknow" by OnInitialize and replaced by the timeout and failure report helpers.
		/// </summary>
		public string InterstitialStatus { get; private set; }


		protected void ReportInterstitialTimeOut ()
		{
			InterstitialStatus = "Time out";
			
		}

		protected void ReportInterstitialFailedToLoad (string error)
		{
			InterstitialStatus = "Error:" + error;
		}

		#region public API 
		public virtual void OnInitialize (AdMediation Manager)
		{
			this.Manager = Manager;
			InterstitialStatus = "Unknow";
		}

		public virtual bool IsSupport (AdType adType)
		{
			return false;
		}

		public virtual bool IsInterstitialReady
		{
			get {
				return false;
			}
		}

		public virtual void ShowInterstitial ()
		{
			
		}

		public virtual void ShowBanner (BannerPostion position)
		{
			
		}

		public virtual bool IsShowingBanner ()
		{
			return false;
		}

		public virtual void HideBanner ()
		{
			
		}

		public virtual bool IsRewardReady
		{
			get {
				return false;
			}
		}

		public virtual void ShowReward ()
		{
			
		}
		#endregion
	}

}
