/*
 * Shows one icon ad from AdMediationSetting.IconAds, chosen by IconAdIndex, as a button image. The
 * image stays hidden until its texture downloads, then shows as a sprite, and a click opens the ad
 * link. A failed download retries after 60 seconds of real time, with no limit on retries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Assertions;

namespace garlavio
{

	[System.Serializable]
	public class IconAd
	{
		public string Id;
		public string ImageUrl;
		public string AdUrl;
	}

	/// <summary>
	/// AdMob Icon Ad View
	/// </summary>
	[RequireComponent (typeof(Image))]
	[RequireComponent (typeof(Button))]
	public class IconAdView : MonoBehaviour
	{
		[HideInInspector]
		public int IconAdIndex;

		public UnityEvent LoadAdsListener;
		public UnityEvent ClickedAdsListener;

		private Image TargetImage;
		private Button TargetButton;

		private IconAd IconAd {
			get { 
				// Read on every use, so IconAdIndex must stay within IconAds or the list indexer
				// throws.
				return AdMediationSetting.Instance.IconAds[IconAdIndex];
			}
		}

		private void Awake ()
		{
			TargetImage = GetComponent <Image> ();
			TargetButton = GetComponent <Button> ();

			TargetButton.onClick.AddListener (handleOnClicked);
		}

		private void handleOnClicked ()
		{
			Application.OpenURL (IconAd.AdUrl);
			ClickedAdsListener.Invoke ();
		}



		// Use this for initialization
		void Start ()
		{
			StartCoroutine (loadAds ());
		}



		IEnumerator loadAds ()
		{
			// Invisible target image
			TargetImage.enabled = false;
			// Load image from ad url
			WWW www = new WWW(IconAd.ImageUrl);
			yield return www;

			// no error
			if (www.error == null) {
				TargetImage.enabled = true;
				// loads texture into a sprite
				TargetImage.sprite = Sprite.Create (www.texture, new Rect (0, 0, www.texture.width, www.texture.height), new Vector2 (0.5f, 0.5f));
				LoadAdsListener.Invoke ();
			} else {
				// Occur error, try to load after 60s
				StartCoroutine (TryToLoadLater ());
			}
			www.Dispose ();
		}

		IEnumerator TryToLoadLater ()
		{
			// A real-time wait keeps the retry running even when Time.timeScale is zero.
			yield return new WaitForSecondsRealtime (60);
			StartCoroutine (loadAds ());
		}
	}
}
