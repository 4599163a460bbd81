/// <summary>
/// 单位类型，决定 UnitInfo 创建哪种 Unit
/// </summary>
public enum EUnitType
{
    LOCAL_PLAYER,
    OTHER_PLAYER,
    POLICE,
    FLY,
    RAMDOM_CAR
}
