/// <summary>
/// 场景（LevelSetup 的关卡编号）：BATTLE 主场景，SHOP 抽车场景
/// </summary>
public enum EScene
{
    BATTLE = 2000,
    SHOP = 3000
}
