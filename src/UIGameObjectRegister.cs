/*
 * Holds the UI prefabs assigned in the inspector and hands itself to the UIManager singleton in
 * Start. After that, the manager can fetch each prefab through the matching getter. Each getter
 * returns its serialized field as is, so an unassigned slot yields null.
 */
using GameSdk;
using UnityEngine;

public class UIGameObjectRegister : MonoBehaviour
{
    [SerializeField]
    private GameObject mWinPrefab;
    [SerializeField]
    private GameObject mFailedPrefab;
    [SerializeField]
    private GameObject mMainMenuPreafb;
    [SerializeField]
    private GameObject mSkinPrefab;
    [SerializeField]
    private GameObject mRewardsPreab;
    [SerializeField]
    private GameObject mUnLockViewPreab;
    [SerializeField]
    private GameObject mGameViewPrefab;
    [SerializeField]
    private GameObject mGuideViewPrefab;
    [SerializeField]
    private GameObject mTipsViewPrefab;

    // Use this for initialization
    void Start()
    {
        // Registration happens in Start, not Awake, so it is in place only from this object's
        // first frame onward.
        UIManager uiMgr = UIManager.GetInstance();

        uiMgr.SetPrefabRegister(this);
    }

    public GameObject GetWinPrefab()
    {
        return mWinPrefab;
    }

    public GameObject GetFailedPrefab()
    {
        return mFailedPrefab;
    }

    public GameObject GetMainMenuPrefab()
    {
        return mMainMenuPreafb;
    }

    public GameObject GetGuideViewPrefab()
    {
        return mGuideViewPrefab;
    }

    public GameObject GetSkinPrefab()
    {
        return mSkinPrefab;
    }

    public GameObject GetRewardsPrefab()
    {
        return mRewardsPreab;
    }

    public GameObject GetUnLockViewPrefab()
    {
        return mUnLockViewPreab;
    }

    public GameObject GetGameViewPrefab()
    {
        return mGameViewPrefab;
    }

    public GameObject GetTipsViewPrefab()
    {
        return mTipsViewPrefab;
    }
}
