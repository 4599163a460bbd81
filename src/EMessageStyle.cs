/// <summary>
/// 消息框的按钮样式
/// </summary>
public enum EMessageStyle
{
    OK,
    OK_CANCEL,
    CANCLE
}
