/// <summary>
/// 单位属性，由 BuffBase.AttribEffect 按名字解析；MAX 表示无属性
/// </summary>
public enum EPA
{
    HP_CURRENT,
    HP_MAX,
    ATTACK,
    GOLD,
    GOD,
    DEAD,
    MAX
}
