using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The endless city: tiles laid on a grid around the local player, made and removed as it drives.
/// Grid point (x, y) is the tile centred at world (x, 0, y) * TileSize.
/// </summary>
public class ProceduralWorld : MonoBehaviour
{
	[Serializable]
	public class ProceduralTile
	{
		public Int2 xz;
		
		/// <summary>
		/// The laid tile.
		/// </summary>
		public GameObject prefab;
	}
	
	public static ProceduralWorld Instance { get; private set; }
	
	/// <summary>
	/// Tile view names; grid point (x, y) takes Tiles[|x + y| % Length].
	/// </summary>
	public string[] Tiles = { "Tile_0", "Tile_1" };
	
	public float TileSize = 100f;
	
	/// <summary>
	/// Tiles on each side of the player's tile: 1 keeps a 3x3 neighbourhood.
	/// </summary>
	public int Range = 1;
	
	private List<ProceduralTile> mTiles = new List<ProceduralTile>();
	
	private Int2 mXZ;
	
	private ProceduralTilesInfo mCurrentTilesInfo;
	
	/// <summary>
	/// The tile under the player.
	/// </summary>
	public ProceduralTilesInfo CurrentTilesInfo
	{
		get
		{
			return mCurrentTilesInfo;
		}
	}
	
	void Awake()
	{
		Instance = this;
	}
	
	void Start()
	{
		Lay(mXZ);
	}
	
	/// <summary>
	/// Reaching another tile lays the tiles around it and tells the level.
	/// </summary>
	void Update()
	{
		LocalPlayer localPlayer = Singleton<UnitManager>.Instance.LocalPlayer;
		if (localPlayer == null || localPlayer.UnitInfo == null)
			return;
		
		Vector3 position = localPlayer.Transform.position;
		Int2 xz = new Int2(Cell(position.x), Cell(position.z));
		if (xz.x == mXZ.x && xz.y == mXZ.y)
			return;
		
		Lay(xz);
		
		if (GameLevel.Instance != null){
			GameLevel.Instance.AddXZ(xz);
		}
	}
	
	private int Cell(float value)
	{
		return (int)Math.Floor(value / TileSize + 0.5f);
	}
	
	private void Lay(Int2 xz)
	{
		mXZ = xz;
		
		for (int i = mTiles.Count - 1; i >= 0; i--){
			ProceduralTile tile = mTiles[i];
			if (Math.Abs(tile.xz.x - xz.x) > Range || Math.Abs(tile.xz.y - xz.y) > Range){
				Destroy(tile.prefab);
				mTiles.RemoveAt(i);
			}
		}
		
		for (int x = xz.x - Range; x <= xz.x + Range; x++){
			for (int y = xz.y - Range; y <= xz.y + Range; y++){
				if (TilesExise(new Int2(x, y)) != null)
					continue;
				
				GameObject go = Instantiate(Resources.Load<GameObject>(Tiles[Math.Abs(x + y) % Tiles.Length])) as GameObject;
				go.transform.parent = transform;
				go.transform.position = new Vector3(x * TileSize, 0f, y * TileSize);
				
				ProceduralTile tile = new ProceduralTile();
				tile.xz = new Int2(x, y);
				tile.prefab = go;
				mTiles.Add(tile);
			}
		}
		
		mCurrentTilesInfo = TilesExise(xz).prefab.GetComponent<ProceduralTilesInfo>();
	}
	
	/// <summary>
	/// The tile at a grid point, or null when none is laid there.
	/// </summary>
	public ProceduralTile TilesExise(Int2 xz)
	{
		return mTiles.Find(t => t.xz.x == xz.x && t.xz.y == xz.y);
	}
}
