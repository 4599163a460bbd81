/// <summary>
/// 特效绑定方式：NONE 放在场景中，PARENT 挂在单位下
/// </summary>
public enum EEffectBindMode
{
    NONE,
    PARENT
}
