/*
 * Shows tutorial text. UpdateGuide looks up a localized hint for the current level when it falls
 * inside the guide level range, and hides the view outside it. ShowWithMsg displays any given
 * text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGuideView : MonoBehaviour
{
    private Text mGuideTips;

    private void Awake()
    {
        mGuideTips = GetComponentInChildren<Text>();
    }

    public void UpdateGuide()
    {
        var aLevel = DataManager.GetInstance().GetPlayer().GetCurLevel();
        if (aLevel >= GameConst.GUIDE_LEVEL && aLevel <= GameConst.GUIDE_MAX_LEVEL)
        {
            gameObject.SetActive(true);
            // The level is zero-padded to two digits; e.g. level 3 gives the key guide.LEVEL_03.
            mGuideTips.text = CfgDataLangText.T(string.Format("guide.LEVEL_{0:D2}", aLevel));
        }
        else
        {
            Hidden();
        }
    }

    public void Hidden()
    {
        gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ShowWithMsg(string msg)
    {
        mGuideTips.text = msg;
        gameObject.SetActive(true);
    }
}
