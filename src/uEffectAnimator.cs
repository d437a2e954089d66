/*
 * Plays animations on the first Animator found under its prefab. A named state can start at once,
 * or after a delay that OnUpdate counts down.
 */
using UnityEngine;

public class uEffectAnimator : uEffect
{
    // 特效组件
    private Animator        mAnim;
    // 延时信息
    private float            mDelayTime = -1;
    private string            mDelayAnimName;
    private float            mDelayAnimSpeed;
    //----------------------------------------
    public uEffectAnimator(string name,Transform root,GameObject pfbEffect):
        base(name,root,pfbEffect)
    {
        // GetComponentInChildren also checks the prefab root itself, but skips inactive children.
        mAnim = mTrans.GetComponentInChildren<Animator>();
    }
    //----------------------------------------
    public override void Reset(Transform root)
    {
        base.Reset(root);
        // Reset cancels any pending delayed play, so a reused effect does not start an animation
        // queued before it was reused.
        mDelayTime = -1;
    }
    //----------------------------------------
    public override void OnUpdate(float dt)
    {
        base.OnUpdate(dt);
        // The base update runs first, so an effect whose life time ends on this frame skips its
        // pending play.
        if (!mDeleted && mDelayTime > 0)
        {
            mDelayTime -= dt;
            if (mDelayTime<=0)
            {
                mDelayTime = -1;
                PlayAnim(mDelayAnimName, mDelayAnimSpeed);
            }
        }
    }
    //----------------------------------------
    public virtual void PlayAnim(string animName, float speed=1)
    {
        // A null name disables the Animator instead of playing anything. Play restarts the state
        // on layer 0 at normalized time 0.
        if (animName != null)
        {
            mAnim.enabled = true;
            mAnim.Play(animName, 0, 0);
            mAnim.speed = speed;
        }
        else
        {
            mAnim.enabled = false;
        }
    }
    //----------------------------------------
    public virtual void PlayAnimDelay(string animName, float delay,float speed=1)
    {
        mDelayAnimName = animName;
        // A delay of 0 or less never plays, because OnUpdate counts down only positive delays;
        // with delay 0.2 and dt 0.1 the play starts on the second update.
        mDelayTime = delay;
        mDelayAnimSpeed = speed;
    }
    //----------------------------------------

}
