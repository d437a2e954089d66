/*
 * Animates a settings panel between a horizontal layout and a vertical layout by resizing two
 * button lists and a background image each frame. The Show methods only pick the target, then
 * either apply the final sizes at once or raise mDoAction. Update then runs the change in two
 * phases: it first shrinks the list being closed, then grows the other one, and clears mDoAction
 * when the target size is reached. Show calls made while an animation runs are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISettingExpandAnimation : MonoBehaviour
{
    [SerializeField]
    private RectTransform mBgImageView;
    [SerializeField]
    private RectTransform mHorizontalList;
    [SerializeField]
    private RectTransform mVerticalList;
    [SerializeField]
    private Vector2 mBgHorBasePosition;
    [SerializeField]
    private Vector2 mBgVerBasePosition;

    /// <summary>
    /// True while Update is animating; every Show method does nothing while it is set.
    /// </summary>
    private bool mDoAction = false;

    /// <summary>
    /// The max sizes are fixed in code, while the min sizes and speeds can be set in the inspector.
    /// </summary>
    private int mHorizontalMax = 830;
    [SerializeField]
    private int mHorizontalMin = 250;
    private int mBgHorizontalMax = 500;
    [SerializeField]
    private int mBgHorizontalMin = 170;

    private int mVerticalMax = 830;
    [SerializeField]
    private int mVerticalMin = 150;

    private int mBgVerticalMax = 890;
    [SerializeField]
    private int mBgVerticalMin = 170;

    [SerializeField]
    private int mExpandSpeed = 500;
    [SerializeField]
    private int mScalSpeed = 500;
    [SerializeField]
    private int mBtnSpeed = 500;

    /// <summary>
    /// The target layout; it changes as soon as a Show call is accepted, before the animation
    /// finishes.
    /// </summary>
    private bool mHorizontal = true;

    private int mHorItemCount = 4;
    private int mVerItemCount = 4;
    
    void Awake()
    {
        // Uses the default counts of 4, so the background height is set before the first frame.
        UpdateItemCount(mHorItemCount, mVerItemCount);
    }

    public void UpdateItemCount(int aHor = 0, int aVer = 0)
    {
        // A count of 0 or less leaves that axis unchanged. The horizontal background height is a
        // fixed 180 whatever the count.
        if (aHor > 0)
        {
            mHorItemCount = aHor;
            mBgHorizontalMax = 180;
        }

        if (aVer > 0)
        {
            mVerItemCount = aVer;
            // The vertical background height grows by 180 per item; e.g. 4 items give 720.
            mBgVerticalMax = 180 * aVer;
        }
        
        if (mBgImageView != null)
        {
            if (mHorizontal)
            {
                mBgImageView.sizeDelta = new Vector2(mBgImageView.sizeDelta.x, mBgHorizontalMax);
            }
            else
            {
                mBgImageView.sizeDelta = new Vector2(mBgImageView.sizeDelta.x, mBgVerticalMax);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (mDoAction)
        {
            var dt = Time.deltaTime;

            var bgImageSize = mBgImageView.sizeDelta;
            var horzSize = mHorizontalList.sizeDelta;
            var verzSize = mVerticalList.sizeDelta;
            if (mHorizontal)
            {
                // Phase two of going horizontal: once the vertical list is at its minimum, widen
                // the horizontal list by mBtnSpeed per second. E.g. going from 250 to 830 at 500
                // per second takes about 1.16 s.
                if (verzSize.y <= mVerticalMin)
                {
                    verzSize.y = mVerticalMin;
                    bgImageSize.y = mBgVerticalMin;

                    if (mHorizontalList.sizeDelta.x >= mHorizontalMax)
                    {
                        horzSize.x = mHorizontalMax;
                    }
                    else
                    {
                        horzSize.x += mBtnSpeed * dt;
                    }

                    if (horzSize.x >= mHorizontalMax)
                    {
                        horzSize.x = mHorizontalMax;
                        // The background jumps to its horizontal height only at the end, and then
                        // the animation stops.
                        bgImageSize.y = mBgHorizontalMax;
                        mDoAction = false;
                    }
                }
                else
                {
                    if (mVerticalList.sizeDelta.y <= mVerticalMin)
                    {
                        verzSize.y = mVerticalMin;
                    }
                    else
                    {
                        // Phase one: the vertical list shrinks by mBtnSpeed per second and the
                        // background by mScalSpeed per second.
                        verzSize.y += mBtnSpeed * dt * -1;
                    }

                    bgImageSize.y += mScalSpeed * dt * -1;
                    if (bgImageSize.y <= mVerticalMin)
                    {
                        bgImageSize.y = mBgVerticalMin;
                        verzSize.y = mVerticalMin;
                    }
                }
            }
            else
            {
                // Going vertical: once the horizontal list is at its minimum width, grow the
                // vertical list and the background until the list reaches mVerticalMax. The
                // background is then set to mBgVerticalMax and the animation stops.
                if (horzSize.x <= mHorizontalMin)
                {
                    horzSize.x = mHorizontalMin;
                    
                    if (mVerticalList.sizeDelta.y >= mVerticalMax)
                    {
                        verzSize.y = mVerticalMax;
                    }
                    else
                    {
                        verzSize.y += mBtnSpeed * dt;
                    }

                    bgImageSize.y += mExpandSpeed * dt;
                    if (verzSize.y >= mVerticalMax)
                    {
                        verzSize.y = mVerticalMax;
                        bgImageSize.y = mBgVerticalMax;
                        mDoAction = false;
                    }
                }
                else
                {
                    if (mHorizontalList.sizeDelta.x <= mHorizontalMin)
                    {
                        horzSize.x = mHorizontalMin;
                    }
                    else
                    {
                        // Phase one: narrow the horizontal list until it reaches mHorizontalMin;
                        // the background is left unchanged during this phase.
                        horzSize.x += mBtnSpeed * dt * -1;
                    }

                    if (horzSize.x <= mHorizontalMin)
                    {
                        horzSize.x = mHorizontalMin;
                    }
                }
            }

            // The Vector2 values above are copies, so each frame's results take effect only when
            // they are written back here.
            mHorizontalList.sizeDelta = horzSize;
            mVerticalList.sizeDelta = verzSize;
            mBgImageView.sizeDelta = bgImageSize;
        }
    }

    public void ShowHorizontalOrVertical(bool aAnimation = true)
    {
        if (!mDoAction)
        {
            if (!mHorizontal)
            {
                ShowHorizontal(aAnimation);
            }
            else
            {
                ShowVertical(aAnimation);
            }
        }
    }

    public void ShowHorizontal(bool aAnimation = true)
    {
        if (!mDoAction)
        {
            mHorizontal = true;
            if (aAnimation)
            {
                mDoAction = true;
            }
            else
            {
                // Without animation, the final sizes are applied at once.
                mHorizontalList.sizeDelta = new Vector2(mHorizontalMax, mHorizontalList.sizeDelta.y);
                mVerticalList.sizeDelta = new Vector2(mVerticalList.sizeDelta.x, mVerticalMin);
                mBgImageView.sizeDelta = new Vector2(mBgImageView.sizeDelta.x, mBgHorizontalMax);
            }
        }
    }

    public void ShowVertical(bool aAnimation = true)
    {
        if (!mDoAction)
        {
            mHorizontal = false;

            if (aAnimation)
            {
                mDoAction = true;
            }
            else
            {
                mHorizontalList.sizeDelta = new Vector2(mHorizontalMin, mHorizontalList.sizeDelta.y);
                mVerticalList.sizeDelta = new Vector2(mVerticalList.sizeDelta.x, mVerticalMax);
                mBgImageView.sizeDelta = new Vector2(mBgImageView.sizeDelta.x, mBgVerticalMax);
            }
        }
    }
}
