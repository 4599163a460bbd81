/// <summary>
/// 任务目标类型，对应任务界面的进度行 1..7
/// </summary>
public enum EQuestEvent
{
    /// <summary>
    /// TIMEOUT takes 1, so the default value 0 matches no quest goal.
    /// </summary>
    TIMEOUT = 1,
    KILL_UNIT_POLICE = 2,
    PICK_ITEM = 3,
    PICK_GOLD = 4,
    KILL_TREE = 5,
    KILL_POLICE_IN_WATER = 6,
    DELIVER_COUNT = 7
}
