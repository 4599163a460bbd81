using SimpleSQL;

/// <summary>
/// 数据表ID
/// </summary>
public class DBData
{
    /// <summary>
    /// ID
    /// </summary>
    public string ID { get; set; }
    /// <summary>
    /// 数据
    /// </summary>
    public string Data { get; set; }
}
