/*
 * Gives access to skin configuration, the current skin, the per-skin state kept by the player, and
 * the skin icon sprites. OnStart loads every sprite under Imgs/UI/atlas/skin_icon into a table
 * keyed by sprite name. GetSkinIconWithKey looks up the icon names from the skin row in that
 * table, so icons are available only after OnStart.
 */
using System;
using System.Collections;
using UnityEngine;

public class SkinManager : ManagerBase {
    #region ---------- 成员变量 ----------
    private static SkinManager _ins = null;
    /// <summary>
    /// Maps sprite name to Sprite; filled in OnStart.
    /// </summary>
    Hashtable mSkinTextures;
    #endregion

    #region ---------- 构造函数 ----------
    public SkinManager() {
    }
    #endregion


    #region ---------- 成员函数 ----------
    public static SkinManager GetInstance() {
        if (_ins == null) {
            _ins = new SkinManager();
        }

        return _ins;
    }

    public override void OnStart() {
        base.OnStart();
        mSkinTextures = new Hashtable();
        // Only Sprite assets are kept; two sprites with the same name would make Hashtable.Add
        // throw.
        Array temp = Resources.LoadAll("Imgs/UI/atlas/skin_icon");
        foreach (UnityEngine.Object aCs in temp) {
            if (aCs is Sprite) {
                Sprite spt = (Sprite)aCs;
                mSkinTextures.Add(spt.name, spt);
            }
        }
    }

    public CfgDataSkin[] GetAllSkins() {
        return CfgDataSkin.GetAll();
    }

    public CfgDataSkin GetSkinConfigWithKey(int key) {
        return CfgDataSkin.GetData(key);
    }

    public int GetCurrentSkinKey() {
        return DataManager.GetInstance().GetPlayer().GetCurBallKey();
    }

    public string GetCurrentSkinPrefabName() {
        return GetSkinPrefabNameWithKey(GetCurrentSkinKey());
    }

    /// <summary>
    /// Returns null when no skin row exists for the key.
    /// </summary>
    public string GetSkinPrefabNameWithKey(int aKey) {
        string aStr = null;
        CfgDataSkin skinCfg = GetSkinConfigWithKey(aKey);
        if (skinCfg != null) {
            aStr = skinCfg.prefabname;
        }
        return aStr;
    }

    // 返回是解锁还是未解锁 的图标
    public Sprite GetSkinIconWithKey(int aKey, bool aLock = true) {
        Sprite atlasSprite = null;
        CfgDataSkin skinCfg = GetSkinConfigWithKey(aKey);
        if (skinCfg != null) {
            // 是禁用图标 还是 可用图标
            string aStr = !aLock? skinCfg.icondis : skinCfg.iconnor;
            // aLock true, the default, picks iconnor, and false picks icondis. A name not in the
            // table makes the Hashtable lookup return null, so the method returns null.
            if (aStr != null) {
                atlasSprite = (Sprite)mSkinTextures[aStr];
            }
        }
        return atlasSprite;
    }

    public void SetCurrentSkin(int aKey) {
        DataManager.GetInstance().GetPlayer().SetCurBallKey(aKey);
    }

    public bool GetSkinIsOpened(int aKey) {
        return DataManager.GetInstance().GetPlayer().IsBallOpened(aKey);
    }

    public SKIN_STATE GetSkinState(int aKey) {
        return DataManager.GetInstance().GetPlayer().GetBallStateWithKey(aKey);
    }

    /// <summary>
    /// SetBallState receives aKey - 1, so key 1 is passed as 0, while the getters take the key
    /// unchanged.
    /// </summary>
    public void SetSkinState(int aKey, SKIN_STATE aState) {
        DataManager.GetInstance().GetPlayer().SetBallState(aKey - 1, aState);
    }

    public void TradeSkinWithKey(int aKey) {
        SetSkinState(aKey, SKIN_STATE.TRIAL);
    }

    /// <summary>
    /// A skin that is only on trial is relocked when this runs, and the current skin falls back to
    /// key 1.
    /// </summary>
    public void CheckTrialSkin() {
        int cKey = GetCurrentSkinKey();
        if (GetSkinState(cKey) == SKIN_STATE.TRIAL) {
            SetSkinState(cKey, SKIN_STATE.LOCK);
            SetCurrentSkin(1);
        }
    }

    #endregion

}
