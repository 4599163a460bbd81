/*
 * Police unit whose HP and attack come from the monster table by unit ID and level. Its death
 * credits the level with a police car.
 */
using UnityEngine;

public class Monster : Unit
{
	private int								mCurHP;
	
	private MonsterAttrib					mMonsterAttrib;
	
	public Monster(UnitInfo unitInfo):base(unitInfo)
	{
	}
	
	public override void Init()
	{
		// Must run first, because base.Init creates the buff manager that GetMaxHP goes through.
		base.Init();
		
		mMonsterAttrib = Singleton<MonsterAttribManager>.Instance.GetItem(this.UnitID, this.Level);
		
		mCurHP = GetMaxHP();
	}
	
	public override int GetAttrib (EPA idx)
	{
		int val = 0;
		
		switch(idx){
		case EPA.HP_CURRENT:
			// Current HP is returned raw. Only max HP and attack pass through the buffs, and any
			// other index gives the buffed value of 0.
			return mCurHP;
		case EPA.HP_MAX:
			val = mMonsterAttrib.HPMax;
			break;
		case EPA.ATTACK:
			val = mMonsterAttrib.AttackDamage;
			break;
		}
		
		return mBuffManager.Apply(idx, val);
	}
	
	public override bool Hurt (int damage)
	{
		if (mDead)
			return false;
		
		AddHP(-damage);
		
		return base.Hurt (damage);
	}

	public override void AddHP (int value)
	{
		int curHp = value + mCurHP;
		if (curHp >= GetMaxHP()){
			curHp = GetMaxHP();
		}
		
		// Death is set before base.AddHP runs, so the smoke update already sees HP at zero.
		if (curHp <= 0){
			mCurHP = 0;
			SetIsDead(true);
			
			if (BaseLevel.Instance != null){
				BaseLevel.Instance.AddPoliceCar();
			}
			
		}else{
			mCurHP = curHp;
		}
		
		base.AddHP (value);
	}
	
	public override void Revive()
	{
		SetIsDead(false);
		
		AddHP(GetMaxHP());
		
		base.Revive ();
	}

	public override int GetCurrentHP ()
	{
		return GetAttrib (EPA.HP_CURRENT);
	}

	public override int GetMaxHP ()
	{
		return GetAttrib (EPA.HP_MAX);
	}
}
