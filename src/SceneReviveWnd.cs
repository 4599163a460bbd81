/*
 * Offers a revive during a quest run, paid with gems or by watching an ad, with the same button
 * choice and pause handling as the buy-item window. Bind stores the revive entry and fills the
 * text. A successful payment or a finished ad runs ConfirmHandler, the cancel button runs
 * CancleHandler, and each path closes the window. If gems run short, the window offers the gem
 * shop instead.
 */
using UnityEngine;

public class SceneReviveWnd : BaseWindow
{
    /// <summary>
    /// Must be called before the confirm button or Init are used, since both read mReliveBase.
    /// </summary>
    public void Bind(Relive reliveBase)
    {
        mReliveBase = reliveBase;
        Init();
    }

    /// <summary>
    /// Ad path: runs the confirm handler and closes, with no gem charge.
    /// </summary>
    public void BindMovieDone()
    {
        if (ConfirmHandler != null)
            ConfirmHandler();

        Window<SceneReviveWnd>.Close();
    }

    void Awake()
    {
        mItemGrid = transform.GetComponent<UIGrid>("ItemGrid");
        mButtonConfirm = transform.Find("ItemGrid/ButtonConfirm");
        mButtonMovie = transform.Find("ItemGrid/ButtonMovie");

        // Ad availability is read once here to choose the visible button; when no ad is ready, one
        // is requested for later.
        var canPlayAd = XiaoMiGameSDK.AdmobCanPlay();
        if (!canPlayAd)
        {
            XiaoMiGameSDK.AdmobRequest(1);
        }

        NGUITools.SetActive(mButtonConfirm.gameObject, !canPlayAd);
        NGUITools.SetActive(mButtonMovie.gameObject, canPlayAd);

        mItemGrid.Reposition();
    }

    void OnEnable()
    {
        Time.timeScale = 0;
    }

    void OnDestroy()
    {
        Time.timeScale = 1;
    }

    void Init()
    {
        var labelTitle = transform.GetComponent<UILabel>("LabelTitle");
        // The title shows the entry Id minus one over the number of revive entries; Id 3 with five
        // entries reads "(2/5)".
        labelTitle.text = string.Format(Localization.Get("任务模式复活({0}/{1})"), mReliveBase.Id - 1, Singleton<ReliveManager>.Instance.GetAllItem().Length);

        var labelContent = transform.GetComponent<UILabel>("LabelContent");
        if (XiaoMiGameSDK.AdmobCanPlay())
        {
            labelContent.text = Localization.Get("观看视频可免费复活");
        }
        else
        {
            // The localized prompt shows the price, plus a localized "free" note when the price is
            // 0 or less.
            labelContent.text = string.Format(Localization.Get("是否花费 [FF0000]{0}钻石[-] 复活一次?[FF0000]{1}[-]"), mReliveBase.Price, mReliveBase.Price <= 0 ? Localization.Get("(免费)") : string.Empty);
        }
    }

    void OnClickButtonConfirm(GameObject sender)
    {
        // AddGem with the negated price spends the gems, and only a true result counts as paid; a
        // price of 0 adds nothing and goes through this same path.
        if (Singleton<PlayerDataManager>.Instance.AddGem(-mReliveBase.Price))
        {
            if (ConfirmHandler != null)
                ConfirmHandler();

            Window<SceneReviveWnd>.Close();
        }
        else
        {
            Window<MessageWnd>.Open().SetMessage(Localization.Get("提示"), Localization.Get("钻石不足!是否前往充值?"), EMessageStyle.OK_CANCEL);
            Window<MessageWnd>.Instance.ConfirmHandler = () =>
            {
                Window<SceneReviveWnd>.Hide();
                Window<ShopWnd>.Open(HandleReopen).Bind(EShopWnd.GEM);
            };
        }
    }

    /// <summary>
    /// Declining runs the cancel handler, if one is set, before the window closes.
    /// </summary>
    void OnClickButtonCancle(GameObject sender)
    {
        if (CancleHandler != null)
            CancleHandler();

        Window<SceneReviveWnd>.Close();
    }

    void OnClickButtonMovie(GameObject sender)
    {
        XiaoMiGameSDK.showAds(10, -1);
    }

    public delegate void OnClickConfirmHandler();

    public delegate void OnClickCancleHandler();

    /// <summary>
    /// Both handlers are set by the caller and may be null; each is checked before it is called.
    /// </summary>
    public OnClickConfirmHandler ConfirmHandler;

    public OnClickCancleHandler CancleHandler;

    private Relive mReliveBase;

    private UIGrid mItemGrid;

    private Transform mButtonConfirm;

    private Transform mButtonMovie;
}
