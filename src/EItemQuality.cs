/// <summary>
/// 品质，从 1 开始（与表格的 Quality 列一致）
/// </summary>
public enum EItemQuality
{
    GREEN = 1,
    BLUE = 2,
    PURPLE = 3,
    ORANGE = 4
}
