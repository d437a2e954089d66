using UnityEngine;

/// <summary>
/// 商品类型
/// </summary>
public enum GOODS_TYPE
{
    /// <summary>
    /// 皮肤
    /// </summary>
    SKIN,
}

/// <summary>
/// IAP商店类型
/// </summary>
public enum IAP_TYPE
{
    INIT,
    PURCHASE,
}

/// <summary>
///任务状态
/// </summary>
public enum MISSION_STATE
{
    /// <summary>
    /// 初始状态
    /// </summary>
    DEFAULT = 0,
    /// <summary>
    /// 完成状态
    /// </summary>
    COMPLETE = 1,
    /// <summary>
    /// 已显示
    /// </summary>
    SHOWED = 2,
    /// <summary>
    /// 结束状态
    /// </summary>
    END = 3,
}

/// <summary>
/// 任务类型
/// </summary>
public enum MISSION_TYPE
{
    /// <summary>
    /// Values are fixed ids, possibly kept in saved data, so they must not be renumbered.
    /// </summary>
    UNUSE = 0,   //未使用id
    HOOP_BREAK_TOTAL = 1, //累计破击77个小球
    SCORE_IN_ONE_GAME = 2,    //单局得分满100
    RELIVE_COUNT=5,//复活一次
    SHIELD_USE=6,//使用护盾
    /// <summary>
    /// The skin-related ids match the skin number in their name.
    /// </summary>
    TIME_UNLOCK_102 = 11,//72小时解锁102皮肤

    /// <summary>
    /// Each video mission id equals the id of the skin it unlocks.
    /// </summary>
    VEDIO_SHOW_103 = 103, //完整观看一次视频广告（103黑珍珠）
    VEDIO_SHOW_105 = 105, //完整观看一次视频广告（105翡翠绿）
    VEDIO_SHOW_107 = 107, //完整观看一次视频广告（107水银）
    VEDIO_SHOW_110 = 110, //完整观看一次视频广告（110星空）
    VEDIO_SHOW_112 = 112, //完整观看一次视频广告（112冰川）



}

/// <summary>
/// 皮肤状态
/// </summary>
public enum SKIN_STATE
{
    /// <summary>
    /// 未解锁
    /// </summary>
    LOCK = 0,
    /// <summary>
    /// 解锁
    /// </summary>
    OPEN = 1,
    /// <summary>
    /// 试用中
    /// </summary>
    TRIAL = 2,
}
