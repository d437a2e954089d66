/*
 * Gives one shared Android ad helper. Each banner, interstitial and rewarded-video show or hide
 * call runs the SdkHelperAndroid base version first and then passes a camel-case Java method name
 * to CallJava.
 */
using UnityEngine;

namespace GameSdk
{
	public class SdkHelperGoogleAdmobAndroid: SdkHelperAndroid  {
		/// <summary>
		/// Created on the first GetInstance call; the public constructor does not stop other
		/// instances.
		/// </summary>
		private static SdkHelperGoogleAdmobAndroid _instance = null;

		public SdkHelperGoogleAdmobAndroid () {
		}

		public static SdkHelperGoogleAdmobAndroid GetInstance() {
			if (_instance == null) {
				_instance = new SdkHelperGoogleAdmobAndroid ();
			}
			return _instance;
		}

		// Each call keeps the base class's ready-flag handling, then asks the Java helper.
		public override void BannerAdShow () {
			base.BannerAdShow ();
			CallJava ("bannerAdShow");
		}

		public override void BannerAdHide () {
			base.BannerAdHide ();
			CallJava ("bannerAdHide");
		}

		public override void InterstitialAdShow () {
			base.InterstitialAdShow ();
			CallJava ("interstitialAdShow");
		}

		public override void InterstitialAdHide () {
			base.InterstitialAdHide ();
			CallJava ("interstitialAdHide");
		}

		public override void RewardedVideoAdShow () {
			base.RewardedVideoAdShow ();
			CallJava ("rewardedVideoAdShow");
		}

		public override void RewardedVideoAdHide () {
			base.RewardedVideoAdHide ();
			CallJava ("rewardedVideoAdHide");
		}
	}
}
