/*
 * Holds the player's saved state in a serializable record and wraps it with getters and setters
 * that mark it dirty. OnUpdate writes through the storage object on the first tick after any
 * change. Load must run after CfgDataSkin has loaded, because it sizes the per-skin state array
 * from the loaded skin count. A trial skin key and a few flags such as the new-high-score flag
 * live only in memory and are reset by Load and by game events.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 内部使用的数据,可存储数据
/// </summary>
[Serializable]
public class dPlayerInner
{
    public int startTime;
    public int curLevel;
    public bool sound = true;
    public bool music = true;
    public bool vibrate = true;
    public int curBallKey;
    public SKIN_STATE[] ballSkins;
    public int highScore;
    public int adsStatus;
    public Dictionary<string, dMissionData> missions;
}

/// <summary>
/// 存储类型的数据, 属性私有化
/// </summary>
[Serializable]
public class dPlayer
{
    private dPlayerInner mDatas;
    private bool mNeedSave;
    /// <summary>
    /// The storage object owns the saved record. Save asks it to write, and Load takes the record
    /// from it.
    /// </summary>
    private readonly Storage<dPlayerInner> mStorage;

    public bool lastLevelIsWin = false;
    public bool isNewHighScore = false;

    /// <summary>
    /// Values above 0 override the saved ball key in GetCurBallKey. -1 means no trial.
    /// </summary>
    public int trialSkinKey = -1;
    public dPlayer( Storage<dPlayerInner> st )
    {
        mStorage = st;
    }

    public void OnUpdate(float dt)
    {
        if(mNeedSave)
        {
            Save();
        }
    }

    public void OnAwake()
    {
        Load();
    }

    public void OnStart()
    {
        var am = AudioManager.GetInstance();
        am.SetMusicOn(GetCanPlayMusic());
        am.SetSoundOn(GetCanPlaySound());
    }

    /// <summary>
    /// Fills in defaults for anything missing or zero: start time is now, level is 1 and ball key
    /// is 1. A record with no data is created and handed to storage. The skin state array only
    /// grows, and existing states are copied over. The first skin is forced open on every load.
    /// None of these fixes set the save flag.
    /// </summary>
    public void Load()
    {
        var curTime = (int)Tools.GetTimeStampSecond();
        mDatas = mStorage.Load();
        if (mDatas == null)
        {
            mDatas = new dPlayerInner();
            mStorage.SetData(mDatas);
        }
        if(mDatas.startTime<=0)
        {
            mDatas.startTime = curTime;
        }
        if(mDatas.curLevel<=0)
        {
            mDatas.curLevel = 1;
        }
        var skins = CfgDataSkin.GetAll();
        int skinCnt = skins.Length;
        if (mDatas.ballSkins == null)
        {
            mDatas.ballSkins = new SKIN_STATE[skinCnt];
        }
        else if (mDatas.ballSkins.Length < skinCnt)
        {
            var ss = new SKIN_STATE[skinCnt];
            for (int i = 0; i < mDatas.ballSkins.Length; i++)
            {
                ss[i] = mDatas.ballSkins[i];
            }
            mDatas.ballSkins = ss;
        }
        mDatas.ballSkins[0] = SKIN_STATE.OPEN;
        mDatas.curBallKey = mDatas.curBallKey > 0 ? mDatas.curBallKey : 1;

        if (mDatas.missions == null)
        {
            mDatas.missions = new Dictionary<string, dMissionData>();
        }
        trialSkinKey = -1;

        isNewHighScore = false;
    }

    /// <summary>
    /// The flag is cleared before the write, so a change made during the save triggers another save
    /// on the next tick.
    /// </summary>
    public void Save()
    {
        mNeedSave = false;
        mStorage.Save();
    }

    public void OnGameRestart()
    {
        isNewHighScore = false;
    }

    public void OnGameWin()
    {
        lastLevelIsWin = true;
    }

    public void OnGameFailed()
    {
        lastLevelIsWin = false;
        trialSkinKey = -1;
    }

    public int GetStartTime()
    {
        return mDatas.startTime;
    }

    #region 可直接改变的属性
    public int GetCurLevel()
    {
        return mDatas.curLevel;
    }
    public void SetCurLevel(int curLevel)
    {
        mDatas.curLevel = curLevel;
        mNeedSave = true;
    }

    public bool GetCanPlaySound()
    {
        return mDatas.sound;
    }
    public void SetCanPlaySound(bool aValue)
    {
        mDatas.sound = aValue;
        mNeedSave = true;
    }
    //播放背景音乐
    public bool GetCanPlayMusic()
    {
        return mDatas.music;
    }
    public void SetCanPlayMusic(bool aValue)
    {
        mDatas.music = aValue;
        mNeedSave = true;
    }
    public bool GetVibrateOn()
    {
        return mDatas.vibrate;
    }
    public void SetVibrateOn(bool on)
    {
        mDatas.vibrate = on;
        mNeedSave = true;
    }
    /// <summary>
    /// A trial skin takes priority over the owned skin without changing the saved key.
    /// </summary>
    public int GetCurBallKey()
    {
        if (trialSkinKey > 0)
        {
            return trialSkinKey;
        }
        return mDatas.curBallKey;
    }
    public int SetCurBallKey(int aKey)
    {
        mDatas.curBallKey = aKey;
        mNeedSave = true;
        return aKey;
    }
    /// <summary>
    /// Keys are 1-based: key 3 reads ballSkins[2]. Keys outside 1..Length report LOCK.
    /// </summary>
    public SKIN_STATE GetBallStateWithKey(int aKey)
    {
        var s = SKIN_STATE.LOCK;
        if (aKey >= 1 && aKey <= mDatas.ballSkins.Length)
        {
            s = mDatas.ballSkins[aKey - 1];
        }
        return s;
    }
    //第几个球就是第几个状态 计数
    public bool IsBallOpened(int aKey)
    {
        var r = false;
        if (aKey >= 1 && aKey < mDatas.ballSkins.Length + 1)
        {
            var state = mDatas.ballSkins[aKey - 1];
            r = state != SKIN_STATE.LOCK;
        }
        return r;
    }
    //完成的时候改变
    public void SetBallState(int aIndex, SKIN_STATE aState)
    {
        if (aIndex >= 0 && aIndex < mDatas.ballSkins.Length)
        {
            mDatas.ballSkins[aIndex] = aState;
            mNeedSave = true;
        }
    }
    public int GetHighScore()
    {
        return mDatas.highScore;
    }
    /// <summary>
    /// Only a strictly higher score counts. It sets the new-high-score flag, which stays set until
    /// OnGameRestart or Load.
    /// </summary>
    public bool UpdateHighScore( int highScore )
    {
        if (highScore > mDatas.highScore)
        {
            isNewHighScore = true;
            SetHighScore(highScore);
            return true;
        }
        return false;
    }
    public void SetHighScore(int highScore)
    {
        mDatas.highScore = highScore;
        mNeedSave = true;
    }

    #endregion


    #region 任务相关
    /// <summary>
    /// Missing ids get a new record that is added to the table straight away, but no save is
    /// flagged for it.
    /// </summary>
    public dMissionData GetMissionData(string id)
    {
        if (mDatas.missions.ContainsKey(id))
        {
            return mDatas.missions[id];
        }
        var m = new dMissionData(id);
        mDatas.missions.Add(id, m);
        return m;
    }

    public Dictionary<string, dMissionData> GetAllMissionData()
    {
        return mDatas.missions;
    }

    /// <summary>
    /// Only sets the save flag. The argument is not written anywhere.
    /// </summary>
    public void SetMissionData(dMissionData data)
    {
        mNeedSave = true;
    }

    public List<dMissionData> missionShowList = new List<dMissionData>();

    /// <summary>
    /// Rebuilds the shared list so it holds only missions in the COMPLETE state, in the order the
    /// table enumerates them.
    /// </summary>
    public void RefreshMissionShowList()
    {
        missionShowList.Clear();
        foreach(var m in mDatas.missions.Values)
        {
            if (m.state == MISSION_STATE.COMPLETE)
            {
                missionShowList.Add(m);
            }
        }
    }
    #endregion

    #region Ads相关
    public int mAdCount = 0;
    /// <summary>
    /// adsStatus 0 or below means ads are shown. SetAdsShowEnable stores 0 for enabled and 1 for
    /// disabled.
    /// </summary>
    public bool GetAdsShowEnable()
    {
        return mDatas.adsStatus <= 0;
    }
    public void SetAdsShowEnable(bool enable)
    {
        if(enable)
        {
            mDatas.adsStatus = 0;
        }
        else
        {
            mDatas.adsStatus = 1;
        }
        mNeedSave = true;
    }
    #endregion
}
