/*
 * Backpack window listing the player's items. Init rebuilds the grid from PlayerDataManager's
 * package by cloning a hidden ItemControl template for each item. A successful use request from
 * any row triggers another full rebuild.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PackageWnd : BaseWindow
{
    public override bool ResourcesWnd
    {
        get
        {
            return true;
        }
    }

    private UIGrid mItemGrid;
    private ItemControl mItemControl;

    public override void OnClickClose(GameObject sender)
    {
        Window<PackageWnd>.Close();
    }

    private void Awake()
    {
        mItemGrid = transform.GetComponent<UIGrid>("Scroll View/ItemGrid");
        mItemControl = transform.GetComponent<ItemControl>("Scroll View/ItemGrid/ItemControl");
        NGUITools.SetActive(mItemControl.gameObject, false);

        Init();
    }

    // 初始化
    private void Init()
    {
        Package package = Singleton<PlayerDataManager>.Instance.Package;
        
        // 清空
        foreach(Transform tran in mItemGrid.GetChildList())
        {
            // The template row is kept because every new row is cloned from it.
            if(tran != mItemControl.transform)
                NGUITools.Destroy(tran.gameObject);
        }

        // 填充数据
        foreach(Item item in package.List)
        {
            var itemBase = Singleton<ItemBaseManager>.Instance.GetItem(item.ID);
            if(itemBase == null)
            {
                // Items absent from the item table get no row.
                continue;
            }
            GameObject go = NGUITools.AddChild(mItemGrid.gameObject, mItemControl.gameObject);
            NGUITools.SetActive(go, true);
            
            var buttonUse = go.transform.Find("ButtonUse");

            // Types 4, 5 and 6 move to the front in sibling order and get a Use button, while
            // every other row hides it. Because each such row is moved first in turn, later ones
            // in the package list end up ahead of earlier ones.
            if(itemBase.Type == 4 || itemBase.Type == 5 || itemBase.Type == 6)
            {
                go.transform.SetAsFirstSibling();
                NGUITools.SetActive(buttonUse.gameObject, true);
            }
            else
            {
                NGUITools.SetActive(buttonUse.gameObject, false);
            }

            ItemControl itemControl = go.GetComponent<ItemControl>();
            itemControl.SetItem(itemBase, item.Num);
        }

        mItemGrid.Reposition();
    }

    //==========================================================================
    // OnClickButton
    //==========================================================================

    private void OnClickButtonUse(GameObject sender)
    {
        // The Use button sits directly under its row, so the row's ItemControl is found on the
        // button's parent; a click from anywhere else is ignored.
        ItemControl itemControl = sender.transform.parent.GetComponent<ItemControl>();
        if(itemControl == null)
        {
            return;
        }
        // 请求使用物品
        if(Singleton<PlayerDataManager>.Instance.RequestUseItem(itemControl.ID))
        {
            Init();
        }
        else
        {
            Window<MessageWnd>.Open().SetMessage("异常", "数据异常", EMessageStyle.OK);
        }
    }
}
