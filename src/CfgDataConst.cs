/*
 * Keeps a name-to-row table of constant config rows and returns a constant's raw value string by
 * name, or null if no row has that name.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 常量配置表
/// </summary>
public class CfgDataConst : CfgDataBase
{
    public string name;
    public string type;
    public string value;

    private static Hashtable sCfgs;

    /// <summary>
    /// Hashtable.Add throws if two rows share a name. Later rows never overwrite earlier ones.
    /// </summary>
    public static void Load(List<CfgDataConst> list)
    {
        sCfgs = new Hashtable();
        if (list == null) return;
        var num = list.Count;
        CfgDataConst s;
        for (int i = 0;i<num;i++)
        {
            s = list[i];
            sCfgs.Add(s.name, s);
        }
    }

    public static string GetData(string name)
    {
        CfgDataConst cfg = (CfgDataConst)sCfgs[name];
        if( cfg != null )
        {
            return cfg.value;
        }
        return null;
    }

    public CfgDataConst() { }
}
