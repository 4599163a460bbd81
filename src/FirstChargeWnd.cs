/*
 * Shows the first-charge reward panel and drives its claim flow from the player's FirstCharge
 * state. Init picks which of the buy, watch-video and receive buttons or the done label is
 * visible, then refills the reward grid. Every path that can change that state ends by calling
 * Init again. Buying goes through the gem shop, which is given HandleReopen so that Init reruns
 * afterwards. The video path relies on BindMovieDone being called once the ad finishes, and
 * receiving asks PlayerDataManager to grant the reward before the panel refreshes.
 */
using UnityEngine;

public class FirstChargeWnd : BaseWindow
{
    public override bool ResourcesWnd
    {
        get
        {
            return true;
        }
    }

    private UIGrid mItemGrid;
    private Transform mItemBox;
    private Transform mButtonBuy;
    private Transform mButtonReceive;
    private Transform mButtonMovie;
    private Transform mLabelDone;

    // 看完视频后的回调
    public void BindMovieDone()
    {
        // 请求领取免费首充
        if(Singleton<PlayerDataManager>.Instance.RequestFirstChargeMovie())
        {
            // A successful free claim through the video jumps straight to the receive state, with
            // the same buttons Init shows for state 1; the done label is left as it was.
            NGUITools.SetActive(mButtonBuy.gameObject, false);
            NGUITools.SetActive(mButtonReceive.gameObject, true);
            NGUITools.SetActive(mButtonMovie.gameObject, false);
        }
    }

    public override void OnClickClose(GameObject sender)
    {
        Window<FirstChargeWnd>.Close();
    }

    public override void HandleReopen()
    {
        base.HandleReopen();

        Init();
    }

    private void Awake()
    {
        mItemGrid = transform.GetComponent<UIGrid>("ItemGrid");
        mItemBox = transform.Find("ItemGrid/ItemControl");
        mButtonBuy = transform.Find("ButtonBuy");
        mButtonReceive = transform.Find("ButtonReceive");
        mButtonMovie = transform.Find("ButtonMovie");
        mLabelDone = transform.Find("LabelDone");

        // The template cell stays hidden; Init runs here for the first open and runs again from
        // HandleReopen.
        NGUITools.SetActive(mItemBox.gameObject, false);

        Init();
    }

    private void Init()
    {
        // 根据首充状态显示按钮
        switch(Singleton<PlayerDataManager>.Instance.Data.FirstCharge)
        {
            // In state 0 the video button shows only when an ad is ready; otherwise the buy button
            // shows instead and a new ad is requested, so one may be ready next time.
            case 0:
                {
                    bool play = XiaoMiGameSDK.AdmobCanPlay();
                    if(!play)
                    {
                        XiaoMiGameSDK.AdmobRequest(1);
                    }
                    NGUITools.SetActive(mButtonBuy.gameObject, !play);
                    NGUITools.SetActive(mButtonReceive.gameObject, false);
                    NGUITools.SetActive(mButtonMovie.gameObject, play);
                    NGUITools.SetActive(mLabelDone.gameObject, false);
                }
                break;
            case 1:
                {
                    NGUITools.SetActive(mButtonBuy.gameObject, false);
                    NGUITools.SetActive(mButtonReceive.gameObject, true);
                    NGUITools.SetActive(mButtonMovie.gameObject, false);
                    NGUITools.SetActive(mLabelDone.gameObject, false);
                }
                break;
            // State 2 hides every button and shows only the done label; any other value matches no
            // case and leaves visibility untouched.
            case 2:
                {
                    NGUITools.SetActive(mButtonBuy.gameObject, false);
                    NGUITools.SetActive(mButtonReceive.gameObject, false);
                    NGUITools.SetActive(mButtonMovie.gameObject, false);
                    NGUITools.SetActive(mLabelDone.gameObject, true);
                }
                break;
        }
        
        // 清空
        foreach(Transform tran in mItemGrid.GetChildList())
        {
            NGUITools.Destroy(tran.gameObject);
        }

        // 填充奖励
        UIHelper.AddRewardItems(Singleton<RewardBaseManager>.Instance.GetItem(Singleton<FirstchargeManager>.Instance.GetAllItem()[0].Reward), mItemGrid, mItemBox, false);
    }

    //==========================================================================
    // OnClickButton
    //==========================================================================

    private void OnClickButtonBuy(GameObject sender)
    {
        Window<FirstChargeWnd>.Hide();
        Window<ShopWnd>.Open(HandleReopen).Bind(EShopWnd.GEM);
    }

    private void OnClickButtonReceive(GameObject sender)
    {
        // 请求领取首充奖励
        if(Singleton<PlayerDataManager>.Instance.RequestFirstCharge())
        {
            Init();
        }
        else
        {
            Window<MessageWnd>.Open().SetMessage("异常", "数据异常", EMessageStyle.OK);
        }
    }

    private void OnClickButtonMovie(GameObject sender)
    {
        // 播放视频
        XiaoMiGameSDK.showAds(10, -1);
    }
}
