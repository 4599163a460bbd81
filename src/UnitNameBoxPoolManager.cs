/*
 * Spawn reuses the last recycled box or adds a new one under the HUD root, then activates and
 * binds it; Recycle hides a box and lists it for reuse.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// HUD框对象池：框在 WindowsRoot.HUD 下由 UnitNameBox 预设体生成，回收时隐藏
/// </summary>
public class UnitNameBoxPoolManager : Singleton<UnitNameBoxPoolManager>
{
    private List<UnitNameBox> mDespawned = new List<UnitNameBox>();

    public UnitNameBox Spawn(Transform target)
    {
        // Boxes destroyed since they were recycled are dropped before reuse.
        mDespawned.RemoveAll(item => item == null);

        UnitNameBox box;
        if (mDespawned.Count > 0)
        {
            box = mDespawned[mDespawned.Count - 1];
            mDespawned.RemoveAt(mDespawned.Count - 1);
        }
        else
        {
            GameObject prefab = Resources.Load<GameObject>("UnitNameBox");
            if (prefab == null || WindowsRoot.HUD == null)
            {
                Debug.LogError("UnitNameBoxPoolManager: 找不到预设体[UnitNameBox]");
                return null;
            }
            box = NGUITools.AddChild(WindowsRoot.HUD, prefab).GetComponent<UnitNameBox>();
        }

        NGUITools.SetActive(box.gameObject, true);
        box.Bind(target);
        return box;
    }

    public void Recycle(UnitNameBox box)
    {
        // A box already listed is ignored, so recycling twice can't hand it to two targets.
        if (box == null || mDespawned.Contains(box))
        {
            return;
        }
        NGUITools.SetActive(box.gameObject, false);
        mDespawned.Add(box);
    }
}
