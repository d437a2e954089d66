/*
 * Checks billing and ad rules by feeding listener messages, as a name and a text payload, to a
 * game booted inside the test process, then reading the player, the billing client and AdManager
 * directly. The tests share static singletons, so the class sits in the "GameStatics" xUnit
 * collection, whose tests do not run in parallel. ResetBilling sets a known state of ads on and
 * billing ready. Tests that break billing call it again at their end so later tests start ready.
 */
using GameSdk;
using org.lanbevio.sdk.google.billing;
using UnityEngine;
using Xunit;

/// <summary>
/// Remove-ads billing answers, and the rules under the plugin's messages: PlatformMessageListener's
/// parsing, the billing client's readiness and AdManager's rewarded-video ids and failure paths.
/// These run on the game booted in the test process, since they need calls no command makes.
/// </summary>
[Collection("GameStatics")]
public class PluginRulesTests
{
	/// <summary>
	/// This looks up the player singleton on each access, so it reflects the player after every
	/// Boot.
	/// </summary>
	static dPlayer Player { get { return DataManager.GetInstance().GetPlayer(); } }

	/// <summary>
	/// Ads on, billing set up and the owned-purchase query answered, the menu showing.
	/// </summary>
	static void ResetBilling()
	{
		InProcessGame.Boot();
		Player.SetAdsShowEnable(true);
		// Billing needs both the setup message and the purchase-query message before it is ready.
		// The empty query payload leaves no owned purchases, so ads stay on.
		InProcessGame.Message("OnBillingSetupFinished", "true");
		InProcessGame.Message("OnQueryPurchasesFinished", "");
		InProcessGame.Run("wait 0.1");
	}

	[Fact]
	public void RemoveAds_PaidAnswerTurnsAdsOffAndHidesTheBannerAndButton()
	{
		ResetBilling();
		// The paid answer is switched on only around the click and then back off, so later tests
		// get the unpaid default.
		GoogleIabHelper.AnswerPaidForTests(true);
		string s = InProcessGame.Run("click ads", "wait 0.1", "screen");
		GoogleIabHelper.AnswerPaidForTests(false);
		Assert.Contains("[plugin:billing] purchase 001: 001", s);
		Assert.Contains("[plugin:ads] banner hidden", s);
		Assert.DoesNotContain("ads [button]", s);
		Assert.Contains("desc \"" + Data.Text("purchase.PURCHASE_SUCCESS") + "\"", s);
		Assert.False(Player.GetAdsShowEnable());
		Assert.DoesNotContain("UITipsView", InProcessGame.Run("click tips_ok", "screen"));
	}

	[Fact]
	public void RemoveAds_WhileBillingIsDisconnectedTheButtonShowsTheInitFailedTip()
	{
		ResetBilling();
		// Once disconnected, the click makes no billing request and shows the init-failed tip
		// instead.
		InProcessGame.Message("OnBillingServiceDisconnected", "");
		string s = InProcessGame.Run("click ads", "wait 0.1", "screen");
		Assert.DoesNotContain("[plugin:billing]", s);
		Assert.Contains("desc \"" + Data.Text("purchase.INIT_FAILED") + "\"", s);
		Assert.DoesNotContain("UITipsView", InProcessGame.Run("click tips_ok", "screen"));
		ResetBilling();
	}

	[Fact]
	public void Listener_ReadsNonBoolTextAsFalseNullAsAFailedQueryAndNamedStatuses()
	{
		ResetBilling();
		// A payload that is not boolean text, like "yes", counts as not loaded. "True" counts as
		// loaded.
		InProcessGame.Message("OnRewardedVideoAdLoaded", "yes");
		Assert.False(AdManager.GetInstance().RewardedVideoAdReady());
		InProcessGame.Message("OnRewardedVideoAdLoaded", "True");
		Assert.True(AdManager.GetInstance().RewardedVideoAdReady());

		// The text "null" is treated as a failed query and drops readiness.
		InProcessGame.Message("OnQueryPurchasesFinished", "null");
		Assert.False(AdManager.sSdkGoogleBillingClient.IsReady());
		// The payload is a comma-separated list of owned ids. Because it includes 001, ads are
		// switched off.
		InProcessGame.Message("OnQueryPurchasesFinished", "002,001");
		Assert.True(AdManager.sSdkGoogleBillingClient.CheckPurchase("001"));
		Assert.False(Player.GetAdsShowEnable());

		foreach (string status in new string[] { "USER_CANCELED", "ITEM_ALREADY_OWNED", "UNKNOW" })
		{
			Assert.Contains("OnPurchasesUpdated " + status, InProcessGame.Message("OnPurchasesUpdated", status));
		}
		// A payload that is not a status name is reported as OK.
		Assert.Contains("OnPurchasesUpdated OK", InProcessGame.Message("OnPurchasesUpdated", "003"));
		InProcessGame.Run("click tips_ok");
		ResetBilling();
	}

