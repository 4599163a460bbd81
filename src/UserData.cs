using UnityEngine;

/// <summary>
/// 挂在窗口列表项上，保存该项对应的数据（见 WindowExtensions.SetUserData/GetUserData）
/// </summary>
public class UserData : MonoBehaviour
{
    public object Data;
}
