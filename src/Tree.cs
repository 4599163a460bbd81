/*
 * Trigger object that any Player-tagged collider knocks over. It hides, optionally plays an effect
 * and comes back after 10 seconds. Only the local player scores it.
 */
using UnityEngine;

public class Tree : MonoBehaviour {
	
	public string EffectName;
	
	void OnTriggerEnter(Collider collider) {
		if (!collider.CompareTag("Player")){
			return;
		}
		
		this.gameObject.SetActive(false);
		
		if (!string.IsNullOrEmpty(EffectName)){
			PoolPrefabHelper.DespawnPrefab(PoolPrefabHelper.SpawnPrefab(EffectName, this.transform.position), 3f);
		}
		
		// Scheduled before the local-player checks, so the tree comes back whoever hit it.
		Invoke("DelayActive", 10f);
		
		UnitInfo unitInfo = collider.GetComponentInParent<UnitInfo>();
		
		if (unitInfo == null){
			return;
		}
		
		if (unitInfo.UnitType != EUnitType.LOCAL_PLAYER){
			return;
		}
		
		if (BaseLevel.Instance != null){
			BaseLevel.Instance.AddTree();
			// Five points per tree.
			GameLevel.Instance.AddFraction(5);
		}
		
		Singleton<SoundManager>.Instance.PlaySound("Tree", 0.9f);
	}
	
	void DelayActive(){
		this.gameObject.SetActive(true);
	}
}
