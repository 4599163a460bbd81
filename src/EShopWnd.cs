/// <summary>
/// 商店窗口的分页
/// </summary>
public enum EShopWnd
{
    ITEM,
    GOLD,
    GEM
}
