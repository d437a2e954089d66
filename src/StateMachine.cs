/*
 * Keeps named states in a table with at most one current state, and switches between them through
 * each state's Leave, Enter and Action hooks. States must be registered with AddState before
 * EnterState can select them. Updates and touches reach only the current state.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 状态机类
/// </summary>
public class StateMachine
{
    private readonly string mName;

    /// <summary>
    /// 当前系统
    /// </summary>
    private StateBase mCurState;

    /// <summary>
    /// 当前状态名字
    /// </summary>
    private string mCurStateName;

    /// <summary>
    /// 当前所有状态
    /// </summary>
    private Hashtable mAllState = new Hashtable();

    public StateMachine(string name)
    {
        this.mName = name != null ? name : "unnamed StateMachine";
    }

    public virtual void AddState(string name, StateBase state)
    {
        if (name == null || state == null)
        {
            Debug.LogError("StateMachine.AddState: invalid data: name=" + (name ?? string.Empty));
            return;
        }
        // Duplicate names are logged and rejected, so the first registration under a name is kept.
        if (this.GetState(name) != null)
        {
            Debug.LogError("state name redefine: smname=" + (this.mName ?? string.Empty) + ",stname= " + (name ?? string.Empty));
            return;
        }
        state.Init(name, this);
        this.mAllState.Add(name, state);
    }

    public StateBase GetState(string name)
    {
        // Unknown names yield null; a null key would make the Hashtable throw, so callers check
        // for null before calling.
        return mAllState[name] as StateBase;
    }

    public virtual void OnUpdate(float dt)
    {
        if (mCurState != null)
            mCurState.OnUpdate(dt);
    }

    /// <summary>
    /// 切换到某个系统中
    /// </summary>
    /// <param name="tarStateName"></param>
    public void EnterState(string tarStateName)
    {
        string preStateName = null;
        if (mCurState != null)
        {
            preStateName = mCurState.GetName();
            // Re-entering the current state returns early, so neither Leave nor Enter runs.
            if (tarStateName == preStateName)
                return;
            // The old state is left before the target is looked up, so an unknown target name
            // leaves the machine with no current state.
            mCurState.Leave();
            mCurState = null;
            mCurStateName = null;
        }

        if (tarStateName != null)
        {
            StateBase tarState = this.GetState(tarStateName);
            if (tarState != null)
            {
                // Enter runs before the state becomes current and gets the previous name, or null
                // when none was active; Action runs once it is current.
                tarState.Enter(preStateName);
                mCurState = tarState;
                mCurStateName = tarStateName;
                tarState.Action();
            }
        }
    }

    public void Stop()
    {
        EnterState(null);
    }

    public bool OnTouch(System.EventHandler ev)
    {
        if (mCurState != null)
            return mCurState.OnTouch(ev);
        return true;
    }

    public virtual void OnDestroy()
    {
        // Stopping first gives the active state its Leave call before any state is destroyed.
        this.Stop();
        foreach (StateBase st in this.mAllState.Values)
        {
            st.OnDestroy();
        }
        this.mAllState.Clear();
        this.mAllState = null;
    }

    /// <summary>
    /// 获取当前是否某个状态
    /// </summary>
    /// <param name="stName"></param>
    /// <returns></returns>
    public bool IsState(string stName)
    {
        // With no current state the stored name is null, so IsState(null) returns true.
        if (this.mCurStateName == stName)
            return true;
        return false;
    }
}
