using UnityEngine;

public static class WindowExtensions
{
    /// <summary>
    /// 设置GameObject中的UserData 值
    /// </summary>
    /// <param name="gameObject"></param>
    /// <param name="data"></param>
    public static void SetUserData(this GameObject gameObject, object data)
    {
        UserData userData     = gameObject.GetComponent<UserData>();
        if (!userData)
        {
            userData    = gameObject.AddComponent<UserData>();
        }
        userData.Data   = data;
    }

    /// <summary>
    /// 获取GameObject中UserData对应的类型名值
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="gameObject"></param>
    /// <returns></returns>
    public static T GetUserData<T>(this GameObject gameObject)
    {
        UserData userData   = gameObject.GetComponent<UserData>();
        // Throws if the stored value is of another type; with no UserData the default is returned.
        return userData ? (T)userData.Data : default(T);
    }

    /// <summary>
    /// 根据路径获取组件-比如这样：("Frame/ButtonClose") 
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="transform"></param>
    /// <param name="path"></param>
    /// <returns></returns>
    public static T GetComponent<T>(this Transform transform, string path) where T : Component
    {
        // A missing path gives null rather than throwing.
        Transform find  = transform.Find(path);
        if (!find)
        {
            return default(T);
        }
        return find.GetComponent<T>();
    }
}
