/*
 * Runs the skin selection panel. Start builds one item per configured skin, sizes the grid and
 * selects the current skin; every selection passes through OnClickCallBack, which updates the
 * preview, the mission target text and whether the rewarded-ad button shows. The ad flow shares
 * three flags: OnClickAd sets mAdShowing, the ad callbacks clear it, OnRewardVideoAdRewarded sets
 * mCanGetReward and OnRewardVideoAdClosed spends it to unlock a trial skin or advance a watch-ad
 * mission. Leaving through OnClickExit equips the chosen skin if it is opened and destroys the
 * panel.
 */
using GameSdk;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISkinView : MonoBehaviour, IRewardVideoAdListener
{
    [SerializeField]
    Image mPreview;
    [SerializeField]
    private RectTransform mContent;
    [SerializeField]
    private Text mTarget;
    [SerializeField]
    private GameObject mSkinItemPrefab;
    [SerializeField]
    private Text mTitle;
    [SerializeField]
    private GameObject mBallShowEffect;
    [SerializeField]
    private Button mAdBtn;
    [SerializeField]
    private Text mAdText;


    private UISkinItem mLastSelected;
    /// <summary>
    /// Ad placement id, -1 until the ad system calls SetRewardVideoAdId.
    /// </summary>
    private int mAdId = -1;
    private bool mCanShowAD;
    /// <summary>
    /// True from OnClickAd until any ad callback; while it is set, OnClickCallBack ignores clicks,
    /// so the selection cannot change under the ad.
    /// </summary>
    private bool mAdShowing;
    /// <summary>
    /// Set by the rewarded callback and consumed on close, so each grant is applied at most once.
    /// </summary>
    private bool mCanGetReward;

    void Start()
    {
        mTitle.text   = CfgDataLangText.T("SKIN_TITLE");
        mAdText.text = CfgDataLangText.T("mission.AD_TRY");
        // Ad readiness is sampled once here; later changes arrive through OnAdStateChange.
        mCanShowAD = AdManager.GetInstance().RewardedVideoAdReady();
        mAdBtn.transform.gameObject.SetActive(mCanShowAD);

        // Both registrations must stay paired with the removals in OnDestroy.
        GameGlobal.RegisterRewardState(OnAdStateChange);
        GameGlobal.RegisterMissionUpdateListener(OnMissionUpdate);
        InitSkin();
    }

    private void OnDestroy()
    {
        GameGlobal.UnRegisterRewardState(OnAdStateChange);
        GameGlobal.UnRegisterMissionUpdateListener(OnMissionUpdate);
    }

    private void OnAdStateChange(bool aCanShow)
    {
        mCanShowAD = aCanShow;
        // Re-running the selection recomputes the ad button for the new readiness.
        if (mLastSelected)
        {
            OnClickCallBack(mLastSelected);
        }
    }

    private void OnMissionUpdate(CfgDataMission aMission)
    {
        dPlayer curPlayer = DataManager.GetInstance().GetPlayer();
        for (int i = 0; i < curPlayer.missionShowList.Count; ++i)
        {
            dMissionData lMission = curPlayer.missionShowList[i];
            if (lMission.id == aMission.id)
            {
                // Only a mission present in the player's shown list pops the rewards view; its
                // close callback refreshes every item's unlock and new-icon state, then reselects
                // the current item.
                RewardsData lData = new RewardsData(new GoodsData(CfgDataSkin.GetData(aMission.ballSkinIndex)), aMission.GetTargetDesc());
                UIManager.GetInstance().ShowRewardsView(lData, () =>
                {
                    RefreshSkin();
                    OnClickCallBack(mLastSelected);
                });
            }
        }
    }
    void OnClickCallBack(UISkinItem aItem)
    {
        // Null items, and clicks made while an ad is on screen, are ignored.
        if (aItem && !mAdShowing)
        {
            mPreview.sprite = aItem.icon();
            CfgDataMission lConfig = CfgDataMission.GetDataByBallKey(aItem.GetData().key);
            mTarget.text = lConfig.GetTargetDesc();
            if (mLastSelected)
            {
                mLastSelected.SetSelected(false);
            }
            aItem.SetSelected(true);
            mLastSelected = aItem;
            bool canWatchAD = false;
            CfgDataSkin lDataSkin = aItem.GetData();
            bool isOpen = SkinManager.GetInstance().GetSkinIsOpened(lDataSkin.key);
            // The ad button appears only when ads can show and the skin is still locked, and then
            // only for a trial skin or one whose mission is a watch-ad type; the try label also
            // needs a trial skin.
            if (mCanShowAD && !isOpen)
            {
                if (lDataSkin.cantry || MissionManager.GetInstance().IsWatchAdType((MISSION_TYPE)lConfig.missionType))
                {
                    canWatchAD = true;
                }
            }
            mAdBtn.interactable = canWatchAD;
            mAdBtn.transform.gameObject.SetActive(canWatchAD);
            mAdText.transform.parent.gameObject.SetActive(canWatchAD && lDataSkin.cantry);
            // The show effect is active only for opened skins.
            mBallShowEffect.SetActive(isOpen);
        }
    }

    public void OnClickExit()
    {
        if (mLastSelected)
        {
            SkinManager lManager = SkinManager.GetInstance();
            int lSkinKey = mLastSelected.GetData().key;
            // A locked selection is not equipped, so the previous skin stays current.
            if (lManager.GetSkinIsOpened(lSkinKey))
            {
                lManager.SetCurrentSkin(lSkinKey);
                GameGlobal.GameRebuildBall();
                SdkHelperFacebookAppEvents.GetInstance().logSkin_setEvent(lSkinKey);
            }
            
        }
        Dictionary<string, dMissionData> lData = DataManager.GetInstance().GetPlayer().GetAllMissionData();
        foreach (var lKey in lData.Keys)
        {
            // Every mission still in the SHOWED state is passed on after the panel has been
            // viewed.
            if (lData[lKey].state == MISSION_STATE.SHOWED)
            {
                GameGlobal.MissionAfterSkinViewShow(lData[lKey].id);
            }
        }
        Destroy(gameObject);
    }

    public void OnClickAd()
    {
        // Readiness is checked again at click time; mAdShowing is set before the show call, so a
        // callback fired from within that call still clears it.
        if (AdManager.GetInstance().RewardedVideoAdReady())
        {
            mAdShowing = true;
            AdManager.GetInstance().RewardedVideoAdShow(this);
        }
    }
    private void InitSkin()
    {
        SkinManager lManager = SkinManager.GetInstance();
        CfgDataSkin[] lConfigSkins = lManager.GetAllSkins();
        int lCurrentKey = lManager.GetCurrentSkinKey();
        UISkinItem curItem = null;
        dPlayer lPlayer = DataManager.GetInstance().GetPlayer();
        for (int i = 0; i < lConfigSkins.Length; ++i)
        {
            CfgDataSkin lData = lConfigSkins[i];
            GameObject lObj = Instantiate(mSkinItemPrefab, mContent);
            UISkinItem lItem = lObj.GetComponent<UISkinItem>();
            if (lItem)
            {
                lItem.UpdateWithData(new GoodsData(lData), lManager.GetSkinIsOpened(lData.key));
                lItem.SetOnClickCallback(OnClickCallBack);
                // The new icon marks skins whose unlocking mission is in the SHOWED state.
                MISSION_STATE lState = lPlayer.GetMissionData(CfgDataMission.GetDataByBallKey(lData.key).id).state;
                lItem.SetNewIconActive(lState == MISSION_STATE.SHOWED);
            }
            if (lCurrentKey == lData.key)
            {
                curItem = lItem;
            }
        }
        GridLayoutGroup lGroup = mContent.GetComponent<GridLayoutGroup>();
        Rect lRect = mContent.rect;
        // Example: content 600 wide with cells 180 wide fits 3 columns; 10 skins then need 4 rows,
        // so cells 200 high give a height of 800. Width goes to sizeDelta as 0.
        int lColNeed = Mathf.FloorToInt(lRect.width / lGroup.cellSize.x);
        int lRowNeed = Mathf.CeilToInt((float)lConfigSkins.Length / lColNeed);
        lRect.height = lRowNeed * lGroup.cellSize.y;
        lRect.width = 0;
        mContent.sizeDelta = lRect.size;
        // Expects one listed skin to match the current skin key, since curItem is used directly.
        mPreview.sprite = curItem.icon();
        OnClickCallBack(curItem);
    }

    private void RefreshSkin()
    {
        // Updates the existing items in place instead of rebuilding them.
        UISkinItem[] lSkins = mContent.GetComponentsInChildren<UISkinItem>();
        SkinManager lManager = SkinManager.GetInstance();
        dPlayer lPlayer = DataManager.GetInstance().GetPlayer();
        foreach (UISkinItem skin in lSkins)
        {
            skin.Refresh(lManager.GetSkinIsOpened(skin.GetData().key));
            MISSION_STATE lState = lPlayer.GetMissionData(CfgDataMission.GetDataByBallKey(skin.GetData().key).id).state;
            skin.SetNewIconActive(lState == MISSION_STATE.SHOWED);
        }
    }
    int IRewardVideoAdListener.GetRewardVideoAdId()
    {
        return mAdId;
    }

    void IRewardVideoAdListener.OnRewardVideoAdCompleted()
    {
        mAdShowing = false;
    }

    void IRewardVideoAdListener.OnRewardVideoAdFailed()
    {
        mAdShowing = false;
    }

    void IRewardVideoAdListener.OnRewardVideoAdRewarded()
    {
        mAdShowing = false;
        // Only this callback grants the reward; completion or failure alone leaves mCanGetReward
        // unchanged.
        mCanGetReward = true;
    }

    /// <summary>
    /// The reward is applied on close, not on the rewarded callback, after mAdShowing is cleared so
    /// the refresh at the end is not ignored.
    /// </summary>
    void IRewardVideoAdListener.OnRewardVideoAdClosed()
    {
        mAdShowing = false;
        if (mCanGetReward && mLastSelected != null)
        {
            // Cleared first so that a repeated close cannot apply the reward twice. A trial skin
            // is traded outright; otherwise a watch-ad mission gets one update.
            mCanGetReward = false;
            CfgDataMission lData = CfgDataMission.GetDataByBallKey(mLastSelected.GetData().key);
            MissionManager lManager = MissionManager.GetInstance();
            if (mLastSelected.GetData().cantry)
            {
                SkinManager.GetInstance().TradeSkinWithKey(mLastSelected.GetData().key);
            }
            else if (lManager.IsWatchAdType((MISSION_TYPE)lData.missionType))
            {
                lManager.UpdateMission((MISSION_TYPE)lData.missionType);
            }
            OnClickCallBack(mLastSelected);
        }
    }

    void IRewardVideoAdListener.SetRewardVideoAdId(int id)
    {
        mAdId = id;
    }
}
