using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as the host does: a fresh save folder, the first scene, clicks and waits; the game's
/// per-run state (its singletons other than the tables, the windows' close callbacks) starts anew each test.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string SaveDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_SAVE_DIR", SaveDir);
        EngineDriver.Reset();
        ResetStatics();
        UnityEngine.Random.InitState(1);
    }

    static void ResetStatics()
    {
        foreach (Type type in typeof(MainScript).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
        {
            for (Type b = type.BaseType; b != null; b = b.BaseType)
            {
                if (b.IsGenericType && b.GetGenericTypeDefinition().Name.StartsWith("TableManager")) break;
                if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(Singleton<>))
                    b.GetField("mInstance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            }
            if (type.IsSubclassOf(typeof(BaseWindow)))
                typeof(Window<>).MakeGenericType(type).GetField("OnClose").SetValue(null, null);
        }
    }

    /// <summary>Starts the first scene and waits until the main menu is up.</summary>
    protected void Launch(float seconds = 2f)
    {
        EngineDriver.Start("Start");
        EngineDriver.Run(seconds);
    }

    /// <summary>Launches with the system language of a culture, as a device set to it.</summary>
    protected void LaunchIn(string culture)
    {
        CultureInfo old = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        try { Launch(); } finally { CultureInfo.CurrentUICulture = old; }
    }

    /// <summary>Launches and skips the new-player guide that a first launch shows over the menu.</summary>
    protected void LaunchPastGuide()
    {
        Launch();
        Click("GuideWnd(Clone)/ButtonSkip");
    }

    /// <summary>Changes the record as the game would have left it and writes it.</summary>
    protected static void Save(Action<PlayerData> change)
    {
        change(Data);
        MainScript.Instance.DBManager.Execute("UPDATE DBData SET Data = ? WHERE ID = ?", JsonUtility.ToJson(Data), SystemInfo.deviceUniqueIdentifier);
    }

    protected static void Click(string path)
    {
        Assert.Null(EngineDriver.Click(path));
    }

    protected static void Wait(float seconds) { EngineDriver.Run(seconds); }

    protected static T Get<T>(string path) where T : Component
    {
        GameObject go = EngineDriver.Find(path);
        Assert.True(go != null, "missing " + path);
        return go.GetComponent<T>();
    }

    protected static string Text(string path) { return Get<UILabel>(path).text; }

    protected static bool Shown(string path)
    {
        GameObject go = EngineDriver.Find(path);
        return go != null && go.activeInHierarchy;
    }

    /// <summary>Runs on a copy of the resources that lacks one file, as a build missing that asset.</summary>
    protected void Without(string file)
    {
        string from = Path.Combine(AppContext.BaseDirectory, "Resources"), dir = Path.Combine(SaveDir, "Resources");
        foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories).Where(f => Path.GetFileName(f) != file))
        {
            string to = Path.Combine(dir, Path.GetRelativePath(from, f));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(f, to);
        }
        Environment.SetEnvironmentVariable("GAME_RESOURCES", dir);
    }

    protected static PlayerData Data { get { return Singleton<PlayerDataManager>.Instance.Data; } }

    public void Dispose()
    {
        EngineDriver.Reset();
        Environment.SetEnvironmentVariable("GAME_RESOURCES", null);
        try { Directory.Delete(SaveDir, true); } catch (IOException) { }
    }
}
