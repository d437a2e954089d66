/*
 * Turns string messages into typed calls on the ad and billing code. Each public handler takes one
 * string. Texts meant as flags go through bool.Parse, and any failure there counts as false, while
 * lists arrive as comma-separated text and are split into arrays. Ad events go to
 * AdManager.sSdkGoogleAdmob and billing events go to the AdManager instance. Handlers for events
 * that carry no data ignore their argument.
 */
using UnityEngine;

public class PlatformMessageListener : MonoBehaviour
{
    public static readonly string OBJ_NAME = "platform_message_listener";
    //----------------------------------------
    private AdManager       mAdManager;
    //----------------------------------------
    void Start()
    {
        mAdManager = AdManager.GetInstance();
    }
    //----------------------------------------
    public void TestMessage(string msg)
    {
        Debug.LogFormat("PlatformMessageListener.TestMessage {0}",msg);
    }
    //----------------------------------------
    public void NormalMessage(string msg)
    {
        // Null or empty text is dropped silently. Any other text is logged as an error, because
        // this handler knows no message kinds.
        if (string.IsNullOrEmpty(msg))
        {
            return;
        }
        Debug.LogErrorFormat("UNKNOW NormalMessage {0}",msg);
    }
    //----------------------------------------
    public void OnBannerAdLoaded(string msg)
    {
        bool ok = false;
        try
        {
            // bool.Parse ignores case and surrounding whitespace, so " TRUE " gives true, while
            // null or any other text throws and is read as false.
            ok = bool.Parse(msg);
        }
        catch (System.Exception )
        {
            ok = false;
        }
        // The message carries no error code, so 0 is passed.
        AdManager.sSdkGoogleAdmob.OnBannerAdLoaded(ok,0);
    }
    //----------------------------------------
    public void OnInterstitialAdLoaded(string msg)
    {
        bool ok = false;
        try
        {
            ok = bool.Parse(msg);
        }
        catch (System.Exception)
        {
            ok = false;
        }
        // A load failure and text that cannot be read look the same here, since both arrive as
        // false.
        AdManager.sSdkGoogleAdmob.OnInterstitialAdLoaded(ok, 0);
    }
    //----------------------------------------
    public void OnInterstitialAdClosed(string msg)
    {
        // The message text is ignored, because only the event itself is forwarded.
        AdManager.sSdkGoogleAdmob.OnInterstitialAdClosed();
    }
    //----------------------------------------
    public void OnInterstitialAdOpened(string msg)
    {
        AdManager.sSdkGoogleAdmob.OnInterstitialAdOpened();
    }
    //----------------------------------------
    public void OnInterstitialAdLeftApplication(string msg)
    {
        AdManager.sSdkGoogleAdmob.OnInterstitialAdLeftApplication();
    }
    //----------------------------------------
    public void OnRewardedVideoAdLoaded(string msg)
    {
        bool ok = false;
        try
        {
            ok = bool.Parse(msg);
        }
        catch (System.Exception)
        {
            ok = false;
        }
        AdManager.sSdkGoogleAdmob.OnRewardedVideoAdLoaded(ok, 0);
    }
    //----------------------------------------
    public void OnRewardedVideoAdOpened(string msg)
    {
        AdManager.sSdkGoogleAdmob.OnRewardedVideoAdOpened();
    }
    //----------------------------------------
    public void OnRewardedVideoStarted(string msg)
    {
        AdManager.sSdkGoogleAdmob.OnRewardedVideoStarted();
    }
    //----------------------------------------
    public void OnRewardedVideoAdClosed(string msg)
    {
        AdManager.sSdkGoogleAdmob.OnRewardedVideoAdClosed();
    }
    //----------------------------------------
    public void OnRewarded(string msg)
    {
        // Unlike the other handlers, this one passes the text through unparsed.
        AdManager.sSdkGoogleAdmob.OnRewarded(msg);
    }
    //----------------------------------------
    public virtual void OnRewardedVideoAdLeftApplication(string msg)
    {
        AdManager.sSdkGoogleAdmob.OnRewardedVideoAdLeftApplication();
    }
    //----------------------------------------
    public void OnRewardedVideoCompleted(string msg)
    {
        AdManager.sSdkGoogleAdmob.OnRewardedVideoCompleted();
    }
    //----------------------------------------
    public void OnBillingSetupFinished(string msg)
    {
        bool ok = false;
        try
        {
            ok = bool.Parse(msg);
        }
        catch (System.Exception)
        {
            ok = false;
        }
        // Billing results go to the AdManager instance rather than to the ad helper.
        AdManager.GetInstance().OnBillingSetupFinished(ok);
    }
    //----------------------------------------
    public void OnBillingServiceDisconnected(string msg)
    {
        AdManager.GetInstance().OnBillingServiceDisconnected();
    }
    //----------------------------------------
    public void OnQueryPurchasesFinished(string msg)
    {
        // The literal text "null" counts the same as a null message, which is failure with no
        // list. Any other text is success with a comma split, for example "a,b" gives {"a","b"}
        // and an empty string gives one empty entry.
        if (msg == null || msg == "null")
        {
            AdManager.GetInstance().OnQueryPurchasesFinished(false, null);
        }
        else
        {
            AdManager.GetInstance().OnQueryPurchasesFinished(true, msg.Split(','));
        }
    }
    //----------------------------------------
    public void OnPurchasesUpdated(string msg)
    {
        string[] skus = null;
        // UNKNOW is only a starting value, because each branch below assigns the code again.
        GameSdk.SdkHelperGoogleBillingClient.RESPONSE_CODE code = GameSdk.SdkHelperGoogleBillingClient.RESPONSE_CODE.UNKNOW;
        if (msg == null)
        {
            // A null message gets its own NULL code, apart from the text "UNKNOW".
            code = GameSdk.SdkHelperGoogleBillingClient.RESPONSE_CODE.NULL;
        }
        else
        {
            // Only the three exact status words become error codes, and for those skus stays null.
            // Any other text counts as OK with a comma-split list, for example "a,b" gives OK and
            // {"a","b"}.
            switch (msg)
            {
                case "USER_CANCELED":
                    code = GameSdk.SdkHelperGoogleBillingClient.RESPONSE_CODE.USER_CANCELED;
                    break;
                case "ITEM_ALREADY_OWNED":
                    code = GameSdk.SdkHelperGoogleBillingClient.RESPONSE_CODE.ITEM_ALREADY_OWNED;
                    break;
                case "UNKNOW":
                    code = GameSdk.SdkHelperGoogleBillingClient.RESPONSE_CODE.UNKNOW;
                    break;
                default:
                    code = GameSdk.SdkHelperGoogleBillingClient.RESPONSE_CODE.OK;
                    skus = msg.Split(',');
                    break;
            }
        }
        AdManager.GetInstance().OnPurchasesUpdated(code, skus);
    }
}
