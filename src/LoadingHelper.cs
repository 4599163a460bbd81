/*
 * LoadScene and OnSceneLoaded form one load cycle: the first stores the level id and subscribes a
 * one-shot handler, and the second reads that id back once the scene is in place.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 场景加载：按 LevelSetup 的场景名加载场景。加载时只留 LoadingWnd（显示提示），其余窗口关闭；
/// 加载完成后关闭 LoadingWnd，清空上一场景的单位和对象池，通知关卡 OnLoadingFinished，
/// 抽车场景打开 ChestWnd，车库场景打开 CarsWnd（这两个场景没有关卡）。
/// </summary>
public static class LoadingHelper
{
    /// <summary>
    /// A second LoadScene before the first finishes overwrites this, so the callback acts on the
    /// latest id only.
    /// </summary>
    private static int mLevelID;

    public static void LoadScene(ESceneType type)
    {
        LoadScene((int)type);
    }

    public static void LoadScene(int id)
    {
        LevelSetup levelSetup = Singleton<LevelSetupManager>.Instance.GetItem(id);
        if (levelSetup == null)
        {
            Debug.LogErrorFormat("LoadingHelper: 找不到表格数据LevelSetup[{0}]", id);
            return;
        }

        mLevelID = id;
        Window<LoadingWnd>.Open();
        Window<LoadingWnd>.CloseAll(true);

        // 场景在本帧结束时加载，加载完成后回调一次
        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.sceneLoaded += OnSceneLoaded;
        SceneManager.LoadScene(levelSetup.Scene);
    }

    private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Unsubscribed at once so later scene loads run none of this again.
        SceneManager.sceneLoaded -= OnSceneLoaded;

        Window<LoadingWnd>.Close();
        Singleton<UnitManager>.Instance.Clear();
        PoolPrefabHelper.Clear();

        // 没有关卡的场景里 BaseLevel.Instance 是上一场景已销毁的关卡
        if (BaseLevel.Instance != null)
        {
            BaseLevel.Instance.OnLoadingFinished();
        }

        // Both enums' values are compared against the same table id.
        if (mLevelID == (int)EScene.SHOP)
        {
            Window<ChestWnd>.Open();
        }
        else if (mLevelID == (int)ESceneType.GARAGE)
        {
            Window<CarsWnd>.Open();
        }
    }
}
