/*
 * Shrinks a content RectTransform so a banner fits above or below it. It does this by converting
 * an estimated banner height in screen pixels into canvas reference units. The size is computed in
 * Awake, and again on every rect dimension change once a CanvasScaler has been found.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace garlavio
{
	/// <summary>
	/// Admob banner fit.
	/// </summary>
	public class AdmobBannerFit : UIBehaviour
	{
		private CanvasScaler canvasScaler;
		public BannerPostion Position;
		public RectTransform ContentRect;
		public int MinHeight = 150;

		private float DPI {
			get { 
				return Screen.dpi;
			}
		}

		private float SmartAdHeight {
			get { 
				// Picks 32, 50 or 90 points from the screen density alone.
				if (DPI <= 400f) {
					return 32f;
				} else if (DPI > 400f && DPI <= 720f) {
					return 50f;
				} 
				return 90f;
			}
		}

		private bool IsLandscape {
			get { 
				if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft 
				    || Input.deviceOrientation == DeviceOrientation.LandscapeRight) {
					return true;
				}
				return false;
			}
		}

		private float CanvasHeight {
			get { 
				return canvasScaler.referenceResolution.y;
			}
		}

		protected override void Awake ()
		{
			base.Awake ();
			canvasScaler = FindObjectOfType<CanvasScaler> ();
			updateDimension ();
		}

		private void updateDimension ()
		{
			// Calculate admob height
			var adHeight = SmartAdHeight * (DPI / 160);
			// The estimate is points scaled by dpi/160, then raised to MinHeight. At 320 dpi, 32 *
			// 2 = 64 is raised to 150.
			if (adHeight < MinHeight) {
				adHeight = MinHeight;
			}
			// Calculate admob ui height
			var hUI = adHeight * CanvasHeight 
				/ (IsLandscape ? Screen.width : Screen.height);
			
			CLog.Log (this, "hCanvas " + hUI);
			// Apply height for target Content Rect
			if (ContentRect != null) {
				var sizeDelta = ContentRect.sizeDelta;
				// A negative y makes the rect that much shorter than its anchors span, which
				// leaves room for the banner.
				sizeDelta.y = -hUI;
				ContentRect.sizeDelta = sizeDelta;

				// Set anchor of content according to BannerPosition
				var anchor = ContentRect.anchoredPosition;
				// Shifting by half the shrink moves the rect away from the banner's edge: down for
				// a top banner, up otherwise.
				anchor.y = Position == BannerPostion.Top ? sizeDelta.y / 2 : -sizeDelta.y / 2;
				ContentRect.anchoredPosition = anchor;
			}
		}


		protected override void OnRectTransformDimensionsChange ()
		{
			base.OnRectTransformDimensionsChange ();
			if (canvasScaler != null) {
				updateDimension ();
			}

		}
	}
}
