/*
 * Pickup for the local player that counts a scene item on the level, applies the buff with ID
 * BuffID and pops up that buff's localized description in green, then returns itself to the pool.
 */
using UnityEngine;

public class BuffItem : MonoBehaviour
{
    public int BuffID;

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

        if (BaseLevel.Instance != null)
        {
            BaseLevel.Instance.AddSceneItem();
        }

        // An ID missing from the buff table skips the buff and the popup, but the item is still
        // counted and pooled.
        BuffBase buffBase = Singleton<BuffBaseManager>.Instance.GetItem(this.BuffID);
        if (buffBase != null)
        {
            unitInfo.Unit.AddBuff(this.BuffID);
            if (unitInfo.UnitNameBox != null)
            {
                unitInfo.UnitNameBox.OnInfoPopup(Localization.Get(buffBase.Desc), Color.green, 2);
            }
        }
        PoolPrefabHelper.DespawnPrefab(transform);
    }
}
