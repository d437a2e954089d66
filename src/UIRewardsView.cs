/*
 * Popup that shows a reward's skin item and target text. On click it reports the mission linked to
 * that skin as shown, runs the optional close callback, then destroys itself.
 */
using GameSdk;
using UnityEngine;
using UnityEngine.UI;

public class UIRewardsView : MonoBehaviour
{
    [SerializeField]
    private UISkinItem mItem;
    [SerializeField]
    private Text mTarget;
    [SerializeField]
    private Text mBtnLabel;

    public delegate void RewardsViewOnClose();

    private RewardsViewOnClose mCloseCallback;

    private RewardsData mData;

    // Use this for initialization
    void Start()
    {
        mBtnLabel.text = CfgDataLangText.T("BTN_OK");
    }

    public void UpdateData(RewardsData aData, RewardsViewOnClose aCallBack = null)
    {
        mData = aData;
        mCloseCallback = aCallBack;
        mTarget.text = aData.GetTarget();
        mItem.UpdateWithData(aData.GetGoodsData(), true);
    }

    public void OnClick()
    {
        // The goods inside RewardsData are cast to a skin config, and the mission is found through
        // that skin's key.
        var skinKey = ((CfgDataSkin)mData.GetGoodsData().GetGoodsData()).key;
        var mission = CfgDataMission.GetDataByBallKey(skinKey);
        GameGlobal.MissionAfterShow(mission.id);
        if (mCloseCallback != null)
        {
            mCloseCallback();
        }
        Destroy(gameObject);
    }
}
