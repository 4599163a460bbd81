/*
 * Stateless window helpers: quality numbers become colour tags and upgrade gold, skill rows become
 * effect, cooldown and description values, and reward rows are expanded into template copies under
 * a grid. GetSkillDesc combines the effect and cooldown helpers.
 */
using UnityEngine;

/// <summary>
/// 界面工具：品质颜色、升级金币、技能数值与描述、奖励列表
/// 技能数值取自技能的 BuffBase 行：效果 = 数值(Value) + 几率(Percent) × (技能等级 - 1)，
/// 冷却 = Delta 毫秒；描述 = Desc 的本地化文本，{0} 为效果，{1} 为冷却秒数。
/// </summary>
public static class UIHelper
{
    /// <summary>
    /// 品质颜色（NGUI 的 [RRGGBB] 颜色标签）
    /// </summary>
    public static string GetQualityColor(int quality)
    {
        // Quality 1 and any number outside 2..4 fall to the default green, e.g. 0 or 5 gives
        // 3CD23C.
        switch ((EItemQuality)quality)
        {
            case EItemQuality.BLUE:
                return "3D9BFF";
            case EItemQuality.PURPLE:
                return "C040FF";
            case EItemQuality.ORANGE:
                return "FF9900";
            default:
                return "3CD23C";
        }
    }

    /// <summary>
    /// 该等级按品质升级所需金币
    /// </summary>
    public static int GetLevelUpGold(PlayerLevelUp playerLevelUp, int quality)
    {
        // Same fallback as the colour: an unknown quality pays the green price.
        switch ((EItemQuality)quality)
        {
            case EItemQuality.BLUE:
                return playerLevelUp.Gold_Blue;
            case EItemQuality.PURPLE:
                return playerLevelUp.Gold_Purple;
            case EItemQuality.ORANGE:
                return playerLevelUp.Gold_Orange;
            default:
                return playerLevelUp.Gold_Green;
        }
    }

    public static string GetSkillDesc(int skillLv, Skill skill, BuffBase buffBase)
    {
        return string.Format(Localization.Get(buffBase.Desc), GetSkillEffect(skillLv, skill, buffBase), GetSkillCDTime(skillLv, skill, buffBase));
    }

    /// <summary>
    /// 技能冷却（秒）
    /// </summary>
    public static float GetSkillCDTime(int skillLv, Skill skill, BuffBase buffBase)
    {
        // Only Delta is read, so the cooldown is the same at every level; e.g. Delta 5000 gives 5
        // seconds.
        return buffBase.Delta * 0.001f;
    }

    /// <summary>
    /// 技能效果（FightMainWnd 按 AttribEffect 写入 Add、Multipy 或 Time）
    /// </summary>
    public static int GetSkillEffect(int skillLv, Skill skill, BuffBase buffBase)
    {
        // Example: Value 10 and Percent 5 at level 3 give 10 + 5 × 2 = 20; level 1 gives Value
        // alone, and a fractional sum rounds up.
        return Mathf.CeilToInt((float)(buffBase.Value + buffBase.Percent * (skillLv - 1)));
    }

    /// <summary>
    /// 按奖励在列表中逐个复制模板：金币（ignoreGold 时不显示，如结算界面金币已另行显示）、钻石、每对道具ID/数量
    /// </summary>
    public static void AddRewardItems(RewardBase rewardBase, UIGrid grid, Transform template, bool ignoreGold)
    {
        if (rewardBase == null || template == null)
        {
            return;
        }

        if (rewardBase.Gold > 0 && !ignoreGold)
        {
            AddItem(grid, template).Gold = rewardBase.Gold;
        }
        if (rewardBase.Gem > 0)
        {
            AddItem(grid, template).Gem = rewardBase.Gem;
        }
        if (rewardBase.Items != null)
        {
            // Items holds flat id, count pairs; a trailing id without a count is skipped, e.g.
            // length 5 yields two slots.
            for (int i = 0; i + 1 < rewardBase.Items.Length; i += 2)
            {
                AddItem(grid, template).SetItem(rewardBase.Items[i], rewardBase.Items[i + 1]);
            }
        }
        // Runs once after all copies are added, so the grid lays out the full set.
        grid.Reposition();
    }

    private static ItemControl AddItem(UIGrid grid, Transform template)
    {
        // The copy is activated explicitly, so an inactive template still yields visible slots.
        GameObject go = NGUITools.AddChild(grid.gameObject, template.gameObject);
        NGUITools.SetActive(go, true);
        return go.GetComponent<ItemControl>();
    }
}
