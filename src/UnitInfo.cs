/*
 * Component on each unit prefab that builds the matching Unit subclass in Awake from the inspector
 * type. It passes Unity's lifecycle on to that unit: Start, Update and FixedUpdate with their
 * delta times, plus pool spawn and despawn. It also holds the floating name box anchored to the
 * UnitBoxTarget child, which is shown and hidden with the object and returned to its pool on
 * despawn.
 */
using UnityEngine;

[System.Serializable]
public class UnitInfo : MonoBehaviour
{
	private Transform							mUnitNameTarget;
	
	private UnitNameBox							mUnitNameBox;
	
	private Unit								mUnit;
	public int									UnitID = 1000;
	public int									Level = 1;
	public EUnitCamp							UnitCamp = EUnitCamp.FRIEND;
	public EUnitType							UnitType = EUnitType.POLICE;
	public bool									AddUnitManager = true;
	
	public GameObject							SmokeSmall;
	public GameObject							SmokeBig;
	
	public UnitNameBox UnitNameBox
	{
		get
		{
			return mUnitNameBox;
		}
	}
	
	public Unit Unit
	{
		get
		{
			return mUnit;
		}
	}

	void Awake()
	{
		this.mUnitNameTarget = this.transform.Find("UnitBoxTarget");
		
		// A type outside these five leaves mUnit null, and every forwarding method then does
		// nothing.
		switch(this.UnitType){
		case EUnitType.LOCAL_PLAYER:
			mUnit = new LocalPlayer(this);
			break;
		case EUnitType.OTHER_PLAYER:
			mUnit = new Player(this);
			break;
		case EUnitType.POLICE:
			mUnit = new Monster(this);
			break;
		case EUnitType.FLY:
			mUnit = new Fly(this);
			break;
		case EUnitType.RAMDOM_CAR:
			mUnit = new RamdomCar(this);
			break;
		}
		
		if (mUnit != null){
			mUnit.Init();
		}
	}
	
	void OnEnable()
	{
		if (mUnitNameBox != null){
			NGUITools.SetActive(mUnitNameBox.gameObject, true);
		}
	}
	
	void OnDisable()
	{
		if (mUnitNameBox != null){
			NGUITools.SetActive(mUnitNameBox.gameObject, false);
		}
	}
	
	void Start()
	{
		if (mUnit != null){
			mUnit.Start();
		}
	}
	
	public void OnSpawned()
	{
		if (mUnit != null){
			// Adds the unit on every spawn; UnitManager.Add does not check for an existing entry.
			if (AddUnitManager){
				Singleton<UnitManager>.Instance.Add(mUnit);
			}
			mUnit.Revive();
			// Gets a new name box, since OnDespawned released the previous one.
			UpdateUnitName(string.Empty);
		}
	}
	
	/// <summary>
	/// Returns the name box to its pool and drops the reference; the next spawn takes a new box.
	/// </summary>
	public void OnDespawned()
	{
		if (mUnit != null && mUnitNameBox != null){
			Singleton<UnitNameBoxPoolManager>.Instance.Recycle(mUnitNameBox);
			mUnitNameBox = null;
		}
	}
	
	void Update()
	{
		if (mUnit != null){
			mUnit.Update(Time.deltaTime);
		}
	}
	
	void FixedUpdate()
	{
		if (mUnit != null){
			mUnit.FixedUpdate(Time.fixedDeltaTime);
		}
	}

	public void UpdateUnitName(string name)
	{
		// Without a UnitBoxTarget child there is no name box. Otherwise one box is spawned and
		// kept until despawn.
		if (mUnitNameTarget == null)
			return;
		
		if (mUnitNameBox == null){
			mUnitNameBox = Singleton<UnitNameBoxPoolManager>.Instance.Spawn(mUnitNameTarget);
		}
	}
}
