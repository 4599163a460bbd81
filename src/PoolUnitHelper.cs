using UnityEngine;

/// <summary>
/// 单位对象池（与预设体共用 PoolPrefabHelper）：本地玩家按 UnitBase 的 Prefab 生成，
/// 收到 OnSpawned 后 UnitInfo 注册到 UnitManager 并复活。
/// </summary>
public static class PoolUnitHelper
{
    public static Transform SpawnLocalPlayer(int role)
    {
        UnitBase unitBase = Singleton<UnitBaseManager>.Instance.GetItem(role);
        if (unitBase == null)
        {
            Debug.LogErrorFormat("PoolUnitHelper: 找不到表格数据UnitBase[{0}]", role);
            return null;
        }
        return PoolPrefabHelper.SpawnPrefab(unitBase.Prefab, Vector3.zero);
    }

    public static void DespawnUnit(Transform unit)
    {
        PoolPrefabHelper.DespawnPrefab(unit);
    }

    public static void DespawnUnit(Transform unit, float delay)
    {
        PoolPrefabHelper.DespawnPrefab(unit, delay);
    }
}
