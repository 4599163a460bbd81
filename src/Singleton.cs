/*
 * Creates one instance per closed type T on first access through Activator, nonpublic constructors
 * allowed; nothing here resets it.
 */
using System;

/// <summary>
/// 单例基类：每个类型一个实例，第一次访问时通过反射创建（构造函数可以是非公有的）
/// </summary>
public class Singleton<T>
{
    private static T mInstance;

    public static T Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = (T)Activator.CreateInstance(typeof(T), true);
            }
            return mInstance;
        }
    }
}
