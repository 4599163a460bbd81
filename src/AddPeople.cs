/*
 * Trigger pickup for the local player only: it shows a localized line in the fight window when
 * that window exists, returns itself to the pool, adds people to the level and plays a sound.
 */
using UnityEngine;

public class AddPeople : MonoBehaviour
{
    private void OnTriggerEnter(Collider collider)
    {
        if (!collider.CompareTag("Player"))
        {
            return;
        }

        UnitInfo unitInfo = collider.GetComponentInParent<UnitInfo>();
        if (unitInfo == null)
        {
            return;
        }

        if (unitInfo.UnitType != EUnitType.LOCAL_PLAYER)
        {
            return;
        }

        // Without a level, or once People is already true, the pickup is just returned to the pool
        // with no other effect.
        if (GameLevel.Instance == null || GameLevel.Instance.People)
        {
            PoolPrefabHelper.DespawnPrefab(transform);
            return;
        }

        if (Window<FightMainWnd>.Exist)
        {
            Window<FightMainWnd>.Instance.BindText(Localization.Get("甩开警察!别搞砸了!"));
        }
        PoolPrefabHelper.DespawnPrefab(transform);
        GameLevel.Instance.AddPeople();
        Singleton<SoundManager>.Instance.PlaySound("JieSong", 1);
    }
}
