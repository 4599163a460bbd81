using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tile's points: police respawn points, the passenger pick-up and drop-off points, and the
/// waypoints of its moving vehicles (two per vehicle, from and to).
/// </summary>
public class ProceduralTilesInfo : MonoBehaviour
{
	public Transform[] RespawnPoint;
	
	public Transform AddPoint;
	
	public Transform ToPoint;
	
	public MoveToPoints[] Movers;
	
	public Transform[] MovePoints;
	
	void Start()
	{
		if (Movers == null)
			return;
		
		for (int i = 0; i < Movers.Length; i++){
			Movers[i].Bind(new List<Transform> { MovePoints[i * 2], MovePoints[i * 2 + 1] });
		}
	}
	
	/// <summary>
	/// Puts the next passenger pick-up at the pick-up point.
	/// </summary>
	public void BindAddPoint()
	{
		PoolPrefabHelper.SpawnPrefab("Quan_ShangChe", AddPoint.position, AddPoint.rotation);
	}
	
	/// <summary>
	/// Puts a drop-off at the drop-off point and returns it for the arrow.
	/// </summary>
	public Transform BindToPoint()
	{
		return PoolPrefabHelper.SpawnPrefab("Quan_XiaChe", ToPoint.position, ToPoint.rotation);
	}
}
