/*
 * Trigger that the local player collects. When the level is taking people, it shows a message,
 * notifies the level, and plays an effect and a sound. Otherwise it just despawns itself.
 */
using UnityEngine;

public class ToPeople : MonoBehaviour {
	
	
	void OnTriggerEnter(Collider collider) {
		// Only colliders tagged Player whose parent UnitInfo is the local player count.
		if (!collider.CompareTag("Player")){
			return;
		}
		
		UnitInfo unitInfo = collider.GetComponentInParent<UnitInfo>();
		
		if (unitInfo == null){
			return;
		}
		
		if (unitInfo.UnitType != EUnitType.LOCAL_PLAYER){
			return;
		}
		
		if (GameLevel.Instance == null || !GameLevel.Instance.People){
			PoolPrefabHelper.DespawnPrefab(this.transform);
			return;
		}
		
		if (Window<FightMainWnd>.Exist){
			Window<FightMainWnd>.Instance.BindText (Localization.Get("干的漂亮!老大很欣赏你!"));
		}
		
		PoolPrefabHelper.DespawnPrefab(this.transform);
		GameLevel.Instance.ToPeople();
		// The effect is spawned and handed back to the pool with a 3 second delay.
		PoolPrefabHelper.DespawnPrefab(PoolPrefabHelper.SpawnPrefab("Quan_XiaChe_Fx", this.transform.position, this.transform.rotation), 3f);
		Singleton<SoundManager>.Instance.PlaySound("JieSong", 1f);
	}
}
