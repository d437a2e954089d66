/*
 * Displays one skin entry: icon, localized name, lock overlay, selection frame and a "new" badge.
 * All of it is driven from a GoodsData whose goods are cast to CfgDataSkin. Clicks are forwarded
 * to every callback registered through SetOnClickCallback.
 */
using GameSdk;
using UnityEngine;
using UnityEngine.UI;

public class UISkinItem : MonoBehaviour
{
    [SerializeField]
    private Image mIcon;
    [SerializeField]
    private Text mName;
    [SerializeField]
    private Image mBgView;
    [SerializeField]
    private RectTransform mSelectImg;
    [SerializeField]
    private GameObject mLockView;
    [SerializeField]
    private GameObject mNewTipsIcon;

    private GoodsData mData;

    public delegate void ClickCallback(UISkinItem item);

    private ClickCallback mClickCallBack;

    public void SetOnClickCallback(ClickCallback aCallBack)
    {
        // Callbacks accumulate: each call adds another handler, so registering the same one twice
        // makes it run twice per click.
        if (mClickCallBack == null)
        {
            mClickCallBack = aCallBack;
        }
        else
        {
            mClickCallBack += aCallBack;
        }
    }

    public void UpdateWithData(GoodsData aData, bool aLock = true)
    {
        mData = aData;
        Refresh(aLock);
    }

    public void Refresh(bool aLock = true)
    {
        // aLock is passed to the skin manager to pick the icon, and it also sets the lock overlay,
        // which is shown when aLock is false.
        mIcon.sprite = SkinManager.GetInstance().GetSkinIconWithKey(((CfgDataSkin)mData.GetGoodsData()).key, aLock);

        mLockView.SetActive(!aLock);

        mName.text = CfgDataLangText.T(((CfgDataSkin)mData.GetGoodsData()).name);
    }

    public void SetBackgroundActive(bool aActive)
    {
        mBgView.gameObject.SetActive(aActive);
    }

    public void SetNameActive(bool aActive)
    {
        mName.gameObject.SetActive(aActive);
    }
    
    public void OnClick()
    {
        mClickCallBack(this);
    }

    public CfgDataSkin GetData()
    {
        // The cast expects the goods to be a skin config; any other goods type throws
        // InvalidCastException.
        return (CfgDataSkin)mData.GetGoodsData();
    }

    public void SetSelected(bool aValue)
    {
        mSelectImg.gameObject.SetActive(aValue);
    }

    public Sprite icon()
    {
        return mIcon.sprite;
    }

    public void SetNewIconActive(bool aActive)
    {
        mNewTipsIcon.SetActive(aActive);
    }
}
