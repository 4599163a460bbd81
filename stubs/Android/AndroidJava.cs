// Stand-in for Unity's Android bridge (UnityEngine.AndroidJavaClass / AndroidJavaObject): instead of Java,
// the calls on "com.unity3d.player.UnityPlayer".currentActivity go to AndroidActivity, the stand-in of the
// game's XiaoMi SDK Android activity.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string mClassName;

        public AndroidJavaObject(string className) { mClassName = className; }

        /// <summary>Only the activity's "currentActivity" field is known; anything else is null.</summary>
        public T GetStatic<T>(string fieldName)
        {
            if (mClassName == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject("currentActivity");
            Debug.LogWarning("AndroidJavaObject: no static " + mClassName + "." + fieldName);
            return default;
        }

        public void Call(string methodName, params object[] args) => AndroidActivity.Invoke(methodName, args ?? new object[0]);

        public T Call<T>(string methodName, params object[] args)
        {
            object r = AndroidActivity.Invoke(methodName, args ?? new object[0]);
            return r is T t ? t : default;
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
