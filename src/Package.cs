/*
 * Holds an item collection as a list of Item stacks keyed by ID. Adding to an existing ID raises
 * its count, and removing takes one unit away, deleting the stack when it reaches one.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// 容器
/// </summary>
[Serializable]
public class Package {
    /// <summary>
    /// 物品列表
    /// </summary>
    public List<Item> List = new List<Item>();
    /// <summary>
    /// 构造
    /// </summary>
    public Package()
    {

    }
    /// <summary>
    /// 构造
    /// </summary>
    public Package(List<Item> list)
    {
        // Stores the caller's list reference, so later changes through either reference are
        // shared.
        this.List = list;
    }
    /// <summary>
    /// 判断物品是否存在
    /// </summary>
    public bool ExistItem(int id)
    {
        return List.Exists(x => x.ID == id);
    }
    /// <summary>
    /// 查询物品
    /// </summary>
    public Item FindItem(int id)
    {
        return List.Find(x => x.ID == id);
    }
    /// <summary>
    /// 添加物品
    /// </summary>
    public bool AddItem(int id, int num)
    {
        Item item = FindItem(id);
        if (item == null)
        {
            // New stacks start at level 1 and skill level 1.
            item = new Item(id, num, 1, 1);
            List.Add(item);
        }
        else
        {
            // num is not checked, so a negative value lowers the count.
            item.Num += num;
        }

        return true;
    }
    /// <summary>
    /// 移除物品
    /// </summary>
    public bool RemoveItem(int id)
    {
        Item item = FindItem(id);
        if (item == null) return false;
        // Removes one unit: a stack of 3 becomes 2, and a stack of 1 is deleted from the list.
        if (item.Num > 1)
        {
            item.Num--;
        }
        else
        {
            List.Remove(item);
        }

        return true;
    }
}
