using UnityEngine;

/// <summary>
/// 初始化sdk类，负责初步生成所有的系统级单例类。
/// </summary>
public class InitSdk : MonoBehaviour
{
    /// <summary>
    /// Runs in Awake so the SDK singletons exist before any Start method in the scene runs.
    /// </summary>
    void Awake()
    {
        //初始化Sdk,生成相关的单例类
        RiseSdk.Instance.Init();
    }
}
