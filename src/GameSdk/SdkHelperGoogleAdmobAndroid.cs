using UnityEngine;

namespace GameSdk
{
	public class SdkHelperGoogleAdmobAndroid: SdkHelperAndroid  {
		private static SdkHelperGoogleAdmobAndroid _instance = null;

		public SdkHelperGoogleAdmobAndroid () {
		}

		public static SdkHelperGoogleAdmobAndroid GetInstance() {
			if (_instance == null) {
				_instance = new SdkHelperGoogleAdmobAndroid ();
			}
			return _instance;
		}

		// Each call keeps the base class's ready-flag handling, then asks the Java helper when the
		// bridge was made.
		public override void BannerAdShow () {
			base.BannerAdShow ();
			if (mJo != null) {
				mJo.Call ("bannerAdShow");
			}
		}

		public override void BannerAdHide () {
			base.BannerAdHide ();
			if (mJo != null) {
				mJo.Call ("bannerAdHide");
			}
		}

		public override void InterstitialAdShow () {
			base.InterstitialAdShow ();
			if (mJo != null) {
				mJo.Call ("interstitialAdShow");
			}
		}

		public override void InterstitialAdHide () {
			base.InterstitialAdHide ();
			if (mJo != null) {
				mJo.Call ("interstitialAdHide");
			}
		}

		public override void RewardedVideoAdShow () {
			base.RewardedVideoAdShow ();
			if (mJo != null) {
				mJo.Call ("rewardedVideoAdShow");
			}
		}

		public override void RewardedVideoAdHide () {
			base.RewardedVideoAdHide ();
			if (mJo != null) {
				mJo.Call ("rewardedVideoAdHide");
			}
		}
	}
}
