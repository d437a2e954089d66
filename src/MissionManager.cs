/*
 * Tracks mission progress. Game events call UpdateMission with a mission type and a value. It
 * updates the player's saved record for every configured mission of that type and reports newly
 * completed missions to GameGlobal. The UI then moves missions on to SHOWED and END with the two
 * after-show methods. Mission rows come from CfgDataMission and per-player state from the dPlayer
 * fetched in OnStart, so OnStart must run before any update.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-player progress for one mission, saved through the player.
/// </summary>
public class dMissionData
{
    public string   id;
    public int      count;
    public int      targetCount;
    public MISSION_STATE state;


    public dMissionData() { }

    /// <summary>
    /// Starts progress at 0 in the DEFAULT state; targetCount keeps its default of 0.
    /// </summary>
    public dMissionData(string _id)
    {
        this.id = _id;
        this.count  = 0;
        this.state = MISSION_STATE.DEFAULT;
    }
}
public class MissionManager : ManagerBase
{
    private static MissionManager   _ins = null;

    private string      mCfgRootPath = null;
    private dPlayer     mPlayer;

    /// <summary>
    /// How an event value is applied to progress; matched against each row's collectType.
    /// </summary>
    private enum MISSION_COLLECT_TYPE
    {
        ADD         = 0,
        MAX         = 1,
        MIN         = 2,
        EQUAL       = 3,
    }

    public MissionManager() { }

    public static MissionManager GetInstance() {
        if (_ins == null) {
            _ins = new MissionManager();
        }
        return _ins;
    }

    public override void OnAwake() {
        GameGlobal.SetMissionManager( this );
    }

    public override void OnStart() {
        this.mPlayer = DataManager.GetInstance().GetPlayer();
    }

    public override void OnUpdate(float dt) {
    }

    /// <summary>
    /// value defaults to 1, which is one step of an ADD mission.
    /// </summary>
    public void     UpdateMission(MISSION_TYPE missionType, int value = 1)
    {
        List<CfgDataMission> missionList = GetMissionDataWithType(missionType);
        if (missionList == null) {
            return;
        }
        dMissionData aMissionData;
        List<CfgDataMission>  tmpList = new List<CfgDataMission>();
        foreach (CfgDataMission subData in missionList) {
            aMissionData = this.mPlayer.GetMissionData(subData.id);
            // Missions already at COMPLETE or a later state are left untouched.
            if (aMissionData.state >= MISSION_STATE.COMPLETE)
            {
                continue;
            }
            switch ((MISSION_COLLECT_TYPE)subData.collectType) {
                // Sums the values: count 3, value 1 and target 4 give 4, which completes the
                // mission.
                case MISSION_COLLECT_TYPE.ADD:
                    aMissionData.count += value;
                    if (aMissionData.count >= subData.targetCount) {
                        aMissionData.state = MISSION_STATE.COMPLETE;
                    }
                    break;                
                // Keeps the highest value seen: count 5, value 8 and target 10 store 8 without
                // completing.
                case MISSION_COLLECT_TYPE.MAX:
                    if (value > aMissionData.count) {
                        aMissionData.count = value;
                        if (value >= subData.targetCount)
                        {
                            aMissionData.state = MISSION_STATE.COMPLETE;
                        }
                    }
                    break;                
                // Only a value below the stored count replaces it, and the mission completes once
                // that value is at or under the target.
                case MISSION_COLLECT_TYPE.MIN:
                    if (value < aMissionData.count) {
                        aMissionData.count = value;
                        if (value <= subData.targetCount)
                        {
                            aMissionData.state = MISSION_STATE.COMPLETE;
                        }
                    }
                    break;                
                // Completes only on an exact match with the target; any other value changes
                // nothing.
                case MISSION_COLLECT_TYPE.EQUAL:
                    if (value == subData.targetCount) {
                        aMissionData.count = value;
                        aMissionData.state = MISSION_STATE.COMPLETE;
                    }
                    break;
            }
            // Saved for every mission processed, even when unchanged; a collectType outside 0 to 3
            // matches no case.
            this.mPlayer.SetMissionData(aMissionData);

            if (aMissionData.state == MISSION_STATE.COMPLETE) {
                tmpList.Add(subData);
            }
        }

        //更新已完成的任务，在这儿进行更新是因为在上面的循环中过程中会更新任务状态，例如下个等级任务进也变成已完成了，这个时候会导致UI重复显示
        if (tmpList.Count > 0) {
            this.mPlayer.RefreshMissionShowList();
            foreach (CfgDataMission data in tmpList){
                GameGlobal.OnMissionComplete(data);
            }
        }

    }

    /// <summary>
    /// Moves a completed mission to SHOWED; unknown ids and unfinished missions are ignored.
    /// </summary>
    public void MissionAfterShow(string missionId) {
        CfgDataMission mission = GetMissionDataWithID(missionId);
        if (mission == null) {
            return;
        }
        dMissionData missionData = this.mPlayer.GetMissionData(missionId);
        if (missionData.state < MISSION_STATE.COMPLETE)
        {
            return;
        }
        missionData.state = MISSION_STATE.SHOWED;
        this.mPlayer.RefreshMissionShowList();
        this.mPlayer.SetMissionData(missionData);
    }

    /// <summary>
    /// Sets END for any known id, whatever its current state.
    /// </summary>
    public void MissionAfterSkinViewShow(string missionId) {
        CfgDataMission mission = GetMissionDataWithID(missionId);
        if (mission == null) {
            return;
        }
        dMissionData missionData = this.mPlayer.GetMissionData(missionId);
        missionData.state = MISSION_STATE.END;
        this.mPlayer.SetMissionData(missionData);
    }

    public List<CfgDataMission> GetMissionDataWithType(MISSION_TYPE aType) {
        return CfgDataMission.GetDataByMissionType(aType);
    }

    public CfgDataMission GetMissionDataWithID(string aID) {
        return CfgDataMission.GetData(aID);
    }

    /// <summary>
    /// True only for the four VEDIO_SHOW types listed.
    /// </summary>
    public bool IsWatchAdType(MISSION_TYPE aType) {
        bool isWatch = false;
        switch (aType)
        {
            case MISSION_TYPE.VEDIO_SHOW_103:
            case MISSION_TYPE.VEDIO_SHOW_105:
            case MISSION_TYPE.VEDIO_SHOW_110:
            case MISSION_TYPE.VEDIO_SHOW_112:
                isWatch = true;
                break;
            default:
                break;
        }
        return isWatch;
    }
}
