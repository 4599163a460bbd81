/*
 * Unit with no behaviour beyond the base Unit.
 */
using UnityEngine;

public class RamdomCar : Unit
{
	public RamdomCar(UnitInfo unitInfo):base(unitInfo)
	{
	}
}
