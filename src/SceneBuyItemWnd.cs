/*
 * Offers to replace a missing item, either by watching an ad or by paying gems. Awake shows only
 * the button that matches current ad availability and requests an ad when none is ready; Bind
 * stores the shop entry and fills the text. Either successful path runs ConfirmHandler and then
 * closes the window. The game is paused from OnEnable until OnDestroy restores timeScale.
 */
using UnityEngine;

public class SceneBuyItemWnd : BaseWindow
{
    /// <summary>
    /// Must be called before any button is used, because Init and both purchase paths read
    /// mShopBase.
    /// </summary>
    public void Bind(Shop shopBase)
    {
        mShopBase = shopBase;
        Init();
    }

    /// <summary>
    /// Completes the ad path: only a successful movie purchase runs the handler and closes the
    /// window, and a failed request leaves it open.
    /// </summary>
    public void BindMovieDone()
    {
        if (Singleton<PlayerDataManager>.Instance.RequestBuyShopItemMovie(mShopBase.ID))
        {
            if (ConfirmHandler != null)
                ConfirmHandler();

            Window<SceneBuyItemWnd>.Close();
        }
    }

    public override void OnClickClose(GameObject sender)
    {
        Window<SceneBuyItemWnd>.Close();
    }

    void Awake()
    {
        mItemGrid = transform.GetComponent<UIGrid>("ItemGrid");
        mButtonConfirm = transform.Find("ItemGrid/ButtonConfirm");
        mButtonMovie = transform.Find("ItemGrid/ButtonMovie");
        
        var canPlayAd = XiaoMiGameSDK.AdmobCanPlay();
        if (!canPlayAd)
        {
            XiaoMiGameSDK.AdmobRequest(1);
        }

        // Exactly one of the two buttons is visible, and the grid repositions so the remaining one
        // is laid out alone.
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
        labelTitle.text = Localization.Get("数量不足");

        var labelContent = transform.GetComponent<UILabel>("LabelContent");
        // The content text checks ad availability again at bind time, so it can differ from the
        // button chosen in Awake.
        if (XiaoMiGameSDK.AdmobCanPlay())
        {
            labelContent.text = Localization.Get("观看视频可免费获得此道具");
        }
        else
        {
            labelContent.text = string.Format(Localization.Get("是否花费 [FF0000]{0}钻石[-] 购买使用一次道具?"), mShopBase.Gem);
        }
    }

    void OnClickButtonConfirm(GameObject sender)
    {
        if (Singleton<PlayerDataManager>.Instance.RequestBuyShopItem(mShopBase.ID, false))
        {
            if (ConfirmHandler != null)
                ConfirmHandler();

            Window<SceneBuyItemWnd>.Close();
        }
        else
        {
            // On failure, a message box offers the gem shop; confirming it hides this window and
            // opens the shop on the gem tab with HandleReopen.
            Window<MessageWnd>.Open().SetMessage(Localization.Get("提示"), Localization.Get("钻石不足!是否前往充值?"), EMessageStyle.OK_CANCEL);
            Window<MessageWnd>.Instance.ConfirmHandler = () =>
            {
                Window<SceneBuyItemWnd>.Hide();
                Window<ShopWnd>.Open(HandleReopen).Bind(EShopWnd.GEM);
            };
        }
    }

    void OnClickButtonMovie(GameObject sender)
    {
        XiaoMiGameSDK.showAds(10, -1);
    }
    
    public delegate void OnClickConfirmHandler();

    /// <summary>
    /// Set by the caller to run once a purchase succeeds; it may be null, and every call site
    /// checks for that.
    /// </summary>
    public OnClickConfirmHandler ConfirmHandler;
    
    private Shop mShopBase;

    private UIGrid mItemGrid;

    private Transform mButtonConfirm;

    private Transform mButtonMovie;
}
