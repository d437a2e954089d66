/*
 * Static hub that game code calls into: it drives the frame loop of the manager singletons,
 * forwards game events to the game box, UI, audio, vibration and mission managers, and sends ad,
 * purchase and mission results to registered listeners. Awake stores the instance and calls
 * OnAwake on each manager in list order. Start builds GameConst's hoop tables, then calls OnStart
 * on each manager. Update passes Time.deltaTime to each manager's OnUpdate. The player, audio,
 * vibrate and mission references come in through the Set methods and are never null-checked; the
 * game box is checked only in GameIsGuiding and GameShieldIsWorking.
 */
using UnityEngine;

using GameSdk;

public class GameGlobal : MonoBehaviour
{
    public delegate void AdStateListener(bool canshow);

    public delegate void IAPStateListener(IAP_TYPE aType, bool aStatus);

    public delegate void MissionUpdateListener(CfgDataMission aMission);

    /// <summary>
    /// The listener chains live on the instance rather than in static fields, so every register,
    /// unregister and notify call needs the sInstance that Awake sets.
    /// </summary>
    private AdStateListener mAdListener;

    private MissionUpdateListener mMissionUpdateListener;

    private IAPStateListener mIAPListenner;

    /// <summary>
    /// OnIAPInitFinish writes this before notifying listeners, so they can read the result here as
    /// well.
    /// </summary>
    public static bool iapInitSuccess = false;

	public static void SetPlayer(dPlayer player)
	{
        sPlayer = player;
	}

	public static void SetGameBox(GameBox gameBox)
	{
        sGameBox = gameBox;
	}

    public static void SetMainCameraLogic(MainCameraLogic cameraLogic)
    {
        sMainCamera = cameraLogic;
    }

    /// <summary>
    /// Only an index above zero asks for a specific palette, so the default -1 and 0 both pick at
    /// random, and a lookup that returns null also falls back to random. The background colour
    /// reaches the camera only after SetMainCameraLogic has run.
    /// </summary>
    public static CfgDataColor RefreshColorCfg(int idx = -1)
    {
        sColorCfg = null;

        if (idx > 0) {
            sColorCfg = CfgDataColor.GetData(idx);
        }

        if (sColorCfg == null) {
            sColorCfg = CfgDataColor.GetRandom();
        }

        if (sMainCamera != null) {
            sMainCamera.SetBgColor(sColorCfg.clBg);
        }

        return sColorCfg;
    }

    /// <summary>
    /// Null until RefreshColorCfg first runs; CalcHoopColors covers that case with the default
    /// colours.
    /// </summary>
    public static CfgDataColor GetColorCfg()
    {
        return sColorCfg;
    }

    public static void SetAudioManager(AudioManager audioMgr)
    {
        sAudioMgr = audioMgr;
    }

    public static void SetVibrateManager(VibrateManager vibrateMgr)
    {
        sVibrateMgr = vibrateMgr;
    }

    public static void SetMissionManager(MissionManager missionMgr) {
        sMissionMgr = missionMgr;
    }

    private static ManagerBase[] sMgrs;
    private static int sMgrCount;

    private static CfgDataColor sColorCfg;
    private static GameGlobal sInstance;

    void Awake()
    {
        GameGlobal.sInstance = this;

        // The order of this list is the order of every OnAwake, OnStart and OnUpdate call.
        GameGlobal.sMgrs = new ManagerBase[] {
            DataManager.GetInstance(),
            UnitManager.GetInstance(),
            AudioManager.GetInstance(),
            UIManager.GetInstance(),
            SkinManager.GetInstance(),
            MissionManager.GetInstance(),
            VibrateManager.GetInstance(),
            AdManager.GetInstance()
        };
        GameGlobal.sMgrCount = GameGlobal.sMgrs.Length;
        for (int i = 0; i < GameGlobal.sMgrCount; ++i) {
            GameGlobal.sMgrs[i].OnAwake();
        }
    }

    /// <summary>
    /// GameConst.OnStart runs first so the hoop flag tables exist before any manager starts.
    /// </summary>
    void Start()
    {
        // Const inits
        GameConst.OnStart();

        // All managers inits
        for (int i = 0; i < GameGlobal.sMgrCount; ++i) {
            GameGlobal.sMgrs[i].OnStart();
        }
    }

    void Update()
    {
        float dt = Time.deltaTime;
        for (int i = 0; i < GameGlobal.sMgrCount; ++i) {

            GameGlobal.sMgrs[i].OnUpdate(dt);
        }
    }

