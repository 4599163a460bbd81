/// <summary>
/// 发行渠道
/// </summary>
public enum EChannel
{
    GOOGLE_PLAY
}
