/*
 * Game-side state of a vehicle, created by UnitInfo and fed its frame and physics ticks. Init
 * caches the components, the table row and the buff manager that the other members use. Subclasses
 * own the HP and call base.AddHP afterwards, which switches smoke effects by HP ratio. Death goes
 * through SetIsDead, which tears down buffs, unregisters non-local units and runs OnDead: an
 * explosion that pushes and hurts neighbours, blackens the mesh, stops the car and scores near the
 * local player. Revive undoes the colour and AI changes.
 */
using UnityEngine;


public abstract class Unit
{
	protected UnitInfo 							mUnitInfo;
	
	protected UnitBase							mUnitBase;
	
	protected VehicleParent						mCarController;
	
	protected FollowAI							mFollowAI;
	
	protected Rigidbody							mRigidbody;
	
	protected BuffManager						mBuffManager;
	
	protected Transform							mTransform;
	
	protected bool								mInitialized;
	
	protected bool								mDead;
	
	protected bool								mGod;
	
	protected int								mGoldMultipy;
	
	public Unit(UnitInfo unitInfo)
	{
		mUnitInfo = unitInfo;
	}

	public bool God
	{
		get{ return mGod; }
		set{ mGod = value; }
	}
	
	public int GoldMultipy
	{
		get{ return mGoldMultipy; }
		set{ mGoldMultipy = value; }
	}
	
	public UnitInfo UnitInfo
	{
		get
		{
			return mUnitInfo;
		}
	}
	
	public UnitBase UnitBase
	{
		get
		{
			return mUnitBase;
		}
	}
	
	public VehicleParent CarController
	{
		get
		{
			return mCarController;
		}
	}
	
	public FollowAI FollowAI
	{
		get
		{
			return mFollowAI;
		}
	}
	
	public Rigidbody Rigidbody
	{
		get
		{
			return mRigidbody;
		}
	}
	
	public BuffManager BuffManager
	{
		get
		{
			return mBuffManager;
		}
	}
	
	public int UnitID
	{
		get
		{
			return mUnitInfo.UnitID;
		}
	}
	
	public int Level
	{
		get
		{
			return mUnitInfo.Level;
		}
	}

	public EUnitCamp UnitCamp
	{
		get
		{
			return mUnitInfo.UnitCamp;
		}
	}
	
	public EUnitType UnitType
	{
		get
		{
			return mUnitInfo.UnitType;
		}
	}
	
	public Transform Transform
	{
		get
		{
			return mTransform;
		}
	}
	
	public bool Initialization
	{
		get
		{
			return mUnitInfo.AddUnitManager;
		}
	}
	
	public bool Dead
	{
		get
		{
			return mDead;
		}
	}
	
	public virtual int GetCurrentHP(){ return 0; }
	
	public virtual int GetMaxHP(){ return 0; }
	
	public virtual void AddHP(int value)
	{
		// Ratio of the new HP to the max. At 25 of 100 (0.25) only big smoke shows, at 50 only
		// small smoke shows, and at 60 or above neither shows.
		float per = (float)GetCurrentHP() / (float)GetMaxHP();
		
		if (per < 0.3F){
			if (mUnitInfo.SmokeSmall != null){
				mUnitInfo.SmokeSmall.SetActive(false);
			}
			if (mUnitInfo.SmokeBig != null){
				mUnitInfo.SmokeBig.SetActive(true);
			}
		}else if (per < 0.6F){
			if (mUnitInfo.SmokeSmall != null){
				mUnitInfo.SmokeSmall.SetActive(true);
			}
			if (mUnitInfo.SmokeBig != null){
				mUnitInfo.SmokeBig.SetActive(false);
			}
		}else{
			if (mUnitInfo.SmokeSmall != null){
				mUnitInfo.SmokeSmall.SetActive(false);
			}
			if (mUnitInfo.SmokeBig != null){
				mUnitInfo.SmokeBig.SetActive(false);
			}
		}
	}
	
	public virtual int GetAttrib(EPA idx){ return 0; }
	
	/// <summary>
	/// Expects a MeshRenderer among the children, as OnDead does.
	/// </summary>
	public virtual void Revive()
	{
		MeshRenderer mr = mTransform.GetComponentInChildren<MeshRenderer>();
		foreach(Material mat in mr.materials){
			mat.color = Color.white;
		}
		
		if (this.FollowAI != null){
			this.FollowAI.enabled = true;	
		}
	}
	
