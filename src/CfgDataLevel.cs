/*
 * Indexes the per-level config rows by level number and tracks the highest level that was loaded.
 * GetData clamps any request above that level to the last level, so play can go on past the end of
 * the table.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CfgDataLevel : CfgDataBase
{
    public const int MIN_LEVEL = 1;
    /// <summary>
    /// Static, and only ever raised in Load, so a later load with fewer levels keeps the old
    /// maximum.
    /// </summary>
    public static int MAX_LEVEL = 0;
    public int level;
    public int hoopCount;
    public int breakCntMin;
    public int breakCntMax;
    public int angleSpeedMin;
    public int angleSpeedMax;

    private static Hashtable sCfgs;
    public CfgDataLevel() { }

    /// <summary>
    /// Rejects non-positive level or hoop counts, and min/max pairs that are reversed. A rejected
    /// row does not stop the load.
    /// </summary>
    protected override bool CheckValid()
    {
        if (level <= 0 || hoopCount <= 0 || breakCntMin > breakCntMax || angleSpeedMin > angleSpeedMax)
        {
            Debug.LogErrorFormat("CfgDataLevel err data:{0}", this);
            return false;
        }
        return true;
    }

    public static void Load(List<CfgDataLevel> list)
    {
        sCfgs = new Hashtable();
        if (list == null) return;
        var num = list.Count;
        CfgDataLevel s;
        for (int i = 0; i < num; i++)
        {
            s = list[i];
            if (!s.CheckValid()) continue;
            if(s.level>MAX_LEVEL)
            {
                MAX_LEVEL = s.level;
            }
            sCfgs.Add(s.level, s);
        }
        
        // Levels 1 to MAX_LEVEL are expected with no gaps. A gap is only logged, and GetData then
        // returns null for that level.
        for(int i=1;i<=MAX_LEVEL;i++)
        {
            if(sCfgs[i] == null )
            {
                Debug.LogErrorFormat("level cfg data missed:{0}", i);
            }
        }
    }

    /// <summary>
    /// Only the upper end is clamped: with MAX_LEVEL 40, a request for 55 returns level 40, while 0
    /// or a missing level returns null.
    /// </summary>
    public static CfgDataLevel GetData(int level)
    {
        if (level > MAX_LEVEL)
        {
            level = MAX_LEVEL;
        }
        return (CfgDataLevel)sCfgs[level];
    }
}
