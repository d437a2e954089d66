/*
 * Loads ball skin rows and attaches each one's prefab from Resources under Prefabs/balls/. Rows
 * whose prefab can't be found are logged and dropped. The remaining rows can be looked up by key
 * or read as an array in load order, and the player data sizes its per-skin state array from that
 * array.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 球皮肤
/// </summary>
public class CfgDataSkin : CfgDataBase
{
    public int key;
    public string icondis;
    public string iconnor;
    public string name;
    public string prefabname;
    public bool cantry;//是否允许试用

    public GameObject mPfb;
    private static Hashtable sCfgs;
    private static CfgDataSkin[] sCfgArrs;

    private const string SKIN_PFB_ROOT_PATH = "Prefabs/balls/";
    private bool mIsValid = true;

    protected override void AfterLoad()
    {
        mIsValid = true;
        // Resources.Load returns null when no asset exists at the path, and that null is what
        // marks the row invalid.
        mPfb = Resources.Load<GameObject>(SKIN_PFB_ROOT_PATH + prefabname);
        if (mPfb == null)
        {
            Debug.LogErrorFormat("CfgDataSkin get skin pfb failed:{0}", key);
            mIsValid = false;
        }
    }

    protected override bool CheckValid()
    {
        return mIsValid;
    }

    /// <summary>
    /// Every row gets AfterLoad before the validity check, so each prefab is loaded while the table
    /// is built. A duplicate key throws. A null list clears only the key table.
    /// </summary>
    public static void Load(List<CfgDataSkin> list)
    {
        sCfgs = new Hashtable();
        if (list == null) return;
        var num = list.Count;
        CfgDataSkin s;
        var _t = new List<CfgDataSkin>();
        for (int i = 0; i < num; i++)
        {
            s = list[i];
            s.AfterLoad();
            if (!s.CheckValid()) continue;
            sCfgs.Add(s.key, s);
            _t.Add(s);
        }
        num = _t.Count;
        sCfgArrs = new CfgDataSkin[num];
        for (int i = 0; i < num; i++)
        {
            sCfgArrs[i] = _t[i];
        }
    }

    public static CfgDataSkin GetData(int key)
    {
        return (CfgDataSkin)sCfgs[key];
    }

    public static GameObject GetSkinPfb(int key)
    {
        var s = GetData(key);
        if (s != null)
        {
            return s.mPfb;
        }
        return null;
    }

    /// <summary>
    /// Returns the internal array itself, not a copy.
    /// </summary>
    public static CfgDataSkin[] GetAll()
    {
        return sCfgArrs;
    }

    public CfgDataSkin() { }
}
