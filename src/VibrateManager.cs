/*
 * Turns vibration requests into calls on an Android Java SDK object. OnAwake switches vibration
 * on, registers this manager with GameGlobal, and looks up the Java singleton. If the lookup
 * fails, for example off Android or when the class is missing, the exception is logged and the
 * object stays null, so every vibrate call does nothing.
 */
using System;
using UnityEngine;

public class VibrateManager : ManagerBase
{
    /************************************************/
    #region 单例准备
    private static VibrateManager _ins;
    public static VibrateManager GetInstance()
    {
        if (_ins == null)
        {
            _ins = new VibrateManager();
        }
        return _ins;
    }

    #endregion

    /************************************************/
    #region Public cycle methods
    public override void OnAwake()
    {
        mVibrateOn = true;
        GameGlobal.SetVibrateManager(this);
        InitAndroidVibrate();
        Debug.LogWarningFormat("load vibrate object {0}", mJo!=null?mJo.ToString():"null");
    }
    public override void OnStart() { }
    public override void OnUpdate(float dt) { }

    #endregion

    /************************************************/
    #region 载入系统各自的震动接口准备
    private void InitAndroidVibrate()
    {
        // Any exception from JNI or class lookup is caught and logged as a warning, so startup
        // continues without vibration.
        try
        {
            AndroidJavaClass jcSdkManager = new AndroidJavaClass("org.lanbevio.sdk.SdkManager");
            if (jcSdkManager == null)
            {
                return;
            }
            mJo = jcSdkManager.CallStatic<AndroidJavaObject>("getInstance");
        }
        catch (Exception e)
        {
            Debug.LogWarning(e.ToString());
            return;
        }
        if (mJo == null)
        {
            return;
        }
    }
    #endregion

    #region 震动响应
    /// <summary>
    /// Only this in-memory flag changes. The saved player setting is kept separately in dPlayer.
    /// </summary>
    public void SetVibrateOn(bool on)
    {
        mVibrateOn = on;
    }
    /// <summary>
    /// Passes -1 for the duration, leaving the Java side to pick its own default pattern.
    /// </summary>
    public void Vibrate()
    {
        if (!mVibrateOn) return;
        if (mJo != null)
        {
            mJo.Call("vibrate", -1);
        }
    }
    /// <summary>
    /// Multiplies time by 1000 and truncates to int: 0.25 gives 250 and 0.0004 gives 0.
    /// Non-positive times are ignored before the Java object is checked.
    /// </summary>
    public void Vibrate(float time)
    {
        if (!mVibrateOn || time <= 0) return;
        if (mJo != null)
        {
            var t = (int)(time*1000);
            mJo.Call("vibrate", t);
        }
    }
    #endregion

    private bool mVibrateOn;
    private AndroidJavaObject mJo;
}