	public virtual void Init()
	{
		// Runs once; later calls keep the first cached components and buff manager.
		if (mInitialized)
			return;
		
		this.mTransform = this.mUnitInfo.transform;
		
		this.mUnitBase = Singleton<UnitBaseManager>.Instance.GetItem(this.UnitID);
		
		this.mCarController = mTransform.GetComponent<VehicleParent>();
		
		this.mFollowAI = mTransform.GetComponent<FollowAI>();
		
		this.mRigidbody = mTransform.GetComponent<Rigidbody>();
		
		this.mBuffManager = new BuffManager(this);
		
		// Registers here only when there is no MainScript instance. UnitInfo.OnSpawned also
		// registers the unit when AddUnitManager is set.
		if (MainScript.Instance == null)
			Singleton<UnitManager>.Instance.Add(this);
		
		mUnitInfo.UpdateUnitName(string.Empty); 
		
		mInitialized = true;
	}
	
	public virtual void Start()
	{
	}
	
	public virtual void Update(float deltaTime)
	{
		if (mBuffManager != null){
			mBuffManager.Update(deltaTime);	
		}
	}
	
	public virtual void FixedUpdate(float deltaTime)
	{
	}
	
	public virtual bool Hurt(int damage)
	{
		return true;
	}
	
	public void SetIsDead(bool value)
	{
		// Only a change of state does anything, so killing an already dead unit runs OnDead just
		// once.
		if (mDead == value)
			return;
			
		mDead = value;
		
		if(mDead){
			if (mBuffManager != null){
				mBuffManager.OnDestory();
			}
			
			// The local player stays in the manager after death.
			if (UnitType != EUnitType.LOCAL_PLAYER){
				Singleton<UnitManager>.Instance.Destroy(this);
			}
			
			OnDead();
		}
	}
	
	public virtual void OnDead()
	{
		if (UnitType != EUnitType.LOCAL_PLAYER){
			// Other units go back to the pool after 4 seconds, and the wreck stays visible until
			// then.
			PoolUnitHelper.DespawnUnit(mTransform, 4f);
		}
		
		PoolPrefabHelper.DespawnPrefab(PoolPrefabHelper.SpawnPrefab("Fx_Fire_Bomb", mTransform.position), 3f);
		
		Vector3 point = mTransform.position;
		
		// Pushes and hurts units within 4 units, limited by layer mask 4096.
		Collider[] colliders = Physics.OverlapSphere(point, 4F, 4096);
		
		foreach(Collider c in colliders){
			Rigidbody body = c.GetComponentInParent<Rigidbody>();
			
			if (body != null){
				body.AddExplosionForce(300f, point, 4F, 1F);
			}
			
			UnitInfo unitInfo = c.GetComponentInParent<UnitInfo>();
			
			if (unitInfo != null){
				// The blast hurts nearby units by 50; this unit, already dead, takes none.
				unitInfo.Unit.Hurt(50);
			}
		}
		
		MeshRenderer mr = mTransform.GetComponentInChildren<MeshRenderer>();
		
		foreach(Material mat in mr.materials){
			mat.color = Color.black;
		}
		
		if (mFollowAI != null){
			mFollowAI.enabled = false;
		}
		
		if (mCarController != null){
			mCarController.SetAccel(0f); 
			mCarController.SetBrake(0f);
			mCarController.SetEbrake(0f);
		}
		
		if (mRigidbody != null){
			mRigidbody.velocity = Vector3.zero;
			mRigidbody.angularVelocity = Vector3.zero;
		}
		
		if (GameLevel.Instance != null){
			GameLevel.Instance.OnDead(this);
			
			LocalPlayer localPlayer =  Singleton<UnitManager>.Instance.LocalPlayer;
		
			if (localPlayer == null){
				return;
			}
			
			if (localPlayer.UnitInfo == null){
				return;
			}
			
			if (localPlayer.Dead){
				return;
			}
			
			// Score counts only while the local player is alive and within 30 units of the wreck.
			if (Vector3.Distance(mTransform.position, localPlayer.Transform.position) < 30f){
				GameLevel.Instance.AddFraction(mUnitBase.Fraction);
			}
		}
	}
	
	/// <summary>
	/// Pushes every rigidbody within the radius except those found through colliders parented
	/// directly to this unit. With an explosion radius of 0, the full 4000 force applies at any
	/// distance, lifted by an upward modifier of 30.
	/// </summary>
	public void AddFace(int radius)
	{
		Vector3 point = mTransform.position;
		
		Collider[] colliders = Physics.OverlapSphere(point, radius, 4096);
		
		foreach(Collider c in colliders){
			
			if (c.transform.parent != null && c.transform.parent == mTransform){
				continue;
			}
			
			Rigidbody body = c.GetComponentInParent<Rigidbody>();
			
			if (body != null){
				body.AddExplosionForce(4000f, point, 0F, 30);
			}
		}
	}
	
	/// <summary>
	/// Both overloads do nothing until Init has created the buff manager.
	/// </summary>
	public void AddBuff(int id)
	{
		if (mBuffManager != null){
			mBuffManager.AddBuff(id);
		}
	}
	
	public void AddBuff(BuffBase buffBase)
	{
		if (mBuffManager != null){
			mBuffManager.AddBuff(buffBase);
		}
	}
}
