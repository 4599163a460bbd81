/// <summary>
/// Buff类型；0 表示无类型（Buff.OnDestroy 据此跳过结束处理）
/// </summary>
public enum EBuffType
{
    Once = 1,
    Keep = 2,
    Delta = 3
}
