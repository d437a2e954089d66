/*
 * Main menu screen. Each time it is enabled, it shows the player's best score and then presents
 * pending mission rewards one after another. The top menu's red dot check runs only once no
 * rewards are left.
 */
using GameSdk;
using UnityEngine;
using UnityEngine.UI;

public class UIMainMenu : MonoBehaviour
{
    [SerializeField]
    private Text mBestScore;
    [SerializeField]
    private Text mBestScoreTitle;
    [SerializeField]
    private Text mContinue;
    [SerializeField]
    private UITopMenu mTopMenu;

    void Start()
    {
        initColor();

        mBestScoreTitle.text = CfgDataLangText.T("BEST_RECORD");
        mContinue.text = CfgDataLangText.T("GAME_START");
    }

    void initColor()
    {
        var desc = GameGlobal.GetColorCfg();
        mContinue.color = desc.clStart;
        mBestScore.color = desc.clScore;
    }

    void OnEnable()
    {
        var player = DataManager.GetInstance().GetPlayer();
        SetBestScore(player.GetHighScore());

        CheckMissionList();
    }

    void CheckMissionList()
    {
        var player = DataManager.GetInstance().GetPlayer();
        // Shows only the first pending mission. Its close callback reschedules this method 0.1 s
        // later, so the next entry is shown after the current view is gone. This relies on the
        // shown mission leaving missionShowList before that next check.
        if (player.missionShowList.Count > 0)
        {
            var mission = player.missionShowList[0];
            var m = MissionManager.GetInstance().GetMissionDataWithID(mission.id);
            var data = new RewardsData(new GoodsData(CfgDataSkin.GetData(m.ballSkinIndex)), m.GetTargetDesc());
            UIManager.GetInstance().ShowRewardsView(data, () =>
            {
                Invoke("CheckMissionList", 0.1f);
                return;
            });
        }
        else
        {
            mTopMenu.ShowRedDotIfNeed();
        }
    }

    public void SetBestScore(int aValue)
    {
        mBestScore.text = aValue.ToString();
        // A best score of 0 or less hides the whole score group.
        if (aValue > 0)
        {
            mBestScore.rectTransform.parent.gameObject.SetActive(true);
        }
        else
        {
            mBestScore.rectTransform.parent.gameObject.SetActive(false);
        }
    }
}
