using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A unit's live buffs and the attribute changes they make: per attribute a multiplier in
/// thousandths (500 adds half) and an addend.
/// </summary>
public class BuffManager
{
	private Unit								mOwner;
	
	private List<Buff>							mBuffs = new List<Buff>();
	
	private int[]								mMultipy = new int[(int)EPA.MAX];
	
	private int[]								mAdded = new int[(int)EPA.MAX];
	
	public BuffManager(Unit owner)
	{
		mOwner = owner;
	}
	
	public Unit Owner
	{
		get
		{
			return mOwner;
		}
	}
	
	public void AddBuff(int id)
	{
		BuffBase buffBase = Singleton<BuffBaseManager>.Instance.GetItem(id);
		if (buffBase == null){
			Debug.LogErrorFormat("BuffManager: 找不到表格数据BuffBase[{0}]", id);
			return;
		}
		
		AddBuff(buffBase);
	}
	
	/// <summary>
	/// A buff with the same ID that is still running ends first, so the new one replaces it. A Once
	/// buff is done after its start.
	/// </summary>
	public void AddBuff(BuffBase buffBase)
	{
		if (buffBase == null || mOwner.Dead)
			return;
		
		Buff old = mBuffs.Find(b => b.ID == buffBase.ID);
		if (old != null && mBuffs.Remove(old)){
			old.OnDestroy();
		}
		
		Buff buff = Singleton<BuffPoolManager>.Instance.Spawn();
		buff.Reset(this, buffBase);
		
		// The start may kill the owner, which has already ended every buff.
		if (buff.OnStart() && !mOwner.Dead){
			mBuffs.Add(buff);
		}else{
			buff.OnDestroy();
		}
	}
	
	/// <summary>
	/// A tick may kill the owner and clear the list, so each buff is looked up again.
	/// </summary>
	public void Update(float deltaTime)
	{
		for (int i = mBuffs.Count - 1; i >= 0; i--){
			if (i >= mBuffs.Count)
				continue;
			
			Buff buff = mBuffs[i];
			if (!buff.Update(deltaTime) && mBuffs.Remove(buff)){
				buff.OnDestroy();
			}
		}
	}
	
	/// <summary>
	/// Ends every buff, as on death; Keep buffs take back what they added.
	/// </summary>
	public void OnDestory()
	{
		List<Buff> buffs = new List<Buff>(mBuffs);
		mBuffs.Clear();
		
		foreach (Buff buff in buffs){
			buff.OnDestroy();
		}
	}
	
	/// <summary>
	/// HP_CURRENT heals or hurts the owner at once (added plus thousandths of max HP); other
	/// attributes keep the change for Apply(idx, value).
	/// </summary>
	public void Apply(EPA idx, int multipy, int added)
	{
		if (idx == EPA.HP_CURRENT){
			mOwner.AddHP(added + mOwner.GetMaxHP() * multipy / 1000);
			return;
		}
		
		if (idx < 0 || idx >= EPA.MAX)
			return;
		
		mMultipy[(int)idx] += multipy;
		mAdded[(int)idx] += added;
	}
	
	/// <summary>
	/// For example 100 with a multiplier of 500 and an addend of 20 gives 170.
	/// </summary>
	public int Apply(EPA idx, int value)
	{
		if (idx < 0 || idx >= EPA.MAX)
			return value;
		
		return value + value * mMultipy[(int)idx] / 1000 + mAdded[(int)idx];
	}
}
