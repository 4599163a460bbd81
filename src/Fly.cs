/*
 * Flying unit that trails the local player. Revive picks the player as its target, and each
 * physics step moves toward a point three units behind the player and turns to face it. Its OnDead
 * only despawns, so it skips the base explosion and scoring.
 */
using UnityEngine;

public class Fly : Unit
{
	
	private Transform 						mTarget;

	private float							mFactor = 1F;
	
	public Fly(UnitInfo unitInfo):base(unitInfo)
	{
		
	}
	
	public override void FixedUpdate(float deltaTime)
	{
		if (mTarget == null){
			return;
		}
		
		float distance = Vector3.Distance(mTransform.position, mTarget.position);
		
		// Eases the speed factor toward 5% of the distance. At 40 units the goal is 2, which gives
		// 30 units per second once it settles.
		mFactor = Mathf.Lerp(mFactor, distance * 0.05F, deltaTime * 2);
		
		Vector3 forward = mTarget.position + mTarget.rotation * Vector3.back * 3 - mTransform.position;
		
		mRigidbody.MovePosition(mTransform.position + forward.normalized * mFactor * deltaTime * 15);
		
		float dx = mTarget.position.x - mTransform.position.x;
		float dz = mTarget.position.z - mTransform.position.z;
		
		// Atan2(dx, dz) gives the yaw about Y, with zero along +Z.
		float angle = Mathf.Atan2(dx, dz);
		
		Quaternion toTartgetQuaternion = Quaternion.Euler(new Vector3(0, angle * Mathf.Rad2Deg, 0));
		
		Quaternion slerpTartgetQuaternion = Quaternion.Slerp(mTransform.rotation, toTartgetQuaternion, deltaTime);
		
		mRigidbody.MoveRotation(slerpTartgetQuaternion);
		
		base.FixedUpdate(deltaTime);
	}
	
	public override void Revive ()
	{
		LocalPlayer localPlayer = Singleton<UnitManager>.Instance.LocalPlayer;
		
		// Without a live local player, the target stays as it was and the unit is not revived.
		if (localPlayer == null){
			return;
		}
		
		if (localPlayer.UnitInfo == null){
			return;
		}
		
		if (localPlayer.Dead){
			return;
		}
		
		this.mTarget = localPlayer.Transform;
		
		base.Revive ();
	}
	
	public override void OnDead()
	{
		PoolUnitHelper.DespawnUnit(mTransform);
	}
}
