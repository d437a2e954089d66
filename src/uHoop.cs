/*
 * Builds a ring from HOOP_ITEM_COUNT segment objects plus a separate full model that plays the
 * break animation. SetItemsFlagAndColor sets flags that pick each segment's colour and feed
 * CheckBreakSite. OnBreakStart begins a break that moves the ring along Y toward a target at a set
 * speed, and UpdateBreak advances it each frame. After breakDelay the full animation plays and the
 * segments are moved away. Once the target is reached and the total time has passed, OnBreakEnd
 * resets the break state. Effects stamped onto segments are tracked by id so they can be deleted
 * when the ring hides or breaks. Reset must run before the first colouring or break, because that
 * is where the full model is built.
 */
using System.Collections;
using UnityEngine;

public class uHoop : uUnit
{
    /// <summary>
    /// These are degrees per second around each axis, and SetAngleSpeed only ever sets Y.
    /// </summary>
    private Vector3         mAngleSpeed;
    // 整个圈圈
    private Transform        mFullTrans;
    private Animator        mFullAnim;
    private SkinnedMeshRenderer    mFullMeshRenderer;
    // 组成圈圈
    private readonly Transform[]        mItems;
    private readonly MeshRenderer[]        mItemMeshRenderer;
    /// <summary>
    /// The caller's array is stored as it is, not copied.
    /// </summary>
    private bool[]            mItemFlags;
    private GameBox            mGameBox;

    /// <summary>
    /// Keys are effect unit ids, and each value repeats its key.
    /// </summary>
    private Hashtable        mStampEffectIds;

