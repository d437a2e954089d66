using UnityEngine;

//小球破击动画信息类
public struct dBreakAnimInfo
{
    /// <summary>
    /// Rotation and animation name for one ball-break effect; being a struct, it is copied on
    /// assignment.
    /// </summary>
    public Quaternion rotation; //角度
    public string name; //动画名称
}
