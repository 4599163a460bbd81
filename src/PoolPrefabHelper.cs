/*
 * Two maps track the pool: mDespawned holds idle instances per prefab name, mSpawned maps each
 * live pooled instance back to its name. SpawnPrefab pops an idle instance or loads and
 * instantiates one, records it in mSpawned, then positions and activates it; DespawnPrefab
 * deactivates it and moves it from mSpawned to the idle list. The delayed form waits in a
 * coroutine on MainScript. Clear drops both maps without destroying anything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 预设体对象池：按预设体名字复用回收的实例，没有可用的就实例化 Resources 下的预设体。
/// 生成时放好位置、激活并发送 OnSpawned；回收时发送 OnDespawned 并隐藏（池生成的才回池）。
/// 找不到的预设体只打日志并返回 null。实例随场景销毁，加载场景后池被清空（LoadingHelper）。
/// </summary>
public static class PoolPrefabHelper
{
    /// <summary>
    /// A name gets a list on its first spawn request, even when the prefab then fails to load.
    /// </summary>
    private static Dictionary<string, List<Transform>> mDespawned = new Dictionary<string, List<Transform>>();
    /// <summary>
    /// Removal on despawn means a second despawn of the same instance won't pool it twice.
    /// </summary>
    private static Dictionary<Transform, string> mSpawned = new Dictionary<Transform, string>();

    public static Transform SpawnPrefab(string name, Vector3 position)
    {
        return SpawnPrefab(name, position, Quaternion.identity, null);
    }

    public static Transform SpawnPrefab(string name, Vector3 position, Quaternion rotation)
    {
        return SpawnPrefab(name, position, rotation, null);
    }

    public static Transform SpawnPrefab(string name, Vector3 position, Quaternion rotation, Transform parent)
    {
        List<Transform> list;
        if (!mDespawned.TryGetValue(name, out list))
        {
            list = mDespawned[name] = new List<Transform>();
        }
        // 已随场景或父节点销毁的实例不再复用
        list.RemoveAll(item => item == null);

        Transform instance;
        if (list.Count > 0)
        {
            // Takes the last entry, so the most recently despawned instance is reused first.
            instance = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
        }
        else
        {
            GameObject prefab = Resources.Load<GameObject>(name);
            if (prefab == null)
            {
                Debug.LogErrorFormat("PoolPrefabHelper: 找不到预设体[{0}]", name);
                return null;
            }
            instance = ((GameObject)Object.Instantiate(prefab)).transform;
        }
        // Recording happens for reused and new instances alike, so DespawnPrefab will return
        // either to this name's list.
        mSpawned[instance] = name;

        instance.parent = parent;
        instance.position = position;
        instance.rotation = rotation;
        instance.gameObject.SetActive(true);
        instance.SendMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
        return instance;
    }

    public static void DespawnPrefab(Transform instance)
    {
        if (instance == null)
        {
            return;
        }

        instance.SendMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
        instance.gameObject.SetActive(false);

        // 不是池生成的对象（如直接实例化的警车、地块上的物件）只隐藏，不回池
        string name;
        if (mSpawned.TryGetValue(instance, out name))
        {
            mSpawned.Remove(instance);
            // The list exists because SpawnPrefab created it before recording the name, and Clear
            // empties both maps together.
            mDespawned[name].Add(instance);
        }
    }

    public static void DespawnPrefab(Transform instance, float delay)
    {
        // Without a MainScript to run the coroutine, the instance is despawned at once instead of
        // after the delay.
        if (instance != null && MainScript.Instance != null)
        {
            MainScript.Instance.StartCoroutine(DelayDespawn(instance, delay));
        }
        else
        {
            DespawnPrefab(instance);
        }
    }

    private static IEnumerator DelayDespawn(Transform instance, float delay)
    {
        // An instance destroyed during the wait compares equal to null, so DespawnPrefab returns
        // without doing anything.
        yield return new WaitForSeconds(delay);
        DespawnPrefab(instance);
    }

    /// <summary>
    /// 场景加载后清空（旧场景的实例已销毁）
    /// </summary>
    public static void Clear()
    {
        mDespawned.Clear();
        mSpawned.Clear();
    }
}
