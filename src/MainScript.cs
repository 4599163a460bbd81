/*
 * Holds the persistent root of the app: a static Instance, the database manager, the audio mixer,
 * the channel and debug flags. On first launch it picks a language from the system setting. It
 * then applies the saved language, loads player data and switches to the lobby scene, and when
 * focus returns during a level it opens the pause window.
 */
using UnityEngine;
using UnityEngine.Audio;
using SimpleSQL;
using System;

/// <summary>
/// 主脚本
/// </summary>
public class MainScript : MonoBehaviour {
    /// <summary>
    /// 是否测试新手
    /// </summary>
    public bool Guide = false;
    /// <summary>
    /// 是否隐藏警车
    /// </summary>
    public bool HidePoliceCar = false;
    /// <summary>
    /// 是否显示车信息
    /// </summary>
    public bool ShowCarInfo = false;
    /// <summary>
    /// 实例
    /// </summary>
    public static MainScript Instance { get; private set; }
    /// <summary>
    /// 数据管理器
    /// </summary>
    public SimpleSQLManager DBManager;
    /// <summary>
    /// 混音器
    /// </summary>
    public AudioMixer AudioMixers;
    /// <summary>
    /// 渠道
    /// </summary>
    public EChannel Channel = EChannel.GOOGLE_PLAY;
    /// <summary>
    /// 执行
    /// </summary>
    private void Awake()
    {
        // Instance is set in Awake so that other scripts can use it from their Start.
        // DontDestroyOnLoad keeps the object alive across the scene load done in Start.
        Instance = this;
        DontDestroyOnLoad(this);
    }
    /// <summary>
    /// 开始
    /// </summary>
    private void Start()
    {
		Application.targetFrameRate = 60;

        // GetInt returns 0 for a missing key, so this block runs only on the first launch.
        if (PlayerPrefs.GetInt("OnStart") == 0)
        {
            PlayerPrefs.SetInt("OnStart", 1); PlayerPrefs.SetInt("Save", 1);

            string language = string.Empty;
            // Supported languages keep their own name, generic Chinese maps to ChineseSimplified,
            // and every other language falls back to English.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Japanese:
                case SystemLanguage.Korean:
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                case SystemLanguage.English:
                case SystemLanguage.Spanish:
                    language = Application.systemLanguage.ToString();
                    break;
                case SystemLanguage.Chinese:
                    language = SystemLanguage.ChineseSimplified.ToString();
                    break;
                default:
                    language = SystemLanguage.English.ToString();
                    break;
            }
            PlayerPrefs.SetString("Language", language);
        }
        // Parses the stored name back into a SystemLanguage. Enum.Parse throws if the saved string
        // is not a member name.
        SetLanguage((SystemLanguage)Enum.Parse(typeof(SystemLanguage), PlayerPrefs.GetString("Language")));

        // Player data is requested before the lobby loads.
        Singleton<PlayerDataManager>.Instance.OnPlayerData();

        LoadingHelper.LoadScene(ESceneType.LOBBY);

        Debug.LogError("RoadAndroidTag--ADMOB 2");
        XiaoMiGameSDK.showAds(3, 1);
    }

    /// <summary>
    /// 设置语言
    /// </summary>
    /// <param name="type">语言类型</param>
    public void SetLanguage(SystemLanguage type)
    {
        PlayerPrefs.SetString("Language", type.ToString());
        Localization.language = type.ToString();
    }
    /// <summary>
    /// 开始运行
    /// </summary>
    public void OnApplicationPause(bool pauseStatus)
    {

    }
    /// <summary>
    /// 开始获取焦点
    /// </summary>
    public void OnApplicationFocus(bool focusStatus)
    {
        // Regaining focus while level time is running opens the pause window.
        if (focusStatus && GameLevel.Instance != null && GameLevel.Instance.UpdateLevelTime)
        {
            Window<FightPauseWnd>.Open();
        }
    }
}