    static dPlayer sPlayer;
    static GameBox sGameBox;
    static MainCameraLogic sMainCamera;
    static AudioManager sAudioMgr;
    static VibrateManager sVibrateMgr;
    static MissionManager sMissionMgr;

    public static void OnGameWin()
    {
        // The level advances before the win screen opens, but the screen receives the finished
        // level: finishing level 5 stores 6 and shows 5. sPlayer.OnGameWin runs last.
        int prevLevel = sPlayer.GetCurLevel();
        sPlayer.SetCurLevel( prevLevel + 1 );

        UIManager.GetInstance().ShowGameWin( prevLevel );

        sPlayer.OnGameWin();
    }

    public static void OnGameFailed()
    {
        UIManager.GetInstance().ShowGameFailed();

        sPlayer.OnGameFailed();
    }

    /// <summary>
    /// Min and max are inclusive, as NormalRandom takes them. The optional extra hoop always spins
    /// at the full-break speed.
    /// </summary>
    public static float[] CalcHoopAngleSpeedList( int count, int min, int max, bool addFreeHoop )
    {
        int listCount = count;
        if (addFreeHoop) {
            ++listCount;
        }
        float[] list = new float[listCount];

        for (int i = 0; i < count; ++i) {
            list[i] = GameConst.HOOP_ANGLE_SPEED_BASE * Tools.NormalRandom( min, max );
        }

        // The extra hoop takes the last slot, index count: with count 3 the list holds 4 entries,
        // and entry 3 is -120.
        if (addFreeHoop) {
            list[count] = GameConst.HOOP_FULL_BREAK_ANGLE_SPEED;
        }

        return list;
    }

    /// <summary>
    /// Gives each hoop one shared table from HOOP_FLAG_ARRAYS, so a hoop's number of set items is
    /// twice the drawn index. GameConst.OnStart must have run first.
    /// </summary>
    public static bool[][] CalcHoopFlagList( int count, int min, int max, bool addFreeHoop )
    {
        int listCount = count;
        if (addFreeHoop) {
            ++listCount;
        }
        bool[][] list = new bool[listCount][];

        if (min < 0) {
            min = 0;
        }
        if (max > GameConst.HOOP_ITEM_COUNT_HALF) {
            max = GameConst.HOOP_ITEM_COUNT_HALF;
        }
        // Integer Random.Range excludes its upper bound, so the +1 makes max inclusive: min 2 and
        // max 20 clamp to 2 and 18, max becomes 19, and the draw falls in 2..18.
        max += 1;

        for (int i = 0; i < count; ++i) {
            list[i] = GameConst.HOOP_FLAG_ARRAYS[Random.Range( min, max )];
        }

        if (addFreeHoop) {
            // The extra hoop's table has every item set.
            list[listCount - 1] = GameConst.HOOP_FULL_FLAGS;
        }

        return list;
    }

    public static bool[][] CalcGuideLevelHoopFlagList( int count )
    {
        int listCount = count;
        bool[][] list = new bool[listCount][];

        for (int i = 0; i < count; ++i) {
            // Every entry points to the same guide table instance.
            list[i] = GameConst.GUIDE_LEVEL_HOOP_FLAG;
        }

        return list;
    }

	public static Color[] CalcHoopColors()
	{
        CfgDataColor cfgColor = GetColorCfg();
        if (cfgColor == null) {
            return CfgDataColor.DEFAULT_HOOP_COLORS;
        } else {
            return cfgColor.clHoopColors;
        }
	}

    /// <summary>
    /// Returns true when any ring item under the hit window at this angle has its flag set. After
    /// the 90-degree shift, angles below 180 gain two turns (720 degrees, 72 items, a multiple of
    /// 36). This keeps those indices positive without changing which item is hit.
    /// </summary>
    public static bool CheckHoopBreakAble( float hoopCurAngle, bool[] flags )
    {
        hoopCurAngle -= GameConst.HOOP_BREAK_ANGLE_CENTER;
        if (hoopCurAngle < GameConst.HOOP_BREAK_ANGLE_CENTER + 90.0f) {
            hoopCurAngle += 720;
        }

        float len = hoopCurAngle / GameConst.HOOP_ITEM_ANGLE_VALUE;
        // The window len - 0.7 to len + 0.7 becomes one or two whole indices. Angle 95 shifts to
        // 5, then to 725: len 72.5, from = floor(72.79) + 1 = 73, to = floor(74.19) = 74, so items
        // 1 and 2 are checked. Angle 90 gives len 72 and checks only item 1.
        int fromIdx = Mathf.FloorToInt( len + GameConst.HOOP_BREAK_ITEM_RANGE_MIN + 0.99f ) + 1;
        int toIdx = Mathf.FloorToInt( len + GameConst.HOOP_BREAK_ITEM_RANGE_MAX + 0.99f );

        if (fromIdx > toIdx)
        {
            return false;
        }

        int flagIdx, i;
        for (i = fromIdx; i <= toIdx; ++i) {
            flagIdx = i;
            // After the shift, indices can reach 91, so they are wrapped back onto the 36-item
            // ring.
            if (flagIdx >= GameConst.HOOP_ITEM_COUNT) {
                flagIdx %= GameConst.HOOP_ITEM_COUNT;
            }
            if (flags[flagIdx]) {
                return true;
            }
        }

        return false;
    }

