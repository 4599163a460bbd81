/*
 * Runs the chest draw screen: a click on the single or ten-draw button deducts gold or gems, rolls
 * unit IDs from weighted quality tables loaded in Awake, and sends them with RequestChest. It then
 * plays a draw animation and, after a fixed delay, hides this window and opens ChestGetWnd with
 * the rolled IDs. While a draw is playing, mIsChest is true and the bottom anchors are hidden, so
 * the currency purchase overrides do nothing. HandleReopen turns the anchors back on and is passed
 * to each window opened from here.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChestWnd : BaseWindow
{
    private EItemQuality mItemQuality = EItemQuality.GREEN;

    /// <summary>
    /// Percentage weights per quality: the single draw uses chest random entry 1, and entries 2 and
    /// 3 give the nine regular rolls and the one final roll of a ten draw.
    /// </summary>
    private int[] mOneRandomInt;
    private int[] mTenRandomInt;
    private int[] mTenOneRandomInt;

    /// <summary>
    /// True from a paid draw until its delayed completion callback; the buy-gold and recharge
    /// overrides return early while it is set.
    /// </summary>
    private bool mIsChest;

    private Animator mAnimator;
    private UILabel mLabelGold;
    private UILabel mLabelGem;

    private Transform mAnchorBottom;
    private Transform mAnchorBottomLeft;
    private Transform mAnchorBottomRight;

    public override bool ResourcesWnd
    {
        get { return true; }
    }

    public override void OnClickClose(GameObject sender)
    {
        Window<ChestWnd>.Close();

        LoadingHelper.LoadScene(ESceneType.LOBBY);
    }

    public override void OpenBuyGoldWnd(GameObject sender)
    {
        if (mIsChest)
        {
            return;
        }

        base.OpenBuyGoldWnd(sender);
    }

    public override void OpenRechargeWnd(GameObject sender)
    {
        if (mIsChest)
        {
            return;
        }

        base.OpenRechargeWnd(sender);
    }

    /// <summary>
    /// Restores the three bottom anchors that a draw hides; it is passed to Open when ShopWnd or
    /// ChestGetWnd is opened from this window.
    /// </summary>
    public override void HandleReopen()
    {
        base.HandleReopen();

        NGUITools.SetActive(mAnchorBottom.gameObject, true);
        NGUITools.SetActive(mAnchorBottomLeft.gameObject, true);
        NGUITools.SetActive(mAnchorBottomRight.gameObject, true);
    }

    private void Awake()
    {
        mOneRandomInt = Singleton<ChestRandomManager>.Instance.GetItem(1).Random;
        mTenRandomInt = Singleton<ChestRandomManager>.Instance.GetItem(2).Random;
        mTenOneRandomInt = Singleton<ChestRandomManager>.Instance.GetItem(3).Random;

        // Looked up by name across the scene, so mAnimator is null when that object is absent, and
        // both draw buttons then return without charging.
        mAnimator = GameObject.Find("ChouJiangJi").GetComponent<Animator>();
        mLabelGold = transform.GetComponent<UILabel>("AnchorBottom/LabelGold");
        mLabelGem = transform.GetComponent<UILabel>("AnchorBottom/LabelGem");

        mAnchorBottom  = transform.Find("AnchorBottom");
        mAnchorBottomLeft  = transform.Find("AnchorBottomLeft");
        mAnchorBottomRight  = transform.Find("AnchorBottomRight");

        // Prices come from the first settings entry: ChestOne is the gold cost of one draw and
        // ChestTen the gem cost of ten.
        mLabelGold.text = Singleton<SettingManager>.Instance.GetAllItem()[0].ChestOne.ToString();
        mLabelGem.text = Singleton<SettingManager>.Instance.GetAllItem()[0].ChestTen.ToString();
    }

    private void OnClickButtonOne(GameObject sender)
    {
        if (mAnimator == null)
        {
            return;
        }

        // The cost is passed as a negative amount; a false result is treated as not enough gold,
        // and nothing is rolled or requested.
        if (!Singleton<PlayerDataManager>.Instance.AddGold(-Singleton<SettingManager>.Instance.GetAllItem()[0].ChestOne))
        {
            Window<MessageWnd>.Open().SetMessage(Localization.Get("提示"), Localization.Get("金币不足!是否前往充值?"), EMessageStyle.OK_CANCEL);
            Window<MessageWnd>.Instance.ConfirmHandler = () =>
            {
                Window<ChestWnd>.Hide();

                Window<ShopWnd>.Open(HandleReopen).Bind(EShopWnd.GOLD);
            };

            return;
        }

        // Set only after payment succeeds, so a failed charge leaves the purchase buttons usable.
        mIsChest = true;

        NGUITools.SetActive(mAnchorBottom.gameObject, false);
        NGUITools.SetActive(mAnchorBottomLeft.gameObject, false);
        NGUITools.SetActive(mAnchorBottomRight.gameObject, false);

        int unitBaseID = RandomUnitBaseID(mOneRandomInt);

        // 请求
        Singleton<PlayerDataManager>.Instance.RequestChest(new List<int>{ unitBaseID });

        // The clip is chosen by the rolled unit's quality; any quality other than the three listed
        // plays the common clip.
        switch ((EItemQuality) Singleton<UnitBaseManager>.Instance.GetItem(unitBaseID).Quality)
        {
            case EItemQuality.BLUE : mAnimator.Play("ChouJiangJi_Rare", 0, 0f); break;
            case EItemQuality.PURPLE : mAnimator.Play("ChouJiangJi_Epic", 0, 0f); break;
            case EItemQuality.ORANGE : mAnimator.Play("ChouJiangJi_Legendary", 0, 0f); break;

            default : mAnimator.Play("ChouJiangJi_Common", 0, 0f); break;
        }

        // The tween runs a dummy value from 0 to 1 only as a three-second timer; its completion
        // callback swaps to the result window and clears mIsChest.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 3, "onupdate", string.Empty, "oncomplete", new System.Action<object>((object value) =>
        {
            Window<ChestWnd>.Hide();

            Window<ChestGetWnd>.Open(HandleReopen).Bind(new List<int> { unitBaseID });

            mIsChest = false;
        })));
    }

    private void OnClickButtonTen(GameObject sender)
    {
        if (mAnimator == null)
        {
            return;
        }

        if (!Singleton<PlayerDataManager>.Instance.AddGem(-Singleton<SettingManager>.Instance.GetAllItem()[0].ChestTen))
        {
            Window<MessageWnd>.Open().SetMessage(Localization.Get("提示"), Localization.Get("钻石不足!是否前往充值?"), EMessageStyle.OK_CANCEL);
            Window<MessageWnd>.Instance.ConfirmHandler = () =>
            {
                Window<ChestWnd>.Hide();

                Window<ShopWnd>.Open(HandleReopen).Bind(EShopWnd.GEM);
            };

            return;
        }

        mIsChest = true;

        NGUITools.SetActive(mAnchorBottom.gameObject, false);
        NGUITools.SetActive(mAnchorBottomLeft.gameObject, false);
        NGUITools.SetActive(mAnchorBottomRight.gameObject, false);

        // Nine rolls use the regular ten-draw table and the tenth uses the separate final table,
        // giving ten IDs in that order.
        List<int> unitBaseIDList = new List<int>();
        for (int i = 0; i < 9; i ++)
        {
            unitBaseIDList.Add(RandomUnitBaseID(mTenRandomInt));
        }

        unitBaseIDList.Add(RandomUnitBaseID(mTenOneRandomInt));

        // 请求
        Singleton<PlayerDataManager>.Instance.RequestChest(unitBaseIDList);

        mAnimator.Play("ChouJiangJi_Ten", 0, 0f);

        // Same timer pattern as the single draw, stretched to 6.5 seconds for the ten-draw clip.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 6.5, "onupdate", string.Empty, "oncomplete", new System.Action<object>((object value) =>
        {
            Window<ChestWnd>.Hide();

            Window<ChestGetWnd>.Open(HandleReopen).Bind(unitBaseIDList);

            mIsChest = false;
        })));
    }

    private void OnClickButtonGarage(GameObject sender)
    {
        LoadingHelper.LoadScene(ESceneType.GARAGE);
    }

    /// <summary>
    /// Picks a quality by walking cumulative weights, then a uniform random unit of that quality.
    /// Example: weights {60, 30, 10} and a roll of 75: 75 minus 60 is 15, 15 minus 30 is -15, so
    /// index 1 hits and quality (EItemQuality)2 is used.
    /// </summary>
    private int RandomUnitBaseID(int[] random)
    {
        EItemQuality itemQuailty = EItemQuality.GREEN;

        // Integer roll from 0 to 99; if the weights never bring it below zero, the loop ends
        // without a hit and quality stays GREEN.
        int rate = Random.Range(0, 100);

        for (int i = 0; i < random.Length; i ++)
        {
            rate -= random[i];

            if (rate < 0)
            {
                itemQuailty = (EItemQuality) (i + 1);
                break;
            }
        }

        List<UnitBase> list = new List<UnitBase>();
        foreach (UnitBase data in Singleton<UnitBaseManager>.Instance.GetAllItem())
        {
            // Only units with an ID of 500 or less can be drawn.
            if (data.ID > 500)
            {
                continue;
            }

            if (data.Quality != (int) itemQuailty)
            {
                continue;
            }

            list.Add(data);
        }

        // Returns 0 when no unit matches the chosen quality.
        if (list.Count <= 0)
        {
            return 0;
        }

        return list[Random.Range(0, list.Count)].ID;
    }
}
