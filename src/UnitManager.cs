/*
 * Registry of live units, with one slot each for the local player and the flying unit, and four
 * lists that sort police units by the car type in their UnitBase row. Units add themselves on Init
 * or on spawn, and SetIsDead removes dead non-local ones. Clear resets everything.
 */
using System.Collections.Generic;

public class UnitManager : Singleton<UnitManager>
{
	private LocalPlayer 						mLocalPlayer;
	
	private Fly 								mFly;
	
	private List<Unit> 							mPoliceCar				= new List<Unit>();
	
	private List<Unit> 							mArmoredCar				= new List<Unit>();
	
	private List<Unit> 							mHeavyArmoredCar		= new List<Unit>();
	
	private List<Unit> 							mTank					= new List<Unit>();
	
	public LocalPlayer LocalPlayer
	{
		get
		{
			return mLocalPlayer;
		}
	}
	
	public Fly Fly
	{
		get
		{
			return mFly;
		}
	}
	
	public List<Unit> PoliceCar
	{
		get
		{
			return mPoliceCar;
		}
	}
	
	public List<Unit> ArmoredCar
	{
		get
		{
			return mArmoredCar;
		}
	}
	
	public List<Unit> HeavyArmoredCar
	{
		get
		{
			return mHeavyArmoredCar;
		}
	}

	public List<Unit> Tank
	{
		get
		{
			return mTank;
		}
	}
	
	public void Add(Unit unit)
	{
		if (unit.UnitType == EUnitType.LOCAL_PLAYER){
			this.mLocalPlayer = unit as LocalPlayer;
		}
		
		if (unit.UnitType == EUnitType.FLY){
			this.mFly = unit as Fly;
		}
		
		if (unit.UnitType == EUnitType.POLICE){
			// Needs UnitBase, which Unit.Init sets. Police units of any other car type are not
			// stored.
			switch((ECarType)unit.UnitBase.CarType){
			case ECarType.POLICE_CAR:
				mPoliceCar.Add(unit);
				break;
			case ECarType.ARMORED_CAR:
				mArmoredCar.Add(unit);
				break;
			case ECarType.HEAVY_ARMORED_CAR:
				mHeavyArmoredCar.Add(unit);
				break;
			case ECarType.TANK:
				mTank.Add(unit);
				break;
			}
		}
	}
	
	public void Destroy(Unit unit)
	{
		if (unit == mLocalPlayer){
			mLocalPlayer = null;
		}
		
		// Removes the unit from all four lists, since its list isn't known here. List.Remove drops
		// one occurrence and ignores absent units. The Fly slot is not touched.
		mPoliceCar.Remove(unit);
		mArmoredCar.Remove(unit);
		mHeavyArmoredCar.Remove(unit);
		mTank.Remove(unit);
	}
	
	public void Clear()
	{
		mLocalPlayer = null;
		
		mFly = null;
		
		mPoliceCar.Clear();
		mArmoredCar.Clear();
		mHeavyArmoredCar.Clear();
		mTank.Clear();
	}
}
