/*
 * Shows the in-game HUD: total score, level progress, combo hints, floating "+score" labels and a
 * shield button offered through a rewarded video ad. UpdateWithData is fed on each scoring update
 * and keeps the last data, which OnFailed reads to show the percentage reached. The shield
 * button's visibility is recomputed when ad availability changes, when the view is refreshed and
 * after a shield ad closes. ShieldRewardAdListener enables the shield only if the ad granted its
 * reward.
 */
using UnityEngine;
using UnityEngine.UI;
using GameSdk;
using System.Collections.Generic;

public class UIGameView : MonoBehaviour
{
    [SerializeField]
    private Button mShieldBtn;
    [SerializeField]
    private Text mShieldTips;
    [SerializeField]
    private UIGameProgress mProgress;

    [SerializeField]
    private Text mTotalScore;
    [SerializeField]
    private Text mAddScore;
    [SerializeField]
    private Text mHitTips;

    private Animator mHitTipsAnimator;

    private dGameUpdateData mData;

    /// <summary>
    /// Floating score labels spawned by UpdateWithData; they are destroyed together on a win or a
    /// failure.
    /// </summary>
    private List<GameObject> mScoreList = new List<GameObject>();

    private Image mBackground;

    void Awake()
    {
        mHitTipsAnimator = mHitTips.GetComponentInChildren<Animator>();
        mBackground = GetComponent<Image>();
        mHitTips.gameObject.SetActive(false);

        GameGlobal.RegisterRewardState(OnAdStateChange);
    }

    public void RefreshGame()
    {
        mTotalScore.text = "0";
        // Also sets the maximum to 100, so later percent updates scale against 100.
        mProgress.UpdateProgress(0, 100);
        mProgress.SetTipsActive(false);
        var level = DataManager.GetInstance().GetPlayer().GetCurLevel();
        mProgress.UpdateLevel(level, level + 1);

        mHitTips.gameObject.SetActive(false);

        SafeBtnRefresh();
    }

    void OnEnable()
    {
        RefreshGame();
    }

    void OnDestroy()
    {
        GameGlobal.UnRegisterRewardState(OnAdStateChange);
    }
    void OnAdStateChange(bool aCanShow)
    {
        SafeBtnRefresh();
    }

    // Use this for initialization
    void Start()
    {
        var comp = mShieldBtn.GetComponentInChildren<Text>();
        if (comp)
            comp.text = CfgDataLangText.T("GAME_SHIELD");
    }

    public void UpdateWithData(dGameUpdateData aData)
    {
        mData = aData;
        mTotalScore.text = aData.totalScore.ToString();
        mProgress.UpdateProgressPercent(aData.progress);

        // A combo hint appears only when one update covers more than one hit; e.g. a count of 3 is
        // filled into the localized format.
        if (aData.count > 1)
        {
            mHitTips.text = string.Format(CfgDataLangText.T("GAME_HIT_TIPS"), aData.count);
            mHitTips.gameObject.SetActive(true);
            mHitTipsAnimator.SetInteger("state", 2);
        }

        // Clones the hidden template label into the same parent, and keeps each clone in
        // mScoreList so it can be removed later.
        var item = Instantiate(mAddScore, mAddScore.transform.parent);
        item.text = "+ " + aData.score;
        var animator = item.GetComponent<Animator>();
        
        item.gameObject.SetActive(true);
        animator.SetInteger("state", 1);
        mScoreList.Add(item.gameObject);
    }

    // ----event

    public void ClickSafeBtn()
    {
        // A new listener per click carries this view into the shield and refresh calls once the ad
        // ends.
        var ls = new ShieldRewardAdListener(this);
        AdManager.GetInstance().RewardedVideoAdShow(ls);
    }

    public void SafeBtnRefresh()
    {
        // Offered only outside the tutorial, while no shield is active and a rewarded video is
        // ready.
        if (!GameGlobal.GameIsGuiding()
            && !GameGlobal.GameShieldIsWorking()
            && AdManager.GetInstance().RewardedVideoAdReady())
        {
            mShieldBtn.gameObject.SetActive(true);
        }
        else
        {
            mShieldBtn.gameObject.SetActive(false);
        }
    }

    public void SafeBtnShieldEnable()
    {
        GameGlobal.GameShieldEnable();
    }

    public void OnFailed()
    {
        int progress = 0;
        if (mData != null)
        {
            // Progress is a 0 to 1 fraction; e.g. 0.876 becomes 87. If no update has arrived yet,
            // 0 is shown.
            progress = Mathf.FloorToInt(mData.progress*100);
        }
        mProgress.UpdateTipsLabel(string.Format(CfgDataLangText.T("GAME_PROGRESS"), progress));
        mProgress.SetTipsActive(true);
        mShieldBtn.gameObject.SetActive(false);
        CleanScoreList();
    }

    public void OnWin()
    {
        mProgress.SetTipsActive(false);
        mShieldBtn.gameObject.SetActive(false);
        CleanScoreList();
    }

    public void OnShieldDisabled()
    {
        SafeBtnRefresh();
    }

    void CleanScoreList()
    {
        foreach (var item in mScoreList)
        {
            Destroy(item);
        }
        mScoreList.Clear();
    }

    public void UpdateBgColor(bool aAlpha = true)
    {
        var color = mBackground.color;
        // Alpha 0 hides the background fully; otherwise it is 220/255, about 86% opaque.
        color.a = aAlpha ? 0 : (220.0f / 255.0f);
        mBackground.color = color;
    }
}

class ShieldRewardAdListener : IRewardVideoAdListener
{
    private UIGameView mView;
    private int mId;
    /// <summary>
    /// Set by the reward callback. Only a rewarded ad enables the shield on close, but the button
    /// is refreshed either way.
    /// </summary>
    private bool mOk;

    public ShieldRewardAdListener(UIGameView view)
    {
        mView = view;
        mOk = false;
    }

    public void SetRewardVideoAdId(int id)
    {
        mId = id;
    }

    public int GetRewardVideoAdId()
    {
        return mId;
    }

    public void OnRewardVideoAdClosed()
    {
        if (mOk)
        {
            mView.SafeBtnShieldEnable();
        }
        mView.SafeBtnRefresh();
    }

    public void OnRewardVideoAdCompleted()
    {
    }

    public void OnRewardVideoAdFailed()
    {
    }

    public void OnRewardVideoAdRewarded()
    {
        mOk = true;
    }
}
