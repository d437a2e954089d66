/*
 * Declares callback contracts only, with no implementations. One broad listener covers every
 * banner, interstitial and rewarded-video event raised on Android. Two narrower listeners reduce
 * interstitial and rewarded-video outcomes to failure, completion, reward and close events.
 */
namespace GameSdk
{
    //原生和Unity广告的交互接口(仅针对Android)
    public interface IAdListenerAndroid
    {
        //SDKLoadBanner 加载广告成功回调
        void OnBannerAdLoaded(bool ok, int errCode);
        //SDKLoadInterstitial 加载广告成功回调
        void OnInterstitialAdLoaded(bool ok, int errCode);
        //拉取插屏广告关闭
        void OnInterstitialAdClosed();
        void OnInterstitialAdOpened();
        void OnInterstitialAdLeftApplication();
        //SDKLoadRewardedVideo 加载广告成功回调
        void OnRewardedVideoAdLoaded(bool ok, int errCode);
        //拉取视频广告被打开
        void OnRewardedVideoAdOpened();
        //拉取视频广告开始播放时调用
        void OnRewardedVideoStarted();

        void OnRewardedVideoAdClosed();
        void OnRewarded(string msg);//result[0]-广告id result[1]-奖励类型（目前只有一种：金币） result[2]-奖励个数
        void OnRewardedVideoAdLeftApplication();
        void OnRewardedVideoCompleted();
    }


    /// <summary>
    /// Interstitial outcomes reduced to two events, with no load result or error code.
    /// </summary>
    public interface IInterstitialVideoAdListener
    {
        void OnInterstitialAdFailed();
        void OnInterstitialAdClosed();
    }

    public interface IRewardVideoAdListener
    {
        /// <summary>
        /// Paired with GetRewardVideoAdId so the listener carries an integer ad id alongside its
        /// callbacks.
        /// </summary>
        void SetRewardVideoAdId(int id);
        int GetRewardVideoAdId();
        void OnRewardVideoAdFailed();
        //播放结束
        void OnRewardVideoAdCompleted();
        void OnRewardVideoAdRewarded();
        void OnRewardVideoAdClosed();
    }
}
