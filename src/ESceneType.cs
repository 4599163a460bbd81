/// <summary>
/// 场景（LevelSetup 的关卡编号）：LOBBY 主场景，GARAGE 车库
/// </summary>
public enum ESceneType
{
    LOBBY = 2000,
    GARAGE = 4000
}
