/*
 * Runs object pools for hoop and effect units and updates every unit that is in use each frame.
 * Units are never destroyed when released: a pop reuses a free instance or builds one more. Hoops
 * and effects share one increasing id counter, and a unit is tracked under that id while it is in
 * use. SetHoopPrefabs, SetEffectRoot and AddEffectPrefab must run before the matching pop, because
 * new units are built from what they store.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 单位管理器
/// </summary>
public class UnitManager : ManagerBase
{
    /************************************************/
    #region 单例准备
    private static UnitManager _ins;
    public static UnitManager GetInstance()
    {
        if (_ins == null)
        {
            _ins = new UnitManager();
        }
        return _ins;
    }

    #endregion
    /************************************************/
    #region Public cycle methods
    public override void OnStart() { }
    /// <summary>
    /// Hoops are updated before effects on every tick.
    /// </summary>
    public override void OnUpdate(float dt)
    {
        HoopUpdate(dt);
        EffectUpdate(dt);
    }
    #endregion

    /************************************************/
    #region 单位公共继承部分
    private void CreateNewUnitId(uUnit u)
    {
        mNextUnitId++;
        u.MId = mNextUnitId;
    }
    /// <summary>
    /// Starts at 0 and is incremented before use, so the first id is 1. Ids are never reused, and a
    /// unit gets a new one on every pop.
    /// </summary>
    private int mNextUnitId = 0;
    #endregion 

    /************************************************/
    #region 栏杆对象池
    public void SetHoopPrefabs(Transform root, GameObject pfbHoopRoot, GameObject pfbHoopItem, GameObject pfbHoopFull)
    {
        mTransHoopRoot = root;
        mPfbHoopRoot = pfbHoopRoot;
        mPfbHoopItem = pfbHoopItem;
        mPfbHoopFull = pfbHoopFull;
    }
    /// <summary>
    /// Grows the pool by one hidden hoop when no free hoop is left. The popped hoop gets a fresh id
    /// and is tracked as running under it.
    /// </summary>
    public uHoop HoopPop()
    {
        int count = mPoolHoopFree.Count;
        if (count <= 0)
        {
            int createNum = 1;
            for (int i = 0; i < createNum; i++)
            {
                var u = new uHoop(mTransHoopRoot, mPfbHoopRoot, mPfbHoopItem, mPfbHoopFull);
                u.Hide();
                mPoolHoopFree.Push(u);
            }
        }
        var o = mPoolHoopFree.Pop();
        CreateNewUnitId(o);
        mPoolHoopRunning.Add(o.MId, o);
        return o;
    }
    /// <summary>
    /// Negates the id so the released hoop no longer matches any running key. For example, hoop 7
    /// becomes -7, and HoopGet(7) then returns null.
    /// </summary>
    public void HoopPush(uHoop hoop)
    {
        mPoolHoopRunning.Remove(hoop.MId);
        hoop.MId = -hoop.MId;
        mPoolHoopFree.Push(hoop);
    }
    
    /// <summary>
    /// h.OnUpdate must not pop or push hoops, because changing the dictionary while it is being
    /// enumerated throws.
    /// </summary>
    public void HoopUpdate(float dt)
    {
        foreach(var h in mPoolHoopRunning.Values)
        {
            h.OnUpdate(dt);
        }
    }

    public uHoop HoopGet(int uid)
    {
        if(mPoolHoopRunning.ContainsKey(uid))
        {
            return mPoolHoopRunning[uid];
        }
        return null;
    }
    #region 栏杆对象池数据
    private Stack<uHoop> mPoolHoopFree = new Stack<uHoop>();
    private Dictionary<int, uHoop> mPoolHoopRunning = new Dictionary<int, uHoop>();
    private GameObject mPfbHoopRoot;
    private GameObject mPfbHoopItem;
    private GameObject mPfbHoopFull;
    private Transform mTransHoopRoot;
    #endregion

    #endregion

    /************************************************/
    #region 特效对象池
    public void SetEffectRoot(Transform rootTrans)
    {
        mTransEffectRoot = rootTrans;
    }
    public enum U_EFFECT_TYPE
    {
        PARTICLE,
        ANIMATOR,
        NORMAL
    };
    /// <summary>
    /// A name can be registered only once. A repeat is logged and the first prefab and type are
    /// kept.
    /// </summary>
    public void AddEffectPrefab(string name, GameObject pfb, U_EFFECT_TYPE type)
    {
        if (mEffectPfbs.ContainsKey(name))
        {
            Debug.LogErrorFormat("UnitManager.AddEffectPrefab err:{0}", name);
            return;
        }
        mEffectPfbs[name] = pfb;
        mEffectTypes[name] = type;
        mEffectFreeDict[name] = new Stack<uEffect>();
    }
    /// <summary>
    /// PARTICLE and ANIMATOR build their subclasses. NORMAL, or any other value, builds the base
    /// uEffect.
    /// </summary>
    private uEffect CreateEffect(U_EFFECT_TYPE type, string name, Transform root, GameObject pfb)
    {
        uEffect eff = null;
        switch (type)
        {
            case U_EFFECT_TYPE.PARTICLE:
                eff = new uEffectParticle(name, root, pfb);
                break;
            case U_EFFECT_TYPE.ANIMATOR:
                eff = new uEffectAnimator(name, root, pfb);
                break;
            default:
                eff = new uEffect(name, root, pfb);
                break;
        }
        return eff;
    }
    /// <summary>
    /// If the pooled effect is not a T, it goes straight back to the pool and default(T) is
    /// returned. The effect is not leaked, but it did take a new id.
    /// </summary>
    public T EffectPop<T>(string name)
    {
        var ef = EffectPop(name);
        if( ef == null )
        {
            return default(T);
        }
        if (ef is T)
        {
            return (T)(object)ef;
        }
        EffectPush(ef);
        return default(T);
    }
    /// <summary>
    /// An unregistered name returns null and does not create anything. The delete flag is cleared,
    /// so a recycled effect that was marked deleted is usable again.
    /// </summary>
    public uEffect EffectPop(string name)
    {
        if( !mEffectPfbs.ContainsKey(name) )
        {
            return null;
        }
        var stack = mEffectFreeDict[name];
        if (stack == null) return null;
        var count = stack.Count;
        if (count <= 0)
        {
            int createNum = 1;
            for (int i = 0; i < createNum; i++)
            {
                var u = CreateEffect(mEffectTypes[name], name, mTransEffectRoot, mEffectPfbs[name]);
                u.Hide();
                stack.Push(u);
            }
        }
        var o = stack.Pop();
        o.SetDelete(false);
        CreateNewUnitId(o);
        mEffectBusyDict.Add(o.MId, o);
        return o;
    }
    /// <summary>
    /// Moves the effect back under the shared effect root and onto the free stack for its own name.
    /// It is not hidden here. A null argument is ignored.
    /// </summary>
    public void EffectPush(uEffect effect)
    {
        if (effect == null) return;
        effect.ResetRoot(mTransEffectRoot);
        mEffectBusyDict.Remove(effect.MId);
        mEffectFreeDict[effect.mName].Push(effect);
    }
    /// <summary>
    /// Effects that report invalid are collected first and recycled after the loop, because
    /// removing them while enumerating mEffectBusyDict would throw.
    /// </summary>
    public void EffectUpdate(float dt)
    {
        List<uEffect> list = new List<uEffect>();
        foreach (var e in mEffectBusyDict.Values)
        {
            e.OnUpdate(dt);
            if (!e.IsValid())
            {
                list.Add(e);
            }
        }
        if(list.Count>0)
        {
            foreach(var x in list)
            {
                x.Hide();
                EffectPush(x);
            }
        }
    }
    /// <summary>
    /// Only sets the delete flag. The effect is hidden and returned to the pool by EffectUpdate
    /// once IsValid reports false. Unknown ids are ignored.
    /// </summary>
    public void EffectDelete(int effectId)
    {
        if(mEffectBusyDict.ContainsKey(effectId))
        {
            mEffectBusyDict[effectId].SetDelete(true);
        }
    }
    #region 特效对象池数据
    private Transform mTransEffectRoot;
    private Dictionary<string, GameObject> mEffectPfbs = new Dictionary<string, GameObject>();
    private Dictionary<string, U_EFFECT_TYPE> mEffectTypes = new Dictionary<string, U_EFFECT_TYPE>();
    private Dictionary<string, Stack<uEffect>> mEffectFreeDict = new Dictionary<string, Stack<uEffect>>();
    private Dictionary<int, uEffect> mEffectBusyDict = new Dictionary<int, uEffect>();
    #endregion

    #endregion
}
