/*
 * Level-clear panel. SetData fills the level and new-record labels, Start localizes the continue
 * label and checks the trial skin, and OnClick may show an interstitial before restarting the game
 * and destroying the panel. The rewarded-ad listener members do nothing.
 */
using GameSdk;
using UnityEngine;
using UnityEngine.UI;

public class UIWinView : MonoBehaviour, IRewardVideoAdListener
{
    [SerializeField]
    private Text mBestLabel;
    [SerializeField]
    private Text mLevel;
    
    [SerializeField]
    private Text mContinueLabel;

    void Start()
    {
        mContinueLabel.text = CfgDataLangText.T("CONTINUE");
        mContinueLabel.color = GameGlobal.GetColorCfg().clScore;
        SkinManager.GetInstance().CheckTrialSkin();
    }

    public void OnClick()
    {
        dPlayer lPlayer = DataManager.GetInstance().GetPlayer();
        if (!GameGlobal.GameIsGuiding() && lPlayer.GetAdsShowEnable())
        {
            // Counts eligible continues; from the third one on, each click tries an interstitial,
            // and the counter resets only when one is shown.
            lPlayer.mAdCount++;
            if (lPlayer.mAdCount >= 3)
            {
                bool lIsAdShowed = false;
                if (AdManager.GetInstance().InterstitialAdReady())
                {
                    AdManager.GetInstance().InterstitialAdShow();
                    lIsAdShowed = true;
                }
                if (lIsAdShowed)
                {
                    lPlayer.mAdCount = 0;
                }
            }
        }
        // The game restarts whether or not an ad was shown.
        GameGlobal.GameRestart();
        SdkHelperFacebookAppEvents.GetInstance().logPass_continueEvent(DataManager.GetInstance().GetPlayer().GetCurLevel());
        Destroy(gameObject);
    }

    public void SetData(int aLevel)
    {
        int lScore = -1;
        dPlayer lPlayer = DataManager.GetInstance().GetPlayer();
        // lScore stays -1 without a new high score, which hides the record label.
        if (lPlayer.isNewHighScore)
        {
            lScore = lPlayer.GetHighScore();
        }
        mBestLabel.text = string.Format(CfgDataLangText.T("NEW_RECORD"), lScore.ToString());
        mBestLabel.gameObject.SetActive(lScore != -1);
        mLevel.text = string.Format(CfgDataLangText.T("WIN_PASS_TIPS"),aLevel);
    }

    /// <summary>
    /// Reports id -1 and ignores every ad callback.
    /// </summary>
    int IRewardVideoAdListener.GetRewardVideoAdId()
    {
        return -1;
    }

    void IRewardVideoAdListener.OnRewardVideoAdCompleted()
    {
    }

    void IRewardVideoAdListener.OnRewardVideoAdFailed()
    {
    }

    void IRewardVideoAdListener.OnRewardVideoAdRewarded()
    {
    }

    void IRewardVideoAdListener.OnRewardVideoAdClosed()
    {
    }

    void IRewardVideoAdListener.SetRewardVideoAdId(int id)
    {
    }
}
