/// <summary>
/// 单位阵营
/// </summary>
public enum EUnitCamp
{
    FRIEND
}
