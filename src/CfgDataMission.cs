/*
 * Loads mission rows and indexes them three ways: by id, by mission type, and by the ball skin a
 * mission unlocks. AfterLoad turns the stored int type into MISSION_TYPE before the row is
 * inserted, so the type grouping depends on that order. GetTargetDesc joins a row with the
 * player's saved progress to build display text.
 */
using LitJson;
using System.Collections.Generic;

/// <summary>
/// 任务配置表
/// </summary>
public class CfgDataMission : CfgDataBase
{
    public int missionType;//任务类型
    public int ballSkinIndex;//球的索引 配置顺序
    public int collectType;//星星收集类型
    public int targetCount;//主题目标数量
    public string descKey;//描述文字
    public int needVedio;//是否需要广告

    public MISSION_TYPE missionTypeEnum;

    private static Dictionary<string, CfgDataMission> sCfgs;
    private static Dictionary<MISSION_TYPE, List<CfgDataMission>> sListsByType;
    private static Dictionary<int, CfgDataMission> sMissionByBallKeys;

    protected override bool CheckValid()
    {
        return true;
    }

    protected override void AfterLoad()
    {
        base.AfterLoad();
        missionTypeEnum = (MISSION_TYPE)missionType;
    }

    /// <summary>
    /// Every table is recreated first, so each table stays empty after a null list. Adding a
    /// duplicate id throws.
    /// </summary>
    public static void Load(List<CfgDataMission> list)
    {
        sCfgs = new Dictionary<string, CfgDataMission>();
        sListsByType = new Dictionary<MISSION_TYPE, List<CfgDataMission>>();
        sMissionByBallKeys = new Dictionary<int, CfgDataMission>();
        if (list == null) return;
        var num = list.Count;
        CfgDataMission s;
        for (int i = 0; i < num; i++)
        {
            s = list[i];
            s.AfterLoad();
            if (!s.CheckValid())
            {
                continue;
            }
            sCfgs.Add(s.id, s);
            s.InsertToList();
        }
    }

    /// <summary>
    /// Groups rows by type in load order, creating a group the first time its type appears. Rows
    /// with a negative ballSkinIndex are left out of the skin table. Two rows with the same skin
    /// index make Dictionary.Add throw.
    /// </summary>
    private void InsertToList()
    {
        List<CfgDataMission> l;
        if (sListsByType.ContainsKey(missionTypeEnum))
        {
            l = sListsByType[missionTypeEnum];
        }
        else
        {
            l = new List<CfgDataMission>();
            sListsByType.Add(missionTypeEnum, l);
        }
        l.Add(this);
        if(ballSkinIndex>=0)
        {
            sMissionByBallKeys.Add(ballSkinIndex, this);
        }
    }

    /// <summary>
    /// The localized text is a format string: {0} is the player's current count and {1} is the
    /// target. For example, "Break {0}/{1}" with count 3 and target 10 gives "Break 3/10".
    /// GetMissionData creates a progress record if none exists yet.
    /// </summary>
    public string GetTargetDesc()
    {
        var md = DataManager.GetInstance().GetPlayer().GetMissionData(id);
        return string.Format(CfgDataLangText.T(descKey), md.count, targetCount);
    }

    public static CfgDataMission GetData(string id)
    {
        if (sCfgs.ContainsKey(id))
        {
            return sCfgs[id];
        }
        return null;
    }

    public static CfgDataMission GetDataByBallKey(int aKey)
    {
        if(sMissionByBallKeys.ContainsKey(aKey))
        {
            return sMissionByBallKeys[aKey];
        }
        return null;
    }

    /// <summary>
    /// Returns the stored list itself, so changes made by a caller show up in later lookups. An
    /// unknown type gives null, not an empty list.
    /// </summary>
    public static List<CfgDataMission> GetDataByMissionType(MISSION_TYPE type)
    {
        if( sListsByType.ContainsKey( type ))
        {
            return sListsByType[type];
        }
        return null;
    }
}
