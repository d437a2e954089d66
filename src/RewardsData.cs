/// <summary>
/// Pairs a goods item with a target string, both fixed at construction and read back through
/// getters.
/// </summary>
public class RewardsData
{
    private GoodsData mGoods;
    private string mTarget;

    public RewardsData(GoodsData aGoods, string aTarget)
    {
        mGoods = aGoods;
        mTarget = aTarget;
    }

    public GoodsData GetGoodsData()
    {
        return mGoods;
    }

    public string GetTarget()
    {
        return mTarget;
    }
}
