/*
 * Creates and switches the game's UI views from prefabs supplied by a UIGameObjectRegister,
 * parenting each view under the register's transform. SetPrefabRegister must be called before
 * OnStart. OnStart builds the main menu, game view and guide view, and leaves the game view
 * hidden. The main menu, game view and guide view are created once and then toggled; win, failure,
 * skin, rewards, unlock and tips views are instantiated fresh on every call. Checks such as if
 * (mGameView) use Unity's object truth test, so destroyed views count as absent.
 */
using UnityEngine;

public class UIManager : ManagerBase
{
    #region ---------- 成员变量 ----------
    static UIManager _ins = null;

    /// <summary>
    /// Sibling indices: GUIDE moves the guide view first among the register's children, and TIPS
    /// moves tips toward the end so they draw above earlier siblings.
    /// </summary>
    private enum LAYER_INDEX
    {
        GUIDE = 0,
        NORMAL = 1,
        TIPS = 100,
    }
    UIGameObjectRegister mGameobjectRegister;

    UIMainMenu mMainMenu;
    UIGameView mGameView;

    private UIGuideView mGuideView;
    #endregion

    #region ---------- 函数 ----------
    public UIManager() {
    }


    public static UIManager GetInstance()
    {
        if (_ins == null)
        {
            _ins = new UIManager();
        }
        return _ins;
    }

    /// <summary>
    /// The game view is shown once so that it gets created and its background colour set, then
    /// hidden, which leaves the main menu as the visible view.
    /// </summary>
    public override void OnStart() {
        this.ShowMainMenu();
        this.ShowGameView();

        this.ShowGuideView();
        this.HiddenGameView();
    }

    public override void OnUpdate(float dt) {
    }
    #endregion


    #region ---------- 成员函数 ----------
    public void SetPrefabRegister(UIGameObjectRegister aObj) {
        this.mGameobjectRegister = aObj;
    }
    public UIGameObjectRegister GetPrefabRegister() {
        return mGameobjectRegister;
    }

    public void SwitchToMainView() {
        this.ShowMainMenu();
        this.HiddenGameView();
    }

    public void SwitchToGameView() {
        this.HiddenMainMenu();
        this.ShowGameView();
    }
    #region ----------  新手引导 ----------
    /// <summary>
    /// Created on the first call only; later calls just refresh the guide.
    /// </summary>
    private void ShowGuideView() {
        if (mGuideView == null){
            GameObject guideView = GameObject.Instantiate(this.mGameobjectRegister.GetGuideViewPrefab(), this.mGameobjectRegister.transform);
            mGuideView = guideView.GetComponent<UIGuideView>();
            mGuideView.transform.SetSiblingIndex((int)LAYER_INDEX.GUIDE);
        }
        mGuideView.UpdateGuide();
    }
    #endregion

    #region ---------- 主菜单 ----------
    /// <summary>
    /// During OnStart the guide view does not exist yet, so this refresh is skipped there;
    /// ShowGuideView refreshes it itself.
    /// </summary>
    public void ShowMainMenu() {
        if (mMainMenu == null)
        {
            GameObject menuprefab = GameObject.Instantiate(this.mGameobjectRegister.GetMainMenuPrefab(),this.mGameobjectRegister.transform);
            mMainMenu = menuprefab.GetComponent<UIMainMenu>();
        }
        this.mMainMenu.gameObject.SetActive(true);
        if (mGuideView) {
            mGuideView.UpdateGuide();
        }
    }

    public void HiddenMainMenu() {
        if (this.mMainMenu)
        {
            this.mMainMenu.gameObject.SetActive(false);
        }
    }
    #endregion

    #region ---------- 游戏界面 ----------
    /// <summary>
    /// Each show refreshes the background colour, even when the view already existed.
    /// </summary>
    public void ShowGameView() {
        if (mGameView == null)
        {
            GameObject viewprefab = GameObject.Instantiate(this.mGameobjectRegister.GetGameViewPrefab(), this.mGameobjectRegister.transform);
            mGameView = viewprefab.GetComponent<UIGameView>();
        }
        this.mGameView.gameObject.SetActive(true);
        this.mGameView.UpdateBgColor();
    }

