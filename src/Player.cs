/*
 * Player unit whose stats come from the role table, scaled by the level of the owned car that
 * matches the chosen role. HP is kept here and clamped to the buffed maximum. Reaching zero marks
 * the unit dead through SetIsDead.
 */
using UnityEngine;

public class Player : Unit
{
	
	private int								mCurHP;
	
	private PlayerAttrib					mMainAttrib;

	private PlayerLevelUp					mLevelUp;
	
	public Player(UnitInfo unitInfo):base(unitInfo)
	{
	}
	
	public override void Init()
	{
		base.Init();

		// With no saved player data, the unit's own ID and level 1 are used. A role whose car
		// isn't owned also falls back to level 1.
		if (Singleton<PlayerDataManager>.Instance.Data == null){
			mMainAttrib =  Singleton<PlayerAttribManager>.Instance.GetItem(mUnitInfo.UnitID);
			mLevelUp =	Singleton<PlayerLevelUpManager>.Instance.GetItem(1);
		}else{
			mMainAttrib =  Singleton<PlayerAttribManager>.Instance.GetItem(Singleton<PlayerDataManager>.Instance.Data.Role);
			Item item = Singleton<PlayerDataManager>.Instance.Cars.FindItem(Singleton<PlayerDataManager>.Instance.Data.Role);
			
			if (item == null){
				mLevelUp =	Singleton<PlayerLevelUpManager>.Instance.GetItem(1);
			}else{
				mLevelUp =	Singleton<PlayerLevelUpManager>.Instance.GetItem(item.Level);
			}
		}
		
		mCurHP = GetMaxHP();
	}

	public override int GetAttrib (EPA idx)
	{
		int val = 0;
		
		switch(idx){
		case EPA.HP_CURRENT:
			return mCurHP;
		case EPA.HP_MAX:
			// Adds a percentage bonus rounded up: HPMax 105 with HP 10 gives 105 + ceil(10.5) =
			// 116, before buffs.
			val = mMainAttrib.HPMax + Mathf.CeilToInt(mMainAttrib.HPMax * (mLevelUp.HP * 0.01f));
			break;
		case EPA.ATTACK:
			val = mMainAttrib.AttackDamage;
			break;
		}
		
		return mBuffManager.Apply(idx, val);
	}

	public override bool Hurt (int damage)
	{
		// Invulnerable or dead players ignore damage and return false.
		if (mGod){
			return false;
		}
		
		if (Dead){
			return false;
		}
		
		AddHP(-damage);
		
		return base.Hurt (damage);
	}

	public override void AddHP (int value)
	{
		int curHp = value + mCurHP;
		if (curHp >= GetMaxHP()){
			curHp = GetMaxHP();
		}
		
		if (curHp <= 0){
			mCurHP = 0;
			SetIsDead(true);
		}else{
			mCurHP = curHp;
		}
		
		base.AddHP (value);
	}

	public override void Revive()
	{
		SetIsDead(false);
		
		// Heals by the full maximum, which the clamp in AddHP turns into exactly full HP.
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
