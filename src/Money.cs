/*
 * Gold pickup for the local player: if a level exists it adds gold based on the first settings
 * row, counts it as scene gold, shows the amount, plays a sound and returns to the pool; with no
 * level it stays in place.
 */
using UnityEngine;

public class Money : MonoBehaviour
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

        if (BaseLevel.Instance != null)
        {
            int pickGold = Singleton<SettingManager>.Instance.GetAllItem()[0].PickGold;
            // GoldMultipy is in thousandths of the base: PickGold 10 with 500 gives 10 + (int)5.0
            // = 15; zero or below gives exactly 10.
            int addGold = unitInfo.Unit.GoldMultipy <= 0 ? pickGold : pickGold + (int)(pickGold * unitInfo.Unit.GoldMultipy * 0.001f);
            BaseLevel.Instance.AddGold(addGold);
            BaseLevel.Instance.AddSceneGold();
            if (unitInfo.UnitNameBox != null)
            {
                unitInfo.UnitNameBox.OnInfoPopup($"{Localization.Get("金币")}+{addGold}", Color.yellow, 2);
            }
            Singleton<SoundManager>.Instance.PlaySound("Money", 0.8f);
            PoolPrefabHelper.DespawnPrefab(transform);
        }
    }
}
