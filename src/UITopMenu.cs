/*
 * Drives the top menu: a horizontal row of skin, no-ads and gift buttons and a vertical list of
 * setting, sound, music and vibration buttons. Visibility lives in mHorList and mVerList;
 * ChangeBtnState only edits a flag and marks the menu dirty, and the next Update applies all flags
 * at once through RefreshBtnList. The gift button follows the TIME_UNLOCK_102 mission: init
 * computes its deadline, Update shows the remaining time and CheckReward picks the button state
 * from the mission. Sound, music and vibration clicks flip the saved player setting and reapply
 * it.
 */
using GameSdk;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UITopMenu : MonoBehaviour
{
    /// <summary>
    /// Values below SETTING index mHorList; SETTING and later values index mVerList after SETTING
    /// is subtracted.
    /// </summary>
    private enum TOP_MENU_BUTTON
    {
        SKIN = 0,
        ADS,
        GIFT,

        SETTING,
        SOUND,
        MUSIC,
        VIBRATION,
    }

    [SerializeField]
    private Button mBtnSetting;

    [SerializeField]
    private Button mBtnSkin;
    [SerializeField]
    private GameObject mSkinRedDot;

    [SerializeField]
    private Button mBtnADS;

    [SerializeField]
    private Button mBtnGift;
    [SerializeField]
    private GameObject mGiftRedDot;
    [SerializeField]
    private Text mGiftCountDownLabel;

    [SerializeField]
    private Button mBtnSound;
    [SerializeField]
    private Button mBtnMusic;
    [SerializeField]
    private Button mBtnVibration;

    [SerializeField]
    private GameObject mVibrationImgOn;
    [SerializeField]
    private GameObject mVibrationImgOff;

    [SerializeField]
    private UISettingExpandAnimation mMenuBar;

    [SerializeField]
    private GameObject mMusciOnObject;
    [SerializeField]
    private GameObject mMusicOffObject;
    [SerializeField]
    private GameObject mSoundOnObject;
    [SerializeField]
    private GameObject mSoundOffObject;

    private dMissionData mMission;
    private dMissionData mRewardData;
    private bool mShow;
    private float mTimeStep;

    /// <summary>
    /// Visibility flags in enum order: SKIN, ADS, GIFT.
    /// </summary>
    private bool[] mHorList = new bool[] { true, true, true };
    /// <summary>
    /// Flags for SETTING, SOUND, MUSIC and VIBRATION, in that order.
    /// </summary>
    private bool[] mVerList = new bool[] { true, true, true, true };
    /// <summary>
    /// Seconds left on the gift countdown; -1 means no countdown and 0 means the time has run out.
    /// </summary>
    private int mCountDown = -1;

    /// <summary>
    /// Dirty flag, so several ChangeBtnState calls in one frame cost a single RefreshBtnList.
    /// </summary>
    private bool mNeedUpdateMenu = false;
    // Use this for initialization
    void Start()
    {
        mBtnSetting.onClick.AddListener(OnBtnSettingClicked);
        mBtnSkin.onClick.AddListener(OnBtnSkinClicked);
        mBtnADS.onClick.AddListener(OnBtnADSClicked);
        mBtnGift.onClick.AddListener(OnBtnGiftClicked);

        mBtnSound.onClick.AddListener(OnBtnSoundClicked);
        mBtnMusic.onClick.AddListener(OnBtnMusicClicked);
        mBtnVibration.onClick.AddListener(OnBtnVibrationClicked);
        init();
    }

    void RefreshBtnList()
    {
        // The horizontal count starts at 1, so with all three buttons shown it passes 4 and with
        // ADS hidden it passes 3; the vertical count starts at 0.
        int lHor = 1;
        for (int i = 0; i < mHorList.Length; ++i)
        {
            bool lShow = mHorList[i];
            lHor += lShow ? 1 : 0;
            TOP_MENU_BUTTON lType = (TOP_MENU_BUTTON)i;
            switch (lType)
            {
                case TOP_MENU_BUTTON.SKIN:
                    mBtnSkin.gameObject.SetActive(lShow);
                    break;
                case TOP_MENU_BUTTON.ADS:
                    mBtnADS.gameObject.SetActive(lShow);
                    break;
                case TOP_MENU_BUTTON.GIFT:
                    mBtnGift.gameObject.SetActive(lShow);
                    break;
            }
        }
        int lVer = 0;
        for (int i = 0; i < mVerList.Length; ++i)
        {
            bool lShow = mVerList[i];
            lVer += lShow ? 1 : 0;
            // The vertical list starts at SETTING, so indexes 0 to 3 are SETTING to VIBRATION.
            TOP_MENU_BUTTON lType = TOP_MENU_BUTTON.SETTING + i;
            switch (lType)
            {
                case TOP_MENU_BUTTON.SETTING:
                    mBtnSetting.gameObject.SetActive(lShow);
                    break;
                case TOP_MENU_BUTTON.SOUND:
                    mBtnSound.gameObject.SetActive(lShow);
                    break;
                case TOP_MENU_BUTTON.MUSIC:
                    mBtnMusic.gameObject.SetActive(lShow);
                    break;
                case TOP_MENU_BUTTON.VIBRATION:
                    mBtnVibration.gameObject.SetActive(lShow);
                    break;
            }
        }

        mMenuBar.UpdateItemCount(lHor, lVer);
    }

    void ChangeBtnState(TOP_MENU_BUTTON aBtnMenu, bool aShow)
    {
        bool[] lBtnList = mHorList;
        TOP_MENU_BUTTON lBtnMenu = aBtnMenu;
        if (lBtnMenu >= TOP_MENU_BUTTON.SETTING)
        {
            lBtnList = mVerList;
            // Example: MUSIC is 5 and SETTING is 3, so it writes mVerList[2]. Out-of-range values
            // are ignored but still mark the menu dirty.
            lBtnMenu = lBtnMenu - (int)TOP_MENU_BUTTON.SETTING;
        }
        
        if ((int)lBtnMenu >= 0 && (int)lBtnMenu < lBtnList.Length)
        {
            lBtnList[(int)lBtnMenu] = aShow;
        }
        mNeedUpdateMenu = true;
    }

    void Update()
    {
        
        if (mCountDown > 0)
        {
            // targetCount holds an absolute timestamp in seconds, so the remaining time is
            // recomputed from the clock each frame.
            mCountDown = mMission.targetCount - (int)Tools.GetTimeStampSecond();
            // Adding 59 rounds up to whole minutes: 3661 s becomes 3720 and shows as 01:02, and 30
            // s shows as 00:01.
            long hours = (mCountDown + 59)/3600;
            long min = (mCountDown + 59) % 3600 / 60;
            mGiftCountDownLabel.text = string.Format("{0:D2}:{1:D2}", hours, min);
        }
        else
        {
            // Runs CheckReward once, on the first frame the countdown is not positive; with no
            // countdown that is the very first frame.
            if (!mShow)
            {
                CheckReward();
                mShow = true;
            }
        }
        if (mNeedUpdateMenu)
        {
            RefreshBtnList();
            mNeedUpdateMenu = false;
        }
        
       
    }

    void init()
    {
        FitAudio();
        mMenuBar.ShowHorizontal(false);

        dPlayer lPlayer = DataManager.GetInstance().GetPlayer();
        bool lVibrate = lPlayer.GetVibrateOn();
        FitVibrate(lVibrate);
        List<CfgDataMission> lMissionList = MissionManager.GetInstance().GetMissionDataWithType(MISSION_TYPE.TIME_UNLOCK_102);
        if (lMissionList != null)
        {
            // Only the first mission of this type is used; a non-null list is expected to hold at
            // least one.
            CfgDataMission lConfig = lMissionList[0];
            mMission = lPlayer.GetMissionData(lConfig.id);
            MISSION_STATE lState = mMission.state;
            if (lState == MISSION_STATE.DEFAULT)
            {
                // Only a mission still in DEFAULT gets a deadline: the player's start time plus
                // the configured duration, with the remaining time clamped at 0.
                int lNow = (int)Tools.GetTimeStampSecond();
                mMission.targetCount = lPlayer.GetStartTime()+lConfig.targetCount;
                mCountDown = mMission.targetCount - lNow;
                mCountDown = mCountDown < 0 ? 0 : mCountDown;
                MissionManager.GetInstance().UpdateMission(MISSION_TYPE.TIME_UNLOCK_102);
            }
            CheckReward();
        }

        // The no-ads button follows the player's ads flag; later purchase results update it
        // through OnIapStateChange.
        ChangeBtnState(TOP_MENU_BUTTON.ADS, lPlayer.GetAdsShowEnable());
        GameGlobal.RegisterIAPStateListener(OnIapStateChange);
    }

    private void OnIapStateChange(IAP_TYPE aType, bool aStatus)
    {
        switch (aType)
        {
            case IAP_TYPE.INIT:
                break;
            case IAP_TYPE.PURCHASE:
                // A successful purchase hides the no-ads button and a failed one shows it; INIT
                // changes nothing.
                ChangeBtnState(TOP_MENU_BUTTON.ADS, !aStatus);
                break;
        }
    }

    void FitAudio()
    {
        // Applies the saved music and sound settings to both the on/off icons and AudioManager, so
        // init and the toggles share it.
        dPlayer lPlayer = DataManager.GetInstance().GetPlayer();
        bool playBGM = lPlayer.GetCanPlayMusic();
        mMusciOnObject.SetActive(playBGM);
        mMusicOffObject.SetActive(!playBGM);
        AudioManager.GetInstance().SetMusicOn(playBGM);

        bool canPlaySoundEffect = lPlayer.GetCanPlaySound();
        mSoundOnObject.SetActive(canPlaySoundEffect);
        mSoundOffObject.SetActive(!canPlaySoundEffect);
        AudioManager.GetInstance().SetSoundOn(canPlaySoundEffect);
    }

    void FitVibrate(bool vibrateOn)
    {
        VibrateManager.GetInstance().SetVibrateOn(vibrateOn);
        mVibrationImgOn.SetActive(vibrateOn);
        mVibrationImgOff.SetActive(!vibrateOn);
    }

    void OnDestroy()
    {
        GameGlobal.UnRegisterIAPStateListener(OnIapStateChange);
    }

    public void OnBtnSettingClicked()
    {
        // The setting handler and its exit handler make the same call; only the setting click is
        // logged.
        mMenuBar.ShowHorizontalOrVertical(true);
        SdkHelperFacebookAppEvents.GetInstance().logSettingEvent();
    }

    public void OnBtnSettingExitClieck()
    {
        mMenuBar.ShowHorizontalOrVertical(true);
    }

    public void OnBtnSkinClicked()
    {
        mSkinRedDot.SetActive(false);
        UIManager.GetInstance().ShowSkinView();
    }

    public void OnBtnADSClicked()
    {
        Debug.LogWarning("UITopMenu.OnBtnADSClicked");
        // Without a successful IAP init the player sees a tip and no purchase starts.
        if (!GameGlobal.iapInitSuccess)
        {
            UIManager.GetInstance().ShowTipsWithMsg(CfgDataLangText.T("purchase.INIT_FAILED"));
            return;
        }
        AdManager.GetInstance().DoBillingInApp_NoAds();
    }

    public void OnBtnGiftClicked()
    {
        CfgDataMission lConfig = MissionManager.GetInstance().GetMissionDataWithType(MISSION_TYPE.TIME_UNLOCK_102)[0];
        dMissionData lData = DataManager.GetInstance().GetPlayer().GetMissionData(lConfig.id);
        // The close callback calls CheckReward by name through Invoke, so renaming that method
        // breaks it without a compile error.
        UIManager.GetInstance().ShowUnLockView(lData, ()=> 
        {
            
            //Use deley to get right state
            Invoke("CheckReward",0.1f);
        });
        SdkHelperFacebookAppEvents.GetInstance().logGift_clickEvent(true);
    }



    public void OnBtnSoundClicked()
    {
        dPlayer lPlayer = DataManager.GetInstance().GetPlayer();
        bool lCanPlaySound = lPlayer.GetCanPlaySound();
        lPlayer.SetCanPlaySound(!lCanPlaySound);
        FitAudio();
        // Logs the setting as it was before the toggle, as the music handler does; the vibration
        // handler logs the new value.
        SdkHelperFacebookAppEvents.GetInstance().logSound_setEvent(lCanPlaySound);
    }

    public void OnBtnMusicClicked()
    {
        dPlayer lPlayer = DataManager.GetInstance().GetPlayer();
        bool lCanPlayMusic = lPlayer.GetCanPlayMusic();
        lPlayer.SetCanPlayMusic(!lCanPlayMusic);
        FitAudio();
        SdkHelperFacebookAppEvents.GetInstance().logMusic_setEvent(lCanPlayMusic);
    }

    public void OnBtnVibrationClicked()
    {
        dPlayer lPlayer = DataManager.GetInstance().GetPlayer();
        bool lVibrateOn = lPlayer.GetVibrateOn();
        lVibrateOn = !lVibrateOn;
        lPlayer.SetVibrateOn(lVibrateOn);
        FitVibrate(lVibrateOn);
        SdkHelperFacebookAppEvents.GetInstance().logVibrate_setEvent(lVibrateOn);
    }


    public void ShowRedDotIfNeed()
    {
        bool lShow = CheckHaveNewSkin();

        mSkinRedDot.SetActive(lShow);
    }

    bool CheckHaveNewSkin()
    {
        // True when any mission is in the SHOWED state, which lights the skin red dot.
        bool lShow = false;
        dPlayer lPlayer = DataManager.GetInstance().GetPlayer();
        Dictionary<string, dMissionData> lAllMissions = lPlayer.GetAllMissionData();
        foreach (var pair in lAllMissions)
        {
            if (pair.Value.state == MISSION_STATE.SHOWED)
            {
                lShow = true;
                break;
            }
        }
        return lShow;
    }

    void CheckReward()
    {
        
        if (mMission != null)
        {
            MISSION_STATE lState = mMission.state;
            switch (lState)
            {
                // Each finished mission state stops the countdown and hides the gift button and
                // its red dot; SHOWED also re-evaluates the skin red dot.
                case MISSION_STATE.END:
                    mCountDown = -1;
                    ChangeBtnState(TOP_MENU_BUTTON.GIFT, false);
                    mGiftRedDot.gameObject.SetActive(false);
                    break;
                case MISSION_STATE.COMPLETE:
                    mCountDown = -1;
                    ChangeBtnState(TOP_MENU_BUTTON.GIFT, false);
                    mGiftRedDot.gameObject.SetActive(false);
                    break;
                case MISSION_STATE.SHOWED:
                    mCountDown = -1;
                    ChangeBtnState(TOP_MENU_BUTTON.GIFT, false);
                    mGiftRedDot.gameObject.SetActive(false);
                    ShowRedDotIfNeed();
                    break;
                case MISSION_STATE.DEFAULT:
                    // While time remains the countdown label shows; once time is up the red dot
                    // replaces it.
                    if (mCountDown > 0)
                    {
                        ChangeBtnState(TOP_MENU_BUTTON.GIFT, true);
                        mGiftRedDot.gameObject.SetActive(false);
                        mGiftCountDownLabel.gameObject.SetActive(true);
                    }
                    else
                    {
                        ChangeBtnState(TOP_MENU_BUTTON.GIFT, true);
                        mGiftRedDot.gameObject.SetActive(true);
                        mGiftCountDownLabel.gameObject.SetActive(false);
                    }
                    break;
            }
        }
    }
}
