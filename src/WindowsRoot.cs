/*
 * Finds the scene objects named UI and HUD on Awake and stores them together with this instance in
 * static fields. The instance is kept across scene loads.
 */
using UnityEngine;

/// <summary>
/// 根节点，全局d单一的实例
/// </summary>
public class WindowsRoot : MonoBehaviour 
{
    public static GameObject UI;
    public static GameObject HUD;

    public static WindowsRoot Instance { get; private set; }

	void Awake () 
    {
        UI  = GameObject.Find("UI");
        HUD = GameObject.Find("HUD");
        Instance = this;

        //场景切换时 不删除 此对象
        DontDestroyOnLoad(this);
	}
}