    public static void GameRestart()
    {
        // The main view is shown after the restart. If the restarted box is in guide mode, the
        // game view replaces it at once and the guide is refreshed.
        sGameBox.RestartGame();
        UIManager.GetInstance().SwitchToMainView();

        if (sGameBox.IsGuiding()) {
            UIManager.GetInstance().SwitchToGameView();
            sGameBox.RefreshGuide();
        }
    }

    public static void GameRelive()
    {
        sGameBox.DoRelive();

        MissionUpdate(MISSION_TYPE.RELIVE_COUNT, 1);
    }

    public static void GameOnPanelClicked()
    {
        sGameBox.OnPanelClicked();
    }

    public static void GameOnBallDownToBottom(int idx)
    {
        sGameBox.OnBallDownToBottom(idx);
    }

    public static void GameOnGuideStep(GameConst.GUIDE_ST st)
    {
        UIManager ui = UIManager.GetInstance();
        // START also switches to the game view before showing its message; END, like any other
        // value, hides the guide message.
        switch (st) {
        case GameConst.GUIDE_ST.START:
            ui.SwitchToGameView();
            ui.GuideMsgShow(CfgDataLangText.T("guide.STEP_01"));
            break;
        case GameConst.GUIDE_ST.STEP_2:
            ui.GuideMsgShow(CfgDataLangText.T("guide.STEP_02"));
            break;
        case GameConst.GUIDE_ST.STEP_3:
            ui.GuideMsgShow(CfgDataLangText.T("guide.STEP_03"));
            break;
        default:
            UIManager.GetInstance().GuideMsgHide();
            break;
        }
    }

    public static bool GameIsGuiding()
    {
        // Safe before SetGameBox: it then reports no guide.
        if (sGameBox == null) {
            return false;
        }

        return sGameBox.IsGuiding();
    }

    public static void GameShieldEnable()
    {
        sGameBox.ShieldEnable();

        // Each shield use counts one toward SHIELD_USE missions, just as each relive counts toward
        // RELIVE_COUNT.
        MissionUpdate(MISSION_TYPE.SHIELD_USE, 1);
    }

    public static bool GameShieldIsWorking()
    {
        return (sGameBox != null) && sGameBox.ShieldIsWorking();
    }

    public static void GameOnShieldDisabled()
    {
        UIManager.GetInstance().GameOnShieldDisabled();
    }

    public static void GameRebuildBall()
    {
        sGameBox.BallRebuild( sPlayer.GetCurBallKey() );
    }

    public static void MissionUpdate(MISSION_TYPE type, int value) {
        // sMissionMgr comes from SetMissionManager and is not null-checked, so every mission call
        // needs it set first.
        sMissionMgr.UpdateMission(type, value);
    }

    public static void MissionAfterShow(string missionId) {
        sMissionMgr.MissionAfterShow(missionId);
    }

    public static void MissionAfterSkinViewShow(string missionId) {
        sMissionMgr.MissionAfterSkinViewShow(missionId);
    }

    public static void OnMissionComplete(CfgDataMission cfg)
    {
        // The skin is opened before listeners run, so they see it unlocked; the analytics event is
        // logged last.
        SkinManager.GetInstance().SetSkinState(cfg.ballSkinIndex, SKIN_STATE.OPEN);

        if (sInstance.mMissionUpdateListener != null) {
            sInstance.mMissionUpdateListener(cfg);
        }

        SdkHelperFacebookAppEvents.GetInstance().logSkin_unlockEvent(cfg.ballSkinIndex);
    }

    public static void RegisterMissionUpdateListener(MissionUpdateListener aListener) {
        // Delegates combine into a multicast chain. Registering the same listener twice makes it
        // run twice, and each unregister removes one occurrence.
        if (sInstance.mMissionUpdateListener == null) {
            sInstance.mMissionUpdateListener = aListener;
        } else {
            sInstance.mMissionUpdateListener += aListener;
        }
    }

