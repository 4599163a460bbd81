/*
 * Water trigger. It makes a splash under any Player-tagged collider, and credits the level with a
 * water car when a police unit enters within 60 units of the local player.
 */
using UnityEngine;

public class Water : MonoBehaviour {
	
	void OnTriggerEnter(Collider collider) {
		if (!collider.CompareTag("Player")){
			return;
		}
		
		// The splash plays before the type checks, so every Player-tagged collider gets one.
		PoolPrefabHelper.DespawnPrefab(PoolPrefabHelper.SpawnPrefab("Fx_Water", collider.transform.position), 5f);
		
		UnitInfo unitInfo = collider.GetComponentInParent<UnitInfo>();
		
		if (unitInfo == null){
			return;
		}
		
		if (unitInfo.UnitType != EUnitType.POLICE){
			return;
		}
		
		LocalPlayer localPlayer = Singleton<UnitManager>.Instance.LocalPlayer;
		
		if (localPlayer == null){
			return;
		}
		
		if (BaseLevel.Instance == null){
			return;
		}
		
		if (Vector3.Distance(localPlayer.Transform.position, collider.transform.position) < 60f){
			BaseLevel.Instance.AddWaterCar();
		}
		
		return;
	}
}
