/*
 * Builds an effect unit from a prefab under a root transform and lets it be moved to another
 * parent and reset for reuse. A positive life time counts down in OnUpdate. When it runs out, the
 * effect drops its id from its parent hoop's stamp list and marks itself deleted. The parent unit
 * id is -1 while the effect is not attached to a hoop, and SetDelete sets it back to -1.
 */
using UnityEngine;

public class uEffect : uUnit
{
    public string        mName;
    protected int        mParentUnitId;
    //----------------------------------------
    public uEffect(string name,Transform root,GameObject pfbEffect)
    {
        GameObject go = MonoBehaviour.Instantiate(pfbEffect);
        mTrans = go.transform;
        mTrans.parent = root;
        mName = name;
        // Any id of 0 or below means no parent, because RemoveFromParentUnit acts only on ids
        // above 0.
        mParentUnitId = -1;
    }
    //----------------------------------------
    public virtual void Reset(Transform root)
    {
        ResetRoot(root);
        mTrans.localRotation = GameConst.ROTATION_ZERO;
        mTrans.localPosition = Vector3.zero;
    }
    //----------------------------------------
    public virtual void ResetRoot(Transform root)
    {
        // A null root leaves the parent unchanged, and so does a root that is already the parent.
        if (null!=root && mTrans.parent!=root)
        {
            mTrans.parent = root;
        }  
    }
    //----------------------------------------
    public override void OnUpdate(float dt)
    {
        // A life time of zero or less means no timed expiry, and Hide sets -1 for that case.
        if (mLifeTime>0 && !mDeleted)
        {
            mLifeTime -= dt;
            if (mLifeTime<=0)
            {
                // With 0.3 left and dt 0.5 the value drops to -0.2 and is set to -1, so the expiry
                // runs once only.
                mLifeTime = -1;
                RemoveFromParentUnit();
                mDeleted = true;
            }
        }
    }
    //----------------------------------------
    public override void Show()
    {
        mTrans.gameObject.SetActive(true);
    }
    //----------------------------------------
    public override void Hide()
    {
        mTrans.gameObject.SetActive(false);
        mLifeTime = -1;
    }
    //----------------------------------------
    public virtual void SetParentUnitId(int uid)
    {
        mParentUnitId = uid;
    }
    //----------------------------------------
    public virtual int GetParentUnitId()
    {
        return mParentUnitId;
    }
    //----------------------------------------
	public override void SetDelete(bool delete)
	{
		base.SetDelete(delete);
		// The parent id is cleared after the flag is set, so a deleted effect no longer points at
		// a hoop.
		mParentUnitId = -1;
	}
    //----------------------------------------
    public virtual void RemoveFromParentUnit()
    {
        if (mParentUnitId > 0)
        {
            uHoop hoop = UnitManager.GetInstance().HoopGet(mParentUnitId);
            // Only the hoop's record of this id is removed here, and the effect is flagged deleted
            // after this call returns.
            hoop.RemoveStampEffectId(MId);
        }
    }
}
