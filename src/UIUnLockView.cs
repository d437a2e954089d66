/*
 * Shows the reward skin of a timed unlock mission with its status. UpdateData must run first: it
 * stores the mission and close callback and chooses between a countdown and the target text with a
 * receive button. OnClick marks the mission COMPLETE, notifies GameGlobal, runs the callback and
 * then destroys the view.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIUnLockView : MonoBehaviour
{
    public delegate void UnLockViewOnClose();

    [SerializeField]
    private UISkinItem mItem;
    [SerializeField]
    private Text mTarget;
    [SerializeField]
    private Text mBtnLabel;
    [SerializeField]
    private Button mBtnReceive;

    private UnLockViewOnClose mCloseCallback;

    private dMissionData mData;
    // Use this for initialization
    void Start()
    {
        mBtnLabel.text = CfgDataLangText.T("GAME_GET");
    }

    public void UpdateData(dMissionData aData, UnLockViewOnClose aCallBack = null)
    {
        mData = aData;
        mCloseCallback = aCallBack;
        CfgDataMission lConfig = CfgDataMission.GetData(mData.id);
        CfgDataSkin lSkinConfig = SkinManager.GetInstance().GetSkinConfigWithKey(lConfig.ballSkinIndex);
        mItem.UpdateWithData(new GoodsData(lSkinConfig),true);
        // The receive button shows only for a DEFAULT mission whose deadline has passed; any other
        // state shows the target text without it.
        if (mData.state == MISSION_STATE.DEFAULT)
        {
            int lRestTime = mData.targetCount - (int)Tools.GetTimeStampSecond();
            if (lRestTime > 0)
            {
                // Rounded up to whole minutes as in the top menu: 90 s becomes 149 and shows as
                // 00:02.
                long hours = (lRestTime + 59) / 3600;
                long min = (lRestTime + 59) % 3600 / 60;
                mTarget.text = string.Format("{0:D2}:{1:D2}", hours, min);
                mBtnReceive.gameObject.SetActive(false);
            }
            else
            {
                mTarget.text = lConfig.GetTargetDesc();
                mBtnReceive.gameObject.SetActive(true);
            }
        }
        else
        {
            mBtnReceive.gameObject.SetActive(false);
            mTarget.text = lConfig.GetTargetDesc();
        }
    }

    public void OnClickClose()
    {
        Destroy(gameObject);
    }

    public void OnClick()
    {
        CfgDataMission lConfig = CfgDataMission.GetData(mData.id);
        dMissionData lData = DataManager.GetInstance().GetPlayer().GetMissionData(lConfig.id);
        // The state is set before the GameGlobal calls, and the callback runs before the view is
        // destroyed.
        lData.state = MISSION_STATE.COMPLETE;
        GameGlobal.MissionAfterShow(lConfig.id);
        GameGlobal.OnMissionComplete(lConfig);
        if (mCloseCallback != null)
        {
            mCloseCallback();
        }
        OnClickClose();
    }

}
