/*
 * Base for scene units that each wrap one Transform. It holds an id, a deleted flag and a life
 * time, and offers position, rotation and scale setters plus update, show and hide hooks for
 * subclasses to override. Subclasses must assign mTrans before these methods are used. OnDestroy
 * detaches the object and destroys it.
 */
using UnityEngine;

public class uUnit
{
    //----------------------------------------
    // 成员
    //----------------------------------------
    private int            mId;        // 自己id
    /// <summary>
    /// Subclass constructors set this, and every setter here reads it.
    /// </summary>
    protected Transform        mTrans;
    /// <summary>
    /// IsValid returns the opposite of this flag, and subclasses stop their timed work once it is
    /// set.
    /// </summary>
    protected bool            mDeleted;
    /// <summary>
    /// This class only stores the value, and subclasses whose OnUpdate uses it count it down.
    /// </summary>
    protected float            mLifeTime;
    //----------------------------------------
    public uUnit()
    {
    }
    //----------------------------------------
    public int MId
    {
        get
        {
            return this.mId;
        }
        set
        {
            this.mId = value;
        }
    }
    //----------------------------------------
    public virtual void OnUpdate(float dt){}
    //----------------------------------------
    public virtual void SetPosition(Vector3 pos)
    {
        mTrans.position = pos;
    }
    //----------------------------------------
    public virtual void SetPosition(float x, float y, float z)
    {
        mTrans.position = new Vector3(x, y, z);
    }
    //----------------------------------------
    public virtual void SetLocalPosition(float x, float y, float z)
    {
        mTrans.localPosition = new Vector3(x, y, z);
    }
    //----------------------------------------
    public virtual void SetLocalPosition(Vector3 pos)
    {
        mTrans.localPosition = pos;
    }
    //----------------------------------------
    public virtual void SetLocalPositionY(float y)
    {
        // The vector is rebuilt because localPosition returns a copy, and x and z keep their
        // current values.
        mTrans.localPosition = new Vector3(mTrans.localPosition.x, y, mTrans.localPosition.z);
    }
    //----------------------------------------
    public virtual void SetLocalRotation(float x, float y, float z)
    {
        mTrans.localRotation = Quaternion.Euler(x, y, z);
    }
    //----------------------------------------
    public virtual void SetLossyScale(float x, float y, float z)
    {
        // lossyScale is read-only, so the local scale is set to give it under the parent's scale.
        Vector3 p = mTrans.parent != null ? mTrans.parent.lossyScale : Vector3.one;
        // A parent lossy scale of (2,2,2) and a wanted (1,1,1) give a local scale of
        // (0.5,0.5,0.5). A zero parent axis divides to infinity or NaN.
        mTrans.localScale = new Vector3(x / p.x, y / p.y, z / p.z);
    }
    //----------------------------------------
    public virtual Vector3 GetLocalPosition()
    {
        return mTrans.localPosition;
    }
    //----------------------------------------
	public virtual void SetLifeTime(float t)
	{
		mLifeTime = t;
	}
    //----------------------------------------
    public virtual bool IsValid()
    {
        return !mDeleted;
    }
    //----------------------------------------
	public virtual void SetDelete(bool delete)
	{
		mDeleted = delete;
	}
    //----------------------------------------
	public virtual void OnDestroy()
	{
		// The object is detached first, because Destroy only takes effect at the end of the frame
		// and the old parent's hierarchy should not hold it until then.
		mTrans.parent = null;
		MonoBehaviour.Destroy(mTrans.gameObject);
	}
    //----------------------------------------
    public virtual void Show()
    {
    }
    //----------------------------------------
    public virtual void Hide()
    {
    }
    //----------------------------------------
}