    public void HiddenGameView() {
        if (this.mGameView)
        {
            this.mGameView.gameObject.SetActive(false);
        }
    }

    public void UpdateGameViewData(dGameUpdateData aData) {
        if (this.mGameView) {
            this.mGameView.UpdateWithData(aData);
        }
    }

    public void GameOnShieldDisabled() {
        if (this.mGameView) {
            this.mGameView.OnShieldDisabled();
        }
    }

    /// <summary>
    /// A new win view is made on each call; then the game view is told of the win and the guide is
    /// hidden.
    /// </summary>
    public void ShowGameWin(int aLevel) {
        GameObject winprefab = GameObject.Instantiate(this.mGameobjectRegister.GetWinPrefab(), this.mGameobjectRegister.transform);
        UIWinView winView = winprefab.GetComponent<UIWinView>();
        winView.SetData(aLevel);
        winprefab.SetActive(true);
        if (mGameView)
        {
            mGameView.OnWin();
        }
        if (this.mGuideView) {
            this.mGuideView.Hidden();
        }
    }

    /// <summary>
    /// The game view learns of the failure before the failure panel is created; its background is
    /// then updated with false.
    /// </summary>
    public void ShowGameFailed() {
        if (mGameView){
            mGameView.OnFailed();
        }
        GameObject aView = GameObject.Instantiate(this.mGameobjectRegister.GetFailedPrefab(), this.mGameobjectRegister.transform);
        aView.SetActive(true);
        if (mGameView)
        {
            mGameView.UpdateBgColor(false);
        }
        if (this.mGuideView)
        {
            this.mGuideView.Hidden();
        }
    }
    #endregion

    public void ShowSkinView() {
        GameObject skinobj = GameObject.Instantiate(mGameobjectRegister.GetSkinPrefab(), mGameobjectRegister.transform);
        skinobj.SetActive(true);
    }

    public void ShowRewardsView(RewardsData aData, UIRewardsView.RewardsViewOnClose aCallBack) {
        GameObject skinobj = GameObject.Instantiate(mGameobjectRegister.GetRewardsPrefab(), mGameobjectRegister.transform);
        UIRewardsView aView = skinobj.GetComponent<UIRewardsView>();
        aView.UpdateData(aData, aCallBack);
    }

    public void ShowUnLockView(dMissionData aData, UIUnLockView.UnLockViewOnClose aCallBack) {
        GameObject skinobj = GameObject.Instantiate(mGameobjectRegister.GetUnLockViewPrefab(), mGameobjectRegister.transform);
        UIUnLockView aView = skinobj.GetComponent<UIUnLockView>();
        aView.UpdateData(aData, aCallBack);
    }

    /// <summary>
    /// Each message gets its own tips instance.
    /// </summary>
    public void        ShowTipsWithMsg(string aMsg)
    {
        GameObject aInst = GameObject.Instantiate(mGameobjectRegister.GetTipsViewPrefab(),mGameobjectRegister.transform);
        aInst.transform.SetSiblingIndex((int)LAYER_INDEX.TIPS);
        UITipsView aView = aInst.GetComponent<UITipsView>();
        aView.UpdateData(aMsg);
    }

    #region ---------- 新手引导 ----------
    /// <summary>
    /// Guide messages are dropped until the guide view exists, that is, before OnStart.
    /// </summary>
    public void GuideMsgShow(string aMsg) {
        if (this.mGuideView) {
            this.mGuideView.ShowWithMsg(aMsg);
        }
    }

    public void GuideMsgHide() {
        if (this.mGuideView) {
            this.mGuideView.Hidden();
        }
    }
    #endregion
    #endregion
}
