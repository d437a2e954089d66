/*
 * Builds an effect from every ParticleSystem under its prefab, inactive ones included, so Show,
 * Hide and Reset start or stop all of them together.
 */
using UnityEngine;

public class uEffectParticle : uEffect
{
    private ParticleSystem[]        mPs;

    public uEffectParticle(string name,Transform root,GameObject pfbEffect)
        : base(name,root,pfbEffect)
    {
        // Passing true also collects systems that are inactive in the prefab.
        mPs = mTrans.GetComponentsInChildren<ParticleSystem>(true);
    }
    public override void Reset (Transform root)
    {
        base.Reset(root);
        if (null != mPs)
        {
            foreach (var item in mPs)
            {
                // Stops child systems too and clears their live particles, so a reused effect does
                // not carry old particles.
                item.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
            }
        }
    }
    //----------------------------------------
    public override void Show()
    {
        mTrans.gameObject.SetActive(true);
        if (null != mPs)
        {
            foreach (var item in mPs)
            {
                // Play(true) also plays child systems, and the object is activated just before.
                item.Play(true);
            }
        }
    }
    //----------------------------------------
    public override void Hide()
    {
        mTrans.gameObject.SetActive(false);
        if (null != mPs)
        {
            foreach (var item in mPs)
            {
                // Stop(true) uses the default stop behaviour, which stops emitting but keeps live
                // particles, unlike the clearing stop in Reset.
                item.Stop(true);
            }
        }
    }
}
