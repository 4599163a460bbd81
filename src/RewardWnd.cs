/*
 * Reward popup filled by its opener: each Bind method appends rows to a grid built from a hidden
 * ItemControl template, so several calls after Open add up in one window. Awake must have run
 * first, because the Bind methods use the fields it sets.
 */
using UnityEngine;

public class RewardWnd : BaseWindow
{
    private UIGrid mItemGrid;
    private ItemControl mItemControl;

    public void BindRewardBase(RewardBase rewardBase)
    {
        // Whole reward sets go through UIHelper, which receives the grid and the template
        // directly.
        UIHelper.AddRewardItems(rewardBase, mItemGrid, mItemControl.transform, false);
    }

    public void BindItemBaseID(int id)
    {
        ItemBase itemBase = Singleton<ItemBaseManager>.Instance.GetItem(id);
        if(itemBase == null)
        {
            // An unknown item id adds nothing.
            return;
        }

        GameObject go = NGUITools.AddChild(mItemGrid.gameObject, mItemControl.gameObject);
        NGUITools.SetActive(go, true);
        ItemControl itemControl = go.GetComponent<ItemControl>();
        itemControl.SetItem(id);

        mItemGrid.Reposition();
    }

    public void BindGold(int gold)
    {
        GameObject go = NGUITools.AddChild(mItemGrid.gameObject, mItemControl.gameObject);
        NGUITools.SetActive(go, true);
        ItemControl itemControl = go.GetComponent<ItemControl>();
        // Gold and gem rows set only the amount on the cloned control; how it is displayed is left
        // to ItemControl.
        itemControl.Gold = gold;

        mItemGrid.Reposition();
    }

    public void BindGem(int gem)
    {
        GameObject go = NGUITools.AddChild(mItemGrid.gameObject, mItemControl.gameObject);
        NGUITools.SetActive(go, true);
        ItemControl itemControl = go.GetComponent<ItemControl>();
        itemControl.Gem = gem;

        mItemGrid.Reposition();
    }

    public override void OnClickClose(GameObject sender)
    {
        Window<RewardWnd>.Close();
    }

    private void Awake()
    {
        mItemGrid = transform.GetComponent<UIGrid>("ItemGrid");
        mItemControl = transform.GetComponent<ItemControl>("ItemGrid/ItemControl");
        NGUITools.SetActive(mItemControl.gameObject, false);
    }
}
