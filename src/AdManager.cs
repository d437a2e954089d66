/*
 * Routes ad and in-app purchase calls from the game to platform helper singletons, and relays
 * their callbacks back to the game. On Android, start-up fills the three static helper fields
 * (Facebook app events, AdMob, Google billing). On other platforms the fields stay null, so every
 * readiness check returns false and every show or hide call does nothing. Show calls remember the
 * caller's listener, and later close, reward and completion callbacks are forwarded to it. Billing
 * results update the player's no-ads flag and the banner, and are reported to GameGlobal.
 */
using GameSdk;
using UnityEngine;

    public class AdManager : ManagerBase
    {
        #region ---------- 成员变量 ----------
        /// <summary>
        /// Shared prefix of the Android class paths handed to each helper in InitAndroid.
        /// </summary>
        private static readonly string ANDROID_SDK_PACKAGE_ROOT = "org.lanbevio.sdk";

        private static readonly string ADMOB_CLASS_PATH = ANDROID_SDK_PACKAGE_ROOT + ".google.ads.GoogleAdmobHelper";
        private static readonly string GOOGLE_BILLING_CLIENT_CLASS_PATH = ANDROID_SDK_PACKAGE_ROOT + ".google.billing.GoogleIabHelper";
        /// <summary>
        /// Product id of the no-ads purchase; used both to start that purchase and to check owned
        /// purchases after a query.
        /// </summary>
        private static readonly string GOOGLE_BILLING_SKU_NO_ADS = "001";
        private static readonly string FACEBOOK_APP_EVENT_CLASS_PATH = ANDROID_SDK_PACKAGE_ROOT + ".facebook.FacebookAppEventsHelper";

        /// <summary>
        /// Read once by InitAndroid; a false switch leaves that helper field null, which all later
        /// calls treat as unavailable.
        /// </summary>
        private static bool ANDROID_GOOGLE_ADMOB_ENABLE = true;
        private static bool ANDROID_GOOGLE_IAB_ENABLE = true;
        private static bool ANDROID_FB_APP_EVENT_ENABLE = true;

        /// <summary>
        /// Created lazily by GetInstance.
        /// </summary>
        private static AdManager _ins;
        public static SdkHelperGoogleAdmobAndroid sSdkGoogleAdmob;
        public static SdkHelperGoogleBillingClient sSdkGoogleBillingClient;
        public static SdkHelperFacebookAppEvents sSdkFacebookAppEvent;

        /// <summary>
        /// Last reward id handed out; reset to 0 in OnAwake, so the first rewarded video shown gets
        /// id 1.
        /// </summary>
        private int mRewardVideoAdIdSeed;
        /// <summary>
        /// Listener of the most recent rewarded video shown; it receives the close, reward and
        /// completion callbacks.
        /// </summary>
        private IRewardVideoAdListener mRewardAdListener;
        private IInterstitialVideoAdListener mInterstitialAdListener;
        #endregion


        #region ---------- 构造函数 ----------
        public AdManager()
        {
        }
        #endregion


        #region ---------- 成员函数 ----------
        /// <summary>
        /// Creates the instance on the first call and returns that same object on every later call.
        /// </summary>
        public static AdManager GetInstance() {
            if (_ins == null) {
                _ins = new AdManager();
            }
            return _ins;
        }

        public override void OnAwake()
        {
            base.OnAwake();
            this.mRewardVideoAdIdSeed = 0;
        }

        public override void OnStart() {
            this.Init();
        }

        /// <summary>
        /// Picks initialisation by the running platform; iOS and all other non-Android platforms
        /// run empty bodies, so the helper fields stay null there.
        /// </summary>
        private void Init() {
            RuntimePlatform plat = Application.platform;
            if (plat == RuntimePlatform.Android) {
                this.InitAndroid();
            } else if (plat == RuntimePlatform.IPhonePlayer) {
                this.InitIOS();
            } else {
                this.InitDefault();
            }
        }

        /// <summary>
        /// Increments before returning, so ids rise 1, 2, 3 in show order.
        /// </summary>
        private int CreateRewardAdId() {
            this.mRewardVideoAdIdSeed++;
            return this.mRewardVideoAdIdSeed;
        }

        private void InitDefault() {
        }

        /// <summary>
        /// Each enabled helper is fetched as a singleton and given its class path, the name of the
        /// object that receives platform messages, and this manager as the callback target.
        /// </summary>
        private void InitAndroid() {
            if (ANDROID_FB_APP_EVENT_ENABLE) {
                AdManager.sSdkFacebookAppEvent = SdkHelperFacebookAppEvents.GetInstance();
                AdManager.sSdkFacebookAppEvent.Init(FACEBOOK_APP_EVENT_CLASS_PATH, PlatformMessageListener.OBJ_NAME, this);
            }

            if (ANDROID_GOOGLE_ADMOB_ENABLE) {
                AdManager.sSdkGoogleAdmob = SdkHelperGoogleAdmobAndroid.GetInstance();
                AdManager.sSdkGoogleAdmob.Init(ADMOB_CLASS_PATH, PlatformMessageListener.OBJ_NAME, this);
            }

            if (ANDROID_GOOGLE_IAB_ENABLE) {
                AdManager.sSdkGoogleBillingClient = SdkHelperGoogleBillingClient.GetInstance();
                AdManager.sSdkGoogleBillingClient.Init(GOOGLE_BILLING_CLIENT_CLASS_PATH, PlatformMessageListener.OBJ_NAME, this);
            }
        }

        private void InitIOS() {
        }

        /// <summary>
        /// False while the AdMob helper is null, that is, before Android init or off Android.
        /// </summary>
        public virtual bool BannerAdReady() {
            return (AdManager.sSdkGoogleAdmob != null) && AdManager.sSdkGoogleAdmob.BannerAdReady();
        }

        public virtual void BannerAdShow() {
            if (this.BannerAdReady()) {
                AdManager.sSdkGoogleAdmob.BannerAdShow();
            }
        }

        public virtual void BannerAdHide() {
            if (AdManager.sSdkGoogleAdmob != null) {
                AdManager.sSdkGoogleAdmob.BannerAdHide();
            }
        }

        public virtual bool InterstitialAdReady() {
            return (AdManager.sSdkGoogleAdmob != null) && AdManager.sSdkGoogleAdmob.InterstitialAdReady();
        }

        /// <summary>
        /// The listener is stored only when the ad is actually shown; when the ad is not ready, the
        /// listener is told of the failure at once and nothing is shown.
        /// </summary>
        public virtual void InterstitialAdShow(IInterstitialVideoAdListener listener = null) {
            if (this.InterstitialAdReady()) {
                AdManager.sSdkGoogleAdmob.InterstitialAdShow();
                this.mInterstitialAdListener = listener;
            } else {
                if (listener != null) {
                    listener.OnInterstitialAdFailed();
                }
            }
        }

        public virtual void InterstitialAdHide() {
            if (AdManager.sSdkGoogleAdmob != null) {
                AdManager.sSdkGoogleAdmob.InterstitialAdHide();
            }
        }

        public virtual void OnRewardVideoLoadOk() {
            GameGlobal.AdOnRewardVideoLoadOk();
        }

        public virtual void OnRewardVideoUsed() {
            GameGlobal.AdOnRewardVideoUsed();
        }

        public virtual bool RewardedVideoAdReady() {
            return (AdManager.sSdkGoogleAdmob != null) && AdManager.sSdkGoogleAdmob.RewardedVideoAdReady();
        }

        /// <summary>
        /// Clears the previous listener first, so callbacks no longer reach an earlier caller. On
        /// success the new id goes to the listener before the ad is shown and is returned; for
        /// example, the third successful call returns 3. When the ad is not ready, it reports
        /// failure and returns -1.
        /// </summary>
        public virtual int RewardedVideoAdShow(IRewardVideoAdListener listener) {
            this.mRewardAdListener = null;
            if (this.RewardedVideoAdReady()) {
                int aRewardId = this.CreateRewardAdId();
                listener.SetRewardVideoAdId(aRewardId);
                this.mRewardAdListener = listener;
                AdManager.sSdkGoogleAdmob.RewardedVideoAdShow();
                return aRewardId;
            } else {
                if (listener != null) {
                    listener.OnRewardVideoAdFailed();
                }
                return -1;
            }
        }

        public virtual void RewardedVideoAdHide() {
            if (AdManager.sSdkGoogleAdmob != null) {
                AdManager.sSdkGoogleAdmob.RewardedVideoAdHide();
            }
        }

        /// <summary>
        /// Shows the banner only when it loaded and the player still has ads enabled, so a no-ads
        /// buyer does not see it on load.
        /// </summary>
        public virtual void OnBannerAdLoaded(bool ok) {
            dPlayer aPlayer = DataManager.GetInstance().GetPlayer();
            if (ok && aPlayer.GetAdsShowEnable()) {
                this.BannerAdShow();
            }
        }

        public virtual void InterstitialAdOnClosed() {
            if (this.mInterstitialAdListener != null) {
                this.mInterstitialAdListener.OnInterstitialAdClosed();
            }
        }

        public virtual void RewardedVideoAdOnClosed() {
            if (this.mRewardAdListener != null) {
                this.mRewardAdListener.OnRewardVideoAdClosed();
            }
        }

        public virtual void RewardedAdOnRewarded() {
            if (this.mRewardAdListener != null) {
                this.mRewardAdListener.OnRewardVideoAdRewarded();
            }
        }

        public virtual void RewardedVideoAdOnCompleted() {
            if (this.mRewardAdListener != null) {
                this.mRewardAdListener.OnRewardVideoAdCompleted();
            }
        }

        #endregion

        /// <summary>
        /// Applies a no-ads ownership result. On success the player's ads flag is cleared (if it
        /// was set) and the banner hidden; otherwise the banner is shown if it is ready.
        /// </summary>
        public virtual void OnBuyNoAdsOk(bool ok) {
            dPlayer aPlayer = DataManager.GetInstance().GetPlayer();
            if (ok && aPlayer.GetAdsShowEnable()) {
                aPlayer.SetAdsShowEnable(false);
            }
            if (ok) {
                this.BannerAdHide();
            } else {
                this.BannerAdShow();
            }
        }

        #region ---------- 应用内购买 ----------
        public void OnBillingInitEnd(bool ok) {
            GameGlobal.OnIAPInitFinish(ok);
        }
        /// <summary>
        /// Codes from the billing helper are passed on unchanged.
        /// </summary>
        public void OnBillingResponse(SdkHelperGoogleBillingClient.RESPONSE_CODE code) {
            GameGlobal.OnIAPFinish(code);
        }
        /// <summary>
        /// These billing callbacks are forwarded to the helper and ignored if it was never created.
        /// </summary>
        public void OnBillingSetupFinished(bool ok) {
            if (AdManager.sSdkGoogleBillingClient != null) {
                AdManager.sSdkGoogleBillingClient.OnBillingSetupFinished(ok);
            }
        }
        public void OnBillingServiceDisconnected() {
            if (AdManager.sSdkGoogleBillingClient != null) {
                AdManager.sSdkGoogleBillingClient.OnBillingServiceDisconnected();
            }
        }
        /// <summary>
        /// After the helper records the purchases, ownership of the no-ads product sets the banner
        /// and flag through OnBuyNoAdsOk, and then GameGlobal is told LOAD_OK.
        /// </summary>
        public void OnQueryPurchasesFinished(bool ok, string[] purchases) {
            if (AdManager.sSdkGoogleBillingClient != null) {
                AdManager.sSdkGoogleBillingClient.OnQueryPurchasesFinished(ok, purchases);
                bool hasNoAds = AdManager.sSdkGoogleBillingClient.CheckPurchase(GOOGLE_BILLING_SKU_NO_ADS);
                this.OnBuyNoAdsOk(hasNoAds);
                GameGlobal.OnIAPFinish(SdkHelperGoogleBillingClient.RESPONSE_CODE.LOAD_OK);
            }
        }
        public void OnPurchasesUpdated(SdkHelperGoogleBillingClient.RESPONSE_CODE code, string[] purchases) {
            if (AdManager.sSdkGoogleBillingClient != null) {
                AdManager.sSdkGoogleBillingClient.OnPurchasesUpdated(code, purchases);
            }
        }

        /// <summary>
        /// Does nothing unless the billing helper exists and reports ready.
        /// </summary>
        private void DoBillingInApp(string goodsId) {
            if (AdManager.sSdkGoogleBillingClient != null && AdManager.sSdkGoogleBillingClient.IsReady()) {
                AdManager.sSdkGoogleBillingClient.DoBillingInApp(goodsId);
            }
        }

        public void DoBillingInApp_NoAds() {
            this.DoBillingInApp(GOOGLE_BILLING_SKU_NO_ADS);
        }
        #endregion
    }
