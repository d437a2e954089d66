/// <summary>
/// 状态类型接口
/// </summary>
public class StateBase
{
    private string mName;
    protected StateMachine mStMachine;

    public StateBase()
    {
    }

    public string GetName()
    {
        // Falls back to an empty string before Init has run, so callers never get null.
        return mName ?? string.Empty;
    }

    /// <summary>
    /// StateMachine.AddState calls this once per state, binding its name and owning machine.
    /// </summary>
    public virtual void Init(string name, StateMachine stMachine)
    {
        this.mName = name;
        this.mStMachine = stMachine;
    }

    /// <summary>
    /// The base Enter, Action and Leave succeed with no effect; StateMachine ignores their return
    /// values.
    /// </summary>
    public virtual bool Enter(string preStateName)
    {
        return true;
    }

    public virtual bool Action()
    {
        return true;
    }

    public virtual bool Leave()
    {
        return true;
    }

    public virtual void OnUpdate(float dt)
    {
    }

    public virtual bool OnTouch(System.EventHandler ev)
    {
        return true;
    }

    public virtual void OnDestroy()
    {
        // Drops the back-reference so a destroyed state no longer reaches its machine.
        this.mStMachine = null;
    }
}
