/*
 * Sizes a bar image as a fraction of a fixed width, mProgressMax, and plays an animator state
 * after each change. mMax and mCurrent are kept so the maximum can change later and the bar can be
 * redrawn from the stored value.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIProgressView : MonoBehaviour
{
    [SerializeField]
    private Image mProgressBar;
    [SerializeField]
    private Image mProgressBg;
    [SerializeField]
    private float mProgressMax;
    [SerializeField]
    private Text mTipsLable;

    [SerializeField]
    private Animator mAnimator;

    private float mMax;
    private float mCurrent;

    public void UpdateProgress(float aCurrent)
    {
        mCurrent = aCurrent;

        var size = mProgressBar.rectTransform.rect.size;
        // The width is mProgressMax scaled by aCurrent / mMax; e.g. width 600 and 25 of 100 give
        // 150. mMax must be set first, through the two-argument overload or SetProgressMax.
        size.x = mProgressMax * (aCurrent / mMax);
        mProgressBar.rectTransform.sizeDelta = size;

        Invoke("DoAnimaton", 0.01f);
    }

    void DoAnimaton()
    {
        mAnimator.SetInteger("state", 3);
    }

    public void UpdateProgressPercent(float aPercent)
    {
        mCurrent = mMax * aPercent;
        UpdateProgress(mCurrent);
    }

    public void UpdateProgress(float aCurrent, float aMax)
    {
        mMax = aMax;
        UpdateProgress(aCurrent);
    }

    public void SetProgressMax(float aMax)
    {
        mMax = aMax;
        UpdateProgress(mCurrent);
    }

    public void SetTipsActive(bool aActive)
    {
        if (mTipsLable)
        {
            mTipsLable.gameObject.SetActive(aActive);
        }
    }

    public void UpdateTipsLabel(string aTips)
    {
        mTipsLable.text = aTips;
    }
}
