/*
 * Tracks Google billing readiness for an Android bridge: setup and purchase-query callbacks each
 * record their outcome, and the AdManager hears of success only once both have succeeded.
 * Purchased ids kept from the query answer CheckPurchase lookups, and DoBillingInApp passes a
 * purchase request to the base class's mJo object only when ready.
 */
using UnityEngine;

namespace GameSdk
{
	public class SdkHelperGoogleBillingClient: SdkHelperAndroid  {
		public enum RESPONSE_CODE
		{
			LOAD_OK = 0,
			OK = 1,
			NULL,
			USER_CANCELED,
			ITEM_ALREADY_OWNED,
			UNKNOW
		};
		private enum BILLING_ST
		{
			NOT_INIT = 0,
			INIT_FAILED,
			INIT_SUCCESSED,
		}

		private static SdkHelperGoogleBillingClient _instance = null;
		private BILLING_ST   mState;
		private string[] mPurchases;
		private bool mPurchasesInitOk;

		public SdkHelperGoogleBillingClient () {
		}
		
		public static SdkHelperGoogleBillingClient GetInstance() {
			if (_instance == null) {
				_instance = new SdkHelperGoogleBillingClient ();
			}
			return _instance;
		}
		
		public override bool Init (string classPath, string cSharpClassName, AdManager adMgr) {
			if (! base.Init (classPath, cSharpClassName, adMgr)) {
				return false;
			}
			Debug.LogWarningFormat ("SdkHelperGoogleBillingClient.Init");
			mState = BILLING_ST.NOT_INIT;
			mPurchases = null;
			return true;
		}

		public bool IsReady () {
			// Setup and the purchase query may finish in either order, so each success callback
			// rechecks readiness through RefreshReadyStatus.
			return (mState == BILLING_ST.INIT_SUCCESSED) && mPurchasesInitOk;
		}

		private void RefreshReadyStatus () {
			if (IsReady ()) {
				mAdMgr.OnBillingInitEnd (true);
			}
		}

		public void OnBillingSetupFinished (bool ok) {
			if (ok) {
				mState = BILLING_ST.INIT_SUCCESSED;
			} else {
				mState = BILLING_ST.INIT_FAILED;
				// Failure is reported at once; the RefreshReadyStatus call below then does
				// nothing, as the state is not success.
				mAdMgr.OnBillingInitEnd (false);
			}
			RefreshReadyStatus ();
			Debug.LogWarningFormat ("SdkHelperGoogleBillingClient.OnBillingSetupFinished {0}", ok);
		}
		
		public void OnBillingServiceDisconnected () {
			mState = BILLING_ST.INIT_FAILED;
			mAdMgr.OnBillingInitEnd (false);
			Debug.LogWarningFormat ("SdkHelperGoogleBillingClient.OnBillingServiceDisconnected");
		}

		public void OnQueryPurchasesFinished (bool ok, string[] purchases) {
			mPurchasesInitOk = ok;
			if (ok) {
				// On a failed query the earlier list, possibly null, is kept.
				mPurchases = purchases;
			}
			RefreshReadyStatus ();
			Debug.LogWarningFormat ("SdkHelperGoogleBillingClient.OnQueryPurchasesFinished {0} {1}", ok, purchases);
		}

		public void OnPurchasesUpdated (RESPONSE_CODE code, string[] purchases) {
			if (! mPurchasesInitOk) {
				// Before a successful purchase query, every result is reported as UNKNOW whatever
				// code arrived.
				code = RESPONSE_CODE.UNKNOW;
			}
			mAdMgr.OnBillingResponse (code);
			Debug.LogWarningFormat ("SdkHelperGoogleBillingClient.OnPurchasesUpdated {0} {1}", code, purchases);
		}

		public bool CheckPurchase (string skuId) {
			// Null until a successful query, so every id counts as not owned.
			if (mPurchases == null) {
				return false;
			}
			foreach (var id in mPurchases) {
				if (id == skuId) {
					return true;
				}
			}
			return false;
		}

		public void DoBillingInApp(string skuId) {
			Debug.LogWarningFormat ("SdkHelperGoogleBillingClient.DoBillingInApp {0} {1} {2}", IsReady (), mJo, skuId);
			// Otherwise the request is dropped without any callback.
			if (IsReady () && mJo != null && skuId != null) {
				mJo.Call("doBillingInApp", skuId);
			}
		}
	}
}