    public static void UnRegisterMissionUpdateListener(MissionUpdateListener aListener) {
        // Removing the last listener leaves the field null, which is why each notify path tests
        // for null.
        if (sInstance.mMissionUpdateListener != null) {
            sInstance.mMissionUpdateListener -= aListener;
        }
    }

    public static void GameUpdateRuntimeData(dGameUpdateData data)
    {
        UIManager.GetInstance().UpdateGameViewData( data );

        // The SCORE_IN_ONE_GAME mission gets a value only when UpdateHighScore reports a new best.
        // HOOP_BREAK_TOTAL gets data.count on every call.
        if (sPlayer.UpdateHighScore( data.totalScore )) {
            MissionUpdate( MISSION_TYPE.SCORE_IN_ONE_GAME, data.totalScore );
        }
        MissionUpdate( MISSION_TYPE.HOOP_BREAK_TOTAL, data.count );
    }

    public static void PlaySoundBallBreak()
    {
        sAudioMgr.PlaySound( 0, "sound_ball_break" );
    }

    public static void PlaySoundHoopBreak( int count )
    {
        // The count selects a name through GetHoopBreakSoundName's clamped table, so counts past
        // the end reuse the last sound.
        sAudioMgr.PlaySound( 0, GameConst.GetHoopBreakSoundName( count ) );
    }

    public static void PlaySoundLevelComplete()
    {
        sAudioMgr.PlaySound( 1, "sound_level_complete" );
    }

    public static void PlayMusicBgm()
    {
        sAudioMgr.PlayMusic( "music_BGM" );
    }

    public static void Vibrate()
    {
        // Uses DEFAULT_VIBRATE_TIME, 0.02.
        sVibrateMgr.Vibrate( GameConst.DEFAULT_VIBRATE_TIME );
    }

    public static void Vibrate( float time )
    {
        sVibrateMgr.Vibrate( time );
    }

    /// <summary>
    /// Listeners get true when a reward video has loaded, and false from AdOnRewardVideoUsed once
    /// one is used.
    /// </summary>
    public static void AdOnRewardVideoLoadOk() {
        if (sInstance.mAdListener != null) {
            sInstance.mAdListener(true);
        }
    }

    public static void RegisterRewardState(AdStateListener aAd) {
        if (sInstance.mAdListener == null) {
            sInstance.mAdListener = aAd;
        } else {
            sInstance.mAdListener += aAd;
        }
    }

    public static void UnRegisterRewardState(AdStateListener aAd) {
        if (sInstance.mAdListener != null) {
            sInstance.mAdListener -= aAd;
        }
    }

    public static void AdOnRewardVideoUsed()
    {
        if (sInstance.mAdListener != null) {
            sInstance.mAdListener(false);
        }
    }

    public static void OnIAPInitFinish(bool aSuccess) {
        GameGlobal.iapInitSuccess = aSuccess;
        if (sInstance.mIAPListenner != null) {
            sInstance.mIAPListenner(IAP_TYPE.INIT, aSuccess);
        }
    }

    public static void OnIAPFinish(SdkHelperGoogleBillingClient.RESPONSE_CODE code) {
        // Only two codes change the defaults. LOAD_OK reports true when the player's ads are
        // already off. OK reports true, tells AdManager the no-ads purchase succeeded, and
        // prepares a success tip. Any other code reports false and shows no tip. Listeners always
        // receive a PURCHASE event, and it comes before any tip.
        bool status = false;

        string tips = null;
        switch (code)
        {
            case SdkHelperGoogleBillingClient.RESPONSE_CODE.LOAD_OK:
                status = !DataManager.GetInstance().GetPlayer().GetAdsShowEnable();
                break;
            case SdkHelperGoogleBillingClient.RESPONSE_CODE.OK:
                status = true;
                AdManager.GetInstance().OnBuyNoAdsOk(true);
                tips = CfgDataLangText.T("purchase.PURCHASE_SUCCESS");
                break;
        }

        if (sInstance.mIAPListenner != null) {
            sInstance.mIAPListenner(IAP_TYPE.PURCHASE, status);
        }

        if (tips != null)
        {
            UIManager.GetInstance().ShowTipsWithMsg(tips);
        }
        
    }

    public static void RegisterIAPStateListener(IAPStateListener aIap) {
        if (sInstance.mIAPListenner == null) {
            sInstance.mIAPListenner = aIap;
        } else {
            sInstance.mIAPListenner += aIap;
        }
    }

    public static void UnRegisterIAPStateListener(IAPStateListener aIap) {
        if (sInstance.mIAPListenner != null) {
            sInstance.mIAPListenner -= aIap;
        }
    }
}
