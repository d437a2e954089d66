/*
 * Base class whose empty virtual hooks OnAwake, OnStart and OnUpdate(float) let each manager
 * override only the lifecycle steps it needs.
 */
using UnityEngine;

/// <summary>
///     挂载在GamManager下的所有管理器的父类
///     主要功能：统一管理器的生命周期，添加管理器时出现报错的bug可以尝试修改Exec Order解决
///     当然，不是必须继承
/// </summary>
public class ManagerBase
{
    public ManagerBase()
    {
    }

    public virtual void OnAwake()
    {
    }

    public virtual void OnStart()
    {
    }

    public virtual void OnUpdate(float dt)
    {
    }
}
