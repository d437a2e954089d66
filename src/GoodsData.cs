/// <summary>
/// Wraps a config entry as a goods item; its type query gives SKIN both by default and for
/// CfgDataSkin entries, so every item reports SKIN.
/// </summary>
public class GoodsData
{
    private GOODS_TYPE mType;
    private CfgDataBase mData;

    public GoodsData(CfgDataBase aData)
    {
        mData = aData;
    }

    public CfgDataBase GetGoodsData()
    {
        return mData;
    }

    public GOODS_TYPE GetGoodsType()
    {
        var t = GOODS_TYPE.SKIN;
        if(mData is CfgDataSkin)
        {
            t = GOODS_TYPE.SKIN;
        }
        return t;
    }
}