	[Fact]
	public void BillingClient_IsReadyAfterSetupAndQueryInEitherOrderAndReportsUnknowBeforeTheQuery()
	{
		InProcessGame.Boot();
		var codes = new System.Collections.Generic.List<bool>();
		// Only PURCHASE results are collected. By the end, exactly one has arrived across both
		// clients, and it is false.
		GameGlobal.IAPStateListener listen = (type, ok) => { if (type == IAP_TYPE.PURCHASE) codes.Add(ok); };
		GameGlobal.RegisterIAPStateListener(listen);

		var first = new SdkHelperGoogleBillingClient();
		first.Init("no.such.Class", PlatformMessageListener.OBJ_NAME, AdManager.GetInstance());
		first.OnPurchasesUpdated(SdkHelperGoogleBillingClient.RESPONSE_CODE.OK, new string[] { "001" });
		first.OnBillingSetupFinished(true);
		// Setup alone is not enough. Readiness also needs a successful query.
		Assert.False(first.IsReady());
		first.OnQueryPurchasesFinished(true, new string[] { "001" });
		Assert.True(first.IsReady());
		first.OnQueryPurchasesFinished(false, null);
		// A failed query drops readiness but keeps the purchases already known, so 001 still
		// checks as bought.
		Assert.False(first.IsReady());
		Assert.True(first.CheckPurchase("001"));

		var second = new SdkHelperGoogleBillingClient();
		second.Init("no.such.Class", PlatformMessageListener.OBJ_NAME, AdManager.GetInstance());
		// Here the query comes first, with one empty id, and readiness follows only once setup
		// also finishes.
		second.OnQueryPurchasesFinished(true, new string[] { "" });
		Assert.False(second.IsReady());
		second.OnBillingSetupFinished(true);
		Assert.True(second.IsReady());

		GameGlobal.UnRegisterIAPStateListener(listen);
		Assert.Equal(new bool[] { false }, codes.ToArray());
	}

	class RewardListener : IRewardVideoAdListener
	{
		/// <summary>
		/// An Id of -1 means AdManager has not yet assigned one. Failed and Rewarded count
		/// callbacks.
		/// </summary>
		public int Id = -1, Failed, Rewarded;
		public void SetRewardVideoAdId(int id) { Id = id; }
		public int GetRewardVideoAdId() { return Id; }
		public void OnRewardVideoAdFailed() { Failed++; }
		public void OnRewardVideoAdCompleted() { }
		public void OnRewardVideoAdRewarded() { Rewarded++; }
		public void OnRewardVideoAdClosed() { }
	}

	class InterstitialListener : IInterstitialVideoAdListener
	{
		public int Failed;
		public void OnInterstitialAdFailed() { Failed++; }
		public void OnInterstitialAdClosed() { }
	}

	[Fact]
	public void AdManager_GivesEachShownVideoANewIdAndFailsAtOnceWhenNothingIsReady()
	{
		InProcessGame.Boot();
		AdManager ads = AdManager.GetInstance();
		var a = new RewardListener();
		var b = new RewardListener();
		InProcessGame.Message("OnRewardedVideoAdLoaded", "true");
		int idA = ads.RewardedVideoAdShow(a);
		// Each show uses up the loaded video, so a fresh loaded message is needed before the
		// second show. Its id is one more than the first.
		InProcessGame.Message("OnRewardedVideoAdLoaded", "true");
		int idB = ads.RewardedVideoAdShow(b);
		Assert.True(idA > 0);
		Assert.Equal(idA + 1, idB);
		Assert.Equal(idB, b.Id);

		var c = new RewardListener();
		// Nothing is loaded after b's show, so the call returns -1 and fails the listener at once.
		Assert.Equal(-1, ads.RewardedVideoAdShow(c));
		Assert.Equal(1, c.Failed);
		ads.RewardedAdOnRewarded();
		// After the failed show, a reward callback reaches neither b nor c.
		Assert.Equal(0, b.Rewarded + c.Rewarded);

		var i = new InterstitialListener();
		// With the interstitial reported as not loaded, showing one fails straight away.
		AdManager.sSdkGoogleAdmob.OnInterstitialAdLoaded(false, 0);
		ads.InterstitialAdShow(i);
		Assert.Equal(1, i.Failed);
		InProcessGame.Run("wait 0.2");
	}
}
