/// <summary>
/// 警车类型，取自 UnitBase.CarType；0 表示非警车
/// </summary>
public enum ECarType
{
    POLICE_CAR = 1,
    ARMORED_CAR = 2,
    HEAVY_ARMORED_CAR = 3,
    TANK = 4
}
