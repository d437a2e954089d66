/*
 * Puts banner, interstitial and rewarded-video ads behind ready, show and hide calls and reports
 * ad events to an AdManager. The base class keeps one load flag per ad kind. Load callbacks set
 * the flag and Show clears it, so a loaded ad counts as ready only until it is shown once. The
 * Android subclass stores its settings through the base Init, then gets a Java object from the
 * named class's getInstance and starts it with the C# class name. Its IAdListenerAndroid callbacks
 * update the flags and pass results on to AdManager, so Init has to succeed before any callback
 * arrives.
 */
using UnityEngine;

namespace GameSdk
{
    public class SdkHelper
    {
        protected AdManager mAdMgr;
        protected string mClassPath;
        protected string mCSharpClassName;
        protected bool mBannerAdLoadOk;
        protected bool mInterstitialAdLoadOk;
        protected bool mRewardedVideoAdLoadOk;
        protected bool rewardedVideoAwardInfo;

        public virtual bool Init(string classPath, string cSharpClassName, AdManager adMgr)
        {
            // On a null manager nothing is stored and false comes back, leaving mAdMgr unset for
            // the callbacks that use it.
            if (null == adMgr)
            {
                return false;
            }
            mClassPath = classPath;
            mCSharpClassName = cSharpClassName;
            mAdMgr = adMgr;
            return true;
        }
        public virtual bool IsEnable()
        {
            // The base helper reports itself disabled; SdkHelperAndroid overrides this to test for
            // the Android platform.
            return false;
        }
        //BannerAd
        public virtual bool BannerAdReady()
        {
            return mBannerAdLoadOk;
        }
        public virtual void BannerAdShow()
        {
            // BannerAdReady now returns false until the next successful load callback sets the
            // flag again.
            mBannerAdLoadOk = false;
        }
        public virtual void BannerAdHide()
        {
        }
        //InterstitialAd
        public virtual bool InterstitialAdReady()
        {
            return mInterstitialAdLoadOk;
        }
        public virtual void InterstitialAdShow()
        {
            mInterstitialAdLoadOk = false;
        }
        public virtual void InterstitialAdHide()
        {
        }
        //RewardedVideoAd
        public virtual bool RewardedVideoAdReady()
        {
            return mRewardedVideoAdLoadOk;
        }
        public virtual void RewardedVideoAdShow()
        {
            mRewardedVideoAdLoadOk = false;
            // The flag is cleared before AdManager is told, so the ready check already reports
            // false during that call.
            mAdMgr.OnRewardVideoUsed();
        }
        public virtual void RewardedVideoAdHide()
        {
        }
    }
    //--------------------------------
    public class SdkHelperAndroid : SdkHelper, IAdListenerAndroid
    {

        protected AndroidJavaClass mJc;
        protected AndroidJavaObject mJo;
#region SdkHelper
        public override bool Init(string classPath, string cSharpClassName, AdManager adMgr)
        {
            if (!base.Init(classPath, cSharpClassName, adMgr))
            {
                return false;
            }
            // Off Android the Java bridge is skipped and Init still returns true, which leaves mJo
            // null and makes CallJava do nothing.
            if (IsEnable())
            {
                try
                {
                    mJc = new AndroidJavaClass(mClassPath);
                    // The Java object comes from the class's static getInstance, and a null result
                    // makes Init fail.
                    mJo = mJc.CallStatic<AndroidJavaObject>("getInstance");
                    if (null == mJo)
                    {
                        Debug.LogWarningFormat("get java class failed:{0}", mClassPath);
                        return false;
                    }
                    mJo.Call("startFromCSharp", cSharpClassName);
                }
                catch (System.Exception e)
                {
                    // Any exception from these Java calls, such as a class that cannot be found,
                    // is logged and turned into a false result.
                    Debug.LogWarning(e.ToString());
                    return false;
                }
            }
            return true;
        }

        public override bool IsEnable()
        {
            return Application.platform == RuntimePlatform.Android;
        }

        /// <summary>
        /// Hands the call to the Java helper; nothing happens while there is no bridge.
        /// </summary>
        protected void CallJava(string method, params object[] args)
        {
            if (mJo != null)
            {
                mJo.Call(method, args);
            }
        }
#endregion

#region IAdListenerAndroid
        /// <summary>
        /// The result goes to AdManager on both success and failure, while errCode is not used.
        /// </summary>
        public virtual void OnBannerAdLoaded(bool ok, int errCode)
        {
            mBannerAdLoadOk = ok;
            mAdMgr.OnBannerAdLoaded(mBannerAdLoadOk);
        }

        public virtual void OnInterstitialAdLoaded(bool ok, int errCode)
        {
            // Interstitial loads only update the flag, and AdManager is not told about them.
            mInterstitialAdLoadOk = ok;
        }

        public virtual void OnInterstitialAdClosed()
        {
            mAdMgr.InterstitialAdOnClosed();
        }

        public virtual void OnInterstitialAdOpened()
        {
        }

        public virtual void OnInterstitialAdLeftApplication()
        {
        }

        public virtual void OnRewardedVideoAdLoaded(bool ok, int errCode)
        {
            Debug.LogWarningFormat("SdkHelperAndroid.OnRewardedVideoAdLoaded {0}", ok);
            mRewardedVideoAdLoadOk = ok;
            // Unlike banner loads, AdManager hears about reward video loads only when they
            // succeed.
            if (ok)
            {
                mAdMgr.OnRewardVideoLoadOk();
            }
        }

        public virtual void OnRewardedVideoAdOpened()
        {
            Debug.LogWarningFormat("SdkHelperAndroid.OnRewardedVideoAdOpened {0}", string.Empty);
        }

        public virtual void OnRewardedVideoStarted()
        {
            Debug.LogWarningFormat("SdkHelperAndroid.OnRewardedVideoStarted {0}", string.Empty);
        }

        public virtual void OnRewardedVideoAdClosed()
        {
            Debug.LogWarningFormat("SdkHelperAndroid.OnRewardedVideoAdClosed {0}", string.Empty);
            mAdMgr.RewardedVideoAdOnClosed();
        }

        public virtual void OnRewarded(string msg)
        {
            Debug.LogWarningFormat("SdkHelperAndroid.OnRewarded {0}", msg);
            // The reward text is only logged, so the call to AdManager carries no details.
            mAdMgr.RewardedAdOnRewarded();
        }

        public virtual void OnRewardedVideoAdLeftApplication()
        {
            Debug.LogWarningFormat("SdkHelperAndroid.OnRewardedVideoAdLeftApplication {0}", string.Empty);
        }

        public virtual void OnRewardedVideoCompleted()
        {
            Debug.LogWarningFormat("SdkHelperAndroid.OnRewardedVideoCompleted {0}", string.Empty);
            // Completion is reported to AdManager apart from OnRewarded, so the two events can be
            // handled on their own.
            mAdMgr.RewardedVideoAdOnCompleted();
        }
#endregion
    }
}
