// Stands in for the game's Android plugin and the ad service behind it: once started, the banner,
// the interstitial and the rewarded video report loaded; showing one plays it through at once.
using System;
using com.unity3d.player;

namespace org.lanbevio.sdk.google.ads
{
	public class GoogleAdmobHelper
	{
		static GoogleAdmobHelper sInstance;
		string mReceiver;

		public static GoogleAdmobHelper getInstance()
		{
			return sInstance ?? (sInstance = new GoogleAdmobHelper());
		}

		void Send(string method, string message)
		{
			UnityPlayer.UnitySendMessage(mReceiver, method, message);
		}

		public void startFromCSharp(string receiver)
		{
			mReceiver = receiver;
			Send("OnBannerAdLoaded", "true");
			Send("OnInterstitialAdLoaded", "true");
			Send("OnRewardedVideoAdLoaded", "true");
		}

		public void bannerAdShow() { Console.WriteLine("[plugin:ads] banner shown"); }

		public void bannerAdHide() { Console.WriteLine("[plugin:ads] banner hidden"); }

		public void interstitialAdShow()
		{
			Console.WriteLine("[plugin:ads] interstitial shown");
			Send("OnInterstitialAdClosed", "");
			Send("OnInterstitialAdLoaded", "true");
		}

		public void interstitialAdHide() { }

		public void rewardedVideoAdShow()
		{
			Console.WriteLine("[plugin:ads] rewarded video shown");
			Send("OnRewardedVideoAdOpened", "");
			Send("OnRewardedVideoStarted", "");
			Send("OnRewarded", "rewarded_video,coin,1");
			Send("OnRewardedVideoCompleted", "");
			Send("OnRewardedVideoAdClosed", "");
			Send("OnRewardedVideoAdLoaded", "true");
		}

		public void rewardedVideoAdHide() { }
	}
}
