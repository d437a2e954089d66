/*
 * Extends the progress bar with two labels showing the current level and the next level number.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameProgress : UIProgressView
{
    [SerializeField]
    private Text mMinLevel;
    [SerializeField]
    private Text mNextLevel;

    public void UpdateLevel(int aMinLevel, int aMaxLevel)
    {
        mMinLevel.text = aMinLevel.ToString();
        mNextLevel.text = aMaxLevel.ToString();
    }
}
