/*
 * Drives the failure screen shown after a lost level. A radial fill counts down toward an
 * automatic restart. A revive button, shown only when a rewarded video is ready and no tutorial is
 * running, lets the player watch an ad to continue the run instead. Start sets labels, registers
 * for reward-ad availability changes and delays enabling the continue button. Update advances the
 * fill and, when it is full, schedules OnClickReStart. The ad callbacks and the restart path both
 * end in the private OnRewardVideoAdClosed, where mClickRelive and mCanRelive together choose
 * between reviving and restarting.
 */
using GameSdk;
using UnityEngine;
using UnityEngine.UI;

public class UIFailedView : MonoBehaviour, IRewardVideoAdListener
{
    [SerializeField]
    private Text mReliveText;
    [SerializeField]
    private Text mContinueText;

    [SerializeField]
    private GameObject mAdIcon;
    [SerializeField]
    private GameObject mIcon;

    [SerializeField]
    private Image mWaitImage;

    /// <summary>
    /// Set once the fill reaches 1 or a restart begins, so Update stops adding fill and schedules
    /// OnClickReStart only once.
    /// </summary>
    private bool mEnd;

    private float mFillTotalTime = GameConst.GAME_RESURRECT_TIME;

    private float mContinueWaitTime = GameConst.GAME_FAILED_WAIT_TIME;

    /// <summary>
    /// True only after a reward callback arrived while a revive was requested; a failed ad clears
    /// it again.
    /// </summary>
    private bool mCanRelive;

    private bool mClickRelive;

    // Use this for initialization
    void Start()
    {
        mReliveText.text = CfgDataLangText.T("RELIVE");
        mContinueText.text = CfgDataLangText.T("CONTINUE");

        mContinueText.gameObject.SetActive(false);

        mWaitImage.fillAmount = 0;

        // Half a second is taken off because OnClickReStart is invoked 0.5 s after the fill
        // completes; e.g. a value of 5 fills in 4.5 s, so the restart lands at 5 s. Values of 0.5
        // or less are kept as they are.
        mFillTotalTime = (mFillTotalTime > 0.5f ? mFillTotalTime - 0.5f : mFillTotalTime);
        // The continue tap area stays disabled until EnableBtn runs: after mContinueWaitTime when
        // a revive is offered, otherwise at once.
        GetComponent<Button>().interactable = false;

        SkinManager.GetInstance().CheckTrialSkin();

        GameGlobal.RegisterRewardState(OnAdStateChange);

        var reliveEnable = CheckReliveEnable();
        mReliveText.transform.parent.gameObject.SetActive(reliveEnable);
        if (reliveEnable)
            Invoke("EnableBtn", mContinueWaitTime);
        else
            EnableBtn();

        UpdateIcon();
    }

    void UpdateIcon()
    {
        var value = CheckReliveEnable();
        mAdIcon.SetActive(value);
        mIcon.SetActive(!value);
    }

    bool CheckReliveEnable()
    {
        return AdManager.GetInstance().RewardedVideoAdReady()
            && !GameGlobal.GameIsGuiding();
    }

    // Update is called once per frame
    void Update()
    {
        // While a revive ad is being watched, the countdown pauses.
        if (!mClickRelive)
        {
            if (!mEnd && mWaitImage.fillAmount < 1)
            {
                // Adds deltaTime / mFillTotalTime each frame, so the fill goes from 0 to 1 in
                // mFillTotalTime seconds; with 4.5 s at 60 fps each frame adds about 0.0037.
                mWaitImage.fillAmount += 1 / mFillTotalTime * Time.deltaTime;
                mEnd = mWaitImage.fillAmount >= 1;
                if (mEnd)
                {
                    Invoke("OnClickReStart", 0.5f);
                }
            }
        }
    }

    void OnDestroy()
    {
        GameGlobal.UnRegisterRewardState(OnAdStateChange);
    }

    void OnAdStateChange(bool aCanShow)
    {
        UpdateIcon();
        mReliveText.transform.parent.gameObject.SetActive(aCanShow && !GameGlobal.GameIsGuiding());
    }

    public void EnableBtn()
    {
        GetComponent<Button>().interactable = true;
        mContinueText.gameObject.SetActive(true);
    }

    public void OnClickRelive()
    {
        // Set before the ad is shown so the reward and close callbacks treat the outcome as a
        // revive. If no ad is ready, the flag stays clear and the countdown goes on.
        mClickRelive = AdManager.GetInstance().RewardedVideoAdReady();
        if (mClickRelive)
        {
            AdManager.GetInstance().RewardedVideoAdShow(this);
        }
    }

    public void OnClickReStart()
    {
        var addState = 0;
        mEnd = true;
        var player = DataManager.GetInstance().GetPlayer();
        if (!GameGlobal.GameIsGuiding()
            && player.GetAdsShowEnable())
        {
            var adManager = AdManager.GetInstance();
            // The counter lives on the player and persists across screens. Every third counted
            // failure tries an interstitial. The counter resets only when one was shown, so with
            // no ad ready the next failure tries again.
            if ((++player.mAdCount) >= 3)
            {
                if (adManager.InterstitialAdReady())
                {
                    adManager.InterstitialAdShow(null);
                    addState = 1;
                }

                if (addState > 0)
                {
                    player.mAdCount = 0;
                }
            }
        }

        // addState is only 0 or 1 here, so the restart below runs whether or not an interstitial
        // was shown.
        if (addState < 2)
            OnRewardVideoAdClosed();
    }

    void OnRewardVideoAdClosed()
    {
        var level = DataManager.GetInstance().GetPlayer().GetCurLevel();
        // mClickRelive false means a plain restart; when it is true, the revive happens only if a
        // reward was granted.
        if (mClickRelive)
        {
            if (mCanRelive)
            {
                mCanRelive = false;
                GameGlobal.GameRelive();
                SdkHelperFacebookAppEvents.GetInstance().logFailed_resurreEvent(level);
                UIManager.GetInstance().SwitchToGameView();
                Destroy(gameObject);
            }
        }
        else
        {
            GameGlobal.GameRestart();
            SdkHelperFacebookAppEvents.GetInstance().logFailed_continueEvent(level);
            Destroy(gameObject);
        }
        // Cleared on every exit, so an ad closed without a reward lets Update resume the
        // countdown.
        mClickRelive = false;
    }

    // implements
    void IRewardVideoAdListener.SetRewardVideoAdId(int id)
    {
    }

    int IRewardVideoAdListener.GetRewardVideoAdId()
    {
        // Returns -1, and SetRewardVideoAdId ignores its argument, so this listener keeps no id of
        // its own.
        return -1;
    }

    void IRewardVideoAdListener.OnRewardVideoAdFailed()
    {
        mCanRelive = false;
    }

    void IRewardVideoAdListener.OnRewardVideoAdCompleted()
    {
    }

    void IRewardVideoAdListener.OnRewardVideoAdRewarded()
    {
        // A reward counts toward revival only if this view asked for the ad through OnClickRelive.
        mCanRelive = mClickRelive;
    }

    void IRewardVideoAdListener.OnRewardVideoAdClosed()
    {
        OnRewardVideoAdClosed();
    }
}
