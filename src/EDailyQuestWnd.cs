/// <summary>
/// 每日任务窗口的分页
/// </summary>
public enum EDailyQuestWnd
{
    DAILY_QUEST,
    ACHIEVEMENT
}
