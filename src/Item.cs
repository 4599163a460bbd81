using System;

/// <summary>
/// 物品类型
/// </summary>
[Serializable]
public class Item {
    /// <summary>
    /// ID
    /// </summary>
    public int ID;
    /// <summary>
    /// 数量
    /// </summary>
    public int Num;
    /// <summary>
    /// 等级
    /// </summary>
    public int Level;
    /// <summary>
    /// 技能等级
    /// </summary>
    public int SkillLv;
    /// <summary>
    /// 构造
    /// </summary>
    public Item(int id, int num, int level, int skillLv)
    {
        // Package.AddItem keeps one entry per ID, with Num as the stack count.
        this.ID = id;
        this.Num = num;
        this.Level = level;
        this.SkillLv = skillLv;
    }
}
