/*
 * Player driven by the local user. It reports its HP to the fight HUD, flags the lose screen on
 * death and tells the level when it revives.
 */
using UnityEngine;

public class LocalPlayer : Player
{
	private Controller 						mController;
	
	public LocalPlayer(UnitInfo unitInfo):base(unitInfo)
	{
	}
	
	public Controller Controller
	{
		get
		{
			return mController;
		}
	}
	
	public override void Init ()
	{
		base.Init ();
		
		mController = mTransform.GetComponent<Controller>();
	}
	
	public override bool Hurt (int damage)
	{
		base.Hurt (damage);
		
		if (mDead){
			FightLoseWnd.StateDead = 1;
		}
		
		// Returns true even when the base rejected the hit.
		return true;
	}
	
	public override void AddHP (int value)
	{
		base.AddHP (value);
		
		if (Window<FightMainWnd>.Exist){
			Window<FightMainWnd>.Instance.BindHP(GetCurrentHP(), GetMaxHP());
		}
	}
	
	public override void Revive ()
	{
		if (BaseLevel.Instance != null){
			BaseLevel.Instance.OnRevive();
		}
		
		base.Revive ();
	}
}
