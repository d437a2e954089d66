// Stands in for the game's Android plugin and the billing service behind it: once started, setup
// finishes and the owned-purchase query finds nothing. A purchase answers unpaid (USER_CANCELED);
// only a test's own call makes it answer with the sku bought.
using System;
using com.unity3d.player;

namespace org.lanbevio.sdk.google.billing
{
	public class GoogleIabHelper
	{
		static GoogleIabHelper sInstance;
		static bool sTestPaid;
		string mReceiver;

		public static GoogleIabHelper getInstance()
		{
			return sInstance ?? (sInstance = new GoogleIabHelper());
		}

		/// <summary>
		/// For tests only: purchases from now on answer with the sku bought.
		/// </summary>
		public static void AnswerPaidForTests(bool paid)
		{
			sTestPaid = paid;
		}

		public void startFromCSharp(string receiver)
		{
			mReceiver = receiver;
			UnityPlayer.UnitySendMessage(mReceiver, "OnBillingSetupFinished", "true");
			UnityPlayer.UnitySendMessage(mReceiver, "OnQueryPurchasesFinished", "");
		}

		public void doBillingInApp(string sku)
		{
			string answer = sTestPaid ? sku : "USER_CANCELED";
			Console.WriteLine("[plugin:billing] purchase {0}: {1}", sku, answer);
			UnityPlayer.UnitySendMessage(mReceiver, "OnPurchasesUpdated", answer);
		}
	}
}
