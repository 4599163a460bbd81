using UnityEngine;

/// <summary>
/// 资源加载：Resources 下 folder/name
/// </summary>
public static class ResourcesManager
{
    public static T Load<T>(string folder, string name) where T : Object
    {
        return Resources.Load<T>(folder + "/" + name);
    }
}
