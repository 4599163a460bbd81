/*
 * Fills one item slot. Every public setter turns its input into an icon, a name and a count text,
 * and passes them to Show, which records ID, ItemBase and SkillBase and writes the child widgets.
 * Each call overwrites everything the previous call stored.
 */
using UnityEngine;

/// <summary>
/// 道具格子：显示道具、金币、钻石或车辆技能，并记下 ID / ItemBase / SkillBase 供点击处理使用。
/// 子节点（缺少的跳过）：Icon (UISprite 图标)，LabelName (UILabel 名称)，LabelCount (UILabel 数量或技能等级)。
/// </summary>
public class ItemControl : MonoBehaviour
{
    public int ID;
    public ItemBase ItemBase;
    public Skill SkillBase;

    /// <summary>
    /// Write-only: setting it shows the amount with the Gold sprite and resets ID, ItemBase and
    /// SkillBase to 0 and null.
    /// </summary>
    public int Gold
    {
        set { Show(0, null, null, "Gold", Localization.Get("金币"), value.ToString()); }
    }

    public int Gem
    {
        set { Show(0, null, null, "Gem", Localization.Get("钻石"), value.ToString()); }
    }

    public void SetItem(int id)
    {
        SetItem(id, 1);
    }

    /// <summary>
    /// 没有该道具数据时只记下 ID
    /// </summary>
    public void SetItem(int id, int count)
    {
        SetItem(Singleton<ItemBaseManager>.Instance.GetItem(id), count);
        // ID is set after the call because Show writes 0 when no row is found, so the requested id
        // is kept either way.
        ID = id;
    }

    public void SetItem(ItemBase itemBase, int count)
    {
        if (itemBase == null)
        {
            Show(0, null, null, string.Empty, string.Empty, count.ToString());
            return;
        }
        // The name gets an NGUI colour tag by quality, e.g. quality 3 gives [C040FF]name[-].
        Show(itemBase.ID, itemBase, null, itemBase.Icon, string.Format("[{0}]{1}[-]", UIHelper.GetQualityColor(itemBase.Quality), Localization.Get(itemBase.Name)), count.ToString());
    }

    /// <summary>
    /// 车辆技能：技能表以车辆ID为键
    /// </summary>
    public void SetSkillItem(int carId, int skillLv)
    {
        // With no skill row the icon and name are blank but the level text still shows, e.g.
        // skillLv 2 gives Lv.2.
        Skill skill = Singleton<SkillManager>.Instance.GetItem(carId);
        Show(carId, null, skill, skill != null ? skill.Icon : string.Empty, skill != null ? Localization.Get(skill.Name) : string.Empty, string.Format("Lv.{0}", skillLv));
    }

    private void Show(int id, ItemBase itemBase, Skill skill, string icon, string name, string count)
    {
        ID = id;
        ItemBase = itemBase;
        SkillBase = skill;

        UISprite sprite = transform.GetComponent<UISprite>("Icon");
        if (sprite != null)
        {
            sprite.spriteName = icon;
        }
        UILabel label = transform.GetComponent<UILabel>("LabelName");
        if (label != null)
        {
            label.text = name;
        }
        label = transform.GetComponent<UILabel>("LabelCount");
        if (label != null)
        {
            label.text = count;
        }
    }
}