    private GameObject        mPfbFull;
    /// <summary>
    /// This is an absolute local Y, worked out once in OnBreakStart.
    /// </summary>
    private float            mBreakMoveYTarget;
    private float            mBreakMoveYSpeed;
    private bool            mBreakMoveOk;
    private bool            mNeedBreak;
    /// <summary>
    /// -1 while no break is running; otherwise the seconds since OnBreakStart.
    /// </summary>
    private float            mBreakTime = -1;
    /// <summary>
    /// Seconds left before the break animation starts, or -1 when none is pending.
    /// </summary>
    private float            mBreakTimeDelay = -1;
    /// <summary>
    /// A negative total ends the break as soon as the move finishes.
    /// </summary>
    private float            mBreakTimeTotal = -1;
    //----------------------------------------
    public uHoop(Transform root,GameObject pfbRoot,GameObject pfbItem,GameObject pfbFull)
    {
        mAngleSpeed = Vector3.zero;
        GameObject go = MonoBehaviour.Instantiate(pfbRoot);
        mTrans = go.transform;
        mTrans.parent = root;
        mPfbFull = pfbFull;
        // init items
        mItems = new Transform[GameConst.HOOP_ITEM_COUNT];
        mItemMeshRenderer = new MeshRenderer[GameConst.HOOP_ITEM_COUNT];
        for (int i = 0; i<GameConst.HOOP_ITEM_COUNT; ++i)
        {
            GameObject goItem = MonoBehaviour.Instantiate(pfbItem);
            Transform trans = goItem.transform;
            mItems[i] = trans;
            // Each segment prefab needs a child named platform_element00 with a MeshRenderer,
            // otherwise Find returns null and this line throws.
            mItemMeshRenderer[i] = trans.Find("platform_element00").GetComponent<MeshRenderer>();
            trans.parent = mTrans;
            trans.localRotation = Quaternion.Euler(0,-i*GameConst.HOOP_ITEM_ANGLE_VALUE,0);
            trans.localScale = GameConst.HOOP_ITEM_SCALE;
        }
        mStampEffectIds = new Hashtable();
    }
    //----------------------------------------
    public void Reset()
    {
        // Builds the full model on first use and hides it, then brings every segment back to the
        // ring centre from wherever StartBreakAnim moved it.
        ResetFullAnim();
        for (int i=0,count=mItems.Length; i<count; ++i)
        {
            mItems[i].localPosition = Vector3.zero;
        }
    }
    //----------------------------------------
    public void ResetRotation(Quaternion rotation)
    {
        mTrans.rotation = rotation;
    }
    //----------------------------------------
    private void ResetFullAnim()
    {
        // The full model is created only once and then reused for later breaks.
        if (null == mFullTrans)
        {
            GameObject go = MonoBehaviour.Instantiate(mPfbFull);
            mFullTrans = go.transform;
            mFullTrans.parent = mTrans;
            mFullTrans.localPosition = Vector3.zero;
            mFullTrans.localRotation = GameConst.ROTATION_ZERO;
            // The full prefab needs a hoop_full child with an Animator, and that child needs a
            // yuanpan child with a SkinnedMeshRenderer.
            mFullAnim = mFullTrans.Find("hoop_full").GetComponent<Animator>();
            Transform yuan = mFullTrans.Find("hoop_full").Find("yuanpan");
            mFullMeshRenderer = yuan.GetComponent<SkinnedMeshRenderer>();
        }
        HideFullAnim();
        mBreakTime = -1;
        mBreakMoveOk = false;
    }
    //----------------------------------------
    public bool SetItemsFlagAndColor(GameBox gameBox,bool[] flags)
    {
        if (null==flags || null==gameBox)
        {
            return false;
        }
        mGameBox = gameBox;
        int count = mItems.Length;
        // A count mismatch asserts and returns false with the old flags kept, although mGameBox
        // has already been replaced by then.
        if (count != flags.Length)
        {
            Debug.AssertFormat(false,"uHoop.SetItemsFlag count error:{0}!={1}",count,flags.Length);
            return false;
        }
        mItemFlags = flags;
        for (int i=0; i<count; ++i)
        {
            if (flags[i])
            {
                SetItemColor (i, GameConst.COLOR_IDX_BREAKABLE);
            }
            else
            {
                SetItemColor (i, GameConst.COLOR_IDX_UNBREAKABLE);
            }
        }
        // The full model's renderer is coloured too, so Reset must have built it before this call.
        mGameBox.SetHoopFullColor(mFullMeshRenderer);
        return true;
    }    
    //----------------------------------------
    private void SetItemColor(int idx,int colIdx)
    {
        mGameBox.SetHoopItemColor(mItemMeshRenderer[idx], colIdx);
    }
    //----------------------------------------
    public void OnUpdate(float dt)
    {
    }
    //----------------------------------------
    public void UpdateRotate(float dt)
    {
        if (Vector3.zero!=mAngleSpeed)
        {
            // Rotate takes degrees and the speed is scaled by dt, so a Y speed of 90 with dt 0.5
            // turns the ring 45 degrees.
            mTrans.Rotate(mAngleSpeed*dt);
        }
    }
    //----------------------------------------
    public void OnBreakStart(float deltaY,float speedY,float breakDelay,float breakTimeTotal)
    {
        ClearStampEffects();
        // The target is relative to the current height: at y 2 with deltaY -3, the ring moves to
        // -1.
        mBreakMoveYTarget = deltaY + mTrans.localPosition.y;
        mBreakMoveYSpeed = speedY;
        mBreakTime = 0;
        // A negative breakDelay means there is no break animation, which also changes how
        // OnBreakEnd resets.
        mNeedBreak = breakDelay>=0;
        mBreakTimeDelay = breakDelay;
        mBreakTimeTotal = breakTimeTotal;
        // The UpdateBreak(0) call that follows starts the animation at once when breakDelay is 0,
        // and ends the break at once when the ring is already at the target and the total time is
        // not positive.
        mBreakMoveOk = false;
        // go
        UpdateBreak(0);
    }
    //----------------------------------------
    public void OnBreakEnd()
    {
        mBreakMoveYTarget = 0;
        mBreakMoveYSpeed = 0;
        mBreakTime = -1;
        // After an animated break the full model is hidden and mBreakMoveOk stays as it was.
        // Without an animation, mBreakMoveOk is cleared instead. Neither path restores the ring's
        // Y position.
        if (mNeedBreak)
        {
            HideFullAnim();
        }
        else
        {
            mBreakMoveOk = false;
        }
        mNeedBreak = false;
    }
    //----------------------------------------
    public void StartBreakAnim()
    {
        ShowFullAnim(GameConst.HOOP_BREAK_ANIM_SPEED);
        GameGlobal.Vibrate();
        // hide items
        for (int i=0; i<mItems.Length; ++i)
        {
            // Segments are recoloured as breakable and moved to DISABLE_POSITION, and Reset brings
            // them back to the centre.
            SetItemColor(i, GameConst.COLOR_IDX_BREAKABLE);
            mItems[i].localPosition = GameConst.DISABLE_POSITION;
        }
    }
    //----------------------------------------
    // 返回当前的移动是否超过目标值
    public bool UpdateBreak(float dt)
    {
        // When no break is running, this returns false and changes nothing.
        if (mBreakTime<0)
        {
            return false;
        }
        // The result stays true while the move is under way. It turns false only after the move
        // has finished and the total time has passed, and the break is then ended here.
        bool overTarget = true;
        // update time
        mBreakTime += dt;
        // check start break anim
        if (mBreakTimeDelay >=0)
        {
            mBreakTimeDelay -= dt;
            if (mBreakTimeDelay <= 0)
            {
                mBreakTimeDelay = -1;
                StartBreakAnim();
            }
        }
        //update position
        if (false==mBreakMoveOk)
        {
            // With y 0, speed -4, target -1 and dt 0.3, cur comes out at -1.2 and passes the
            // target, so it is clamped to -1 and the move is marked done.
            float cur = mTrans.localPosition.y + dt*mBreakMoveYSpeed;
            if (mBreakMoveYSpeed > 0)
            {
                if (cur >= mBreakMoveYTarget)
                {
                    cur = mBreakMoveYTarget;
                    mBreakMoveOk = true;
                }
            }
            else
            {
                // A zero speed takes this downward branch, so the move only finishes if the ring
                // is already at or below the target.
                if (cur <= mBreakMoveYTarget)
                {
                    cur = mBreakMoveYTarget;
                    mBreakMoveOk = true;
                }
            }
            SetLocalPositionY(cur);
        }
        // check time
        if (mBreakMoveOk)
        {
            // With a total of 1.5, at mBreakTime 1.2 this still returns true, and from 1.5 on it
            // ends the break.
            if (mBreakTimeTotal >= 0 && mBreakTime < mBreakTimeTotal)
            {
                overTarget = true;
            }
            else 
            {
                overTarget = false;
            }
        }
        if (!overTarget)
        {
            OnBreakEnd();   // 结束break
        }
        return overTarget;
    }
    //----------------------------------------
    public bool CheckBreakMoveOk()
    {
        return mBreakMoveOk;
    }
    //----------------------------------------
    // 设置Y轴旋转速度
    public void SetAngleSpeed(float ySpeed)
    {
        mAngleSpeed = new Vector3(0,ySpeed,0);
    }
    //----------------------------------------
    // 显示
    public override void Show()
    {
    }
    //----------------------------------------
    // 隐藏
    public override void Hide()
    {
        // Hiding parks the ring at DISABLE_POSITION instead of deactivating it, and deletes its
        // stamped effects.
        mTrans.localPosition = GameConst.DISABLE_POSITION;
        ClearStampEffects();
    }
    //----------------------------------------
    private void ShowFullAnim(float speed)
    {
        dBreakAnimInfo rotationInfo =
            GameConst.GetHoopBreakAnimRotation();
        mFullTrans.localPosition = Vector3.zero;
        // The rotation is set in world space, so the full model does not follow the ring's current
        // spin.
        mFullTrans.rotation = rotationInfo.rotation;
        mFullAnim.enabled = true;
        mFullAnim.Play(rotationInfo.name,0,0);
        mFullAnim.speed = speed;
        // AlwaysAnimate keeps the animation running off screen, and HideFullAnim switches culling
        // back for the hidden model.
        mFullAnim.cullingMode = AnimatorCullingMode.AlwaysAnimate;
    }
    //----------------------------------------
    private void HideFullAnim()
    {
        mFullAnim.enabled = false;
        mFullTrans.localPosition = GameConst.DISABLE_POSITION;
        mFullAnim.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
    }
    //----------------------------------------
    public bool CheckBreakSite()
    {
        // This reads the ring's current Y angle together with the flags from SetItemsFlagAndColor.
        return GameGlobal.CheckHoopBreakAble(mTrans.localEulerAngles.y,mItemFlags);
    }
    //----------------------------------------
    public void SetStampInfo(uEffect effect)
    {
        float deg = mTrans.localRotation.eulerAngles.y;

        // Adding 360 keeps the value positive and the modulo brings it back into range. The 0.55
        // degree offset makes angles up to 0.55 degrees short of a segment boundary count as the
        // next segment.
        int idx = (int)((360f + deg + 0.55f) / GameConst.HOOP_ITEM_ANGLE_VALUE) % GameConst.HOOP_ITEM_COUNT;
        // The effect is parented to that segment and zeroed in its local space, so it turns with
        // the ring.
        effect.Reset(mItems[idx]);

        effect.SetParentUnitId(MId);
        // An effect stamped twice is recorded only once.
        if (!mStampEffectIds.ContainsKey(effect.MId))
        {
            mStampEffectIds.Add(effect.MId, effect.MId);
        }
    }
    //----------------------------------------
    public void ClearStampEffects()    
    {
        if (mStampEffectIds.Count > 0)
        {
            UnitManager inst = UnitManager.GetInstance();
            foreach (int uid in mStampEffectIds.Keys)
            {
                // Each tracked effect is deleted through UnitManager, and the whole table is
                // emptied afterwards.
                inst.EffectDelete(uid);
            }
            mStampEffectIds.Clear();
        }
    }
    //----------------------------------------
    public void RemoveStampEffectId(int effectId)
    {
        if (mStampEffectIds.ContainsKey(effectId))
        {
            mStampEffectIds.Remove(effectId);
        }
    }
}
