/*
 * Shows a three-tab shop: limited-stock items priced in gems, gold bought with gems, and gem packs
 * bought through a payment SDK. Bind or a tab handler sets mType, and InitType turns on the
 * matching toggle and rebuilds the list. It clears both grids and clones one of three hidden
 * template rows per entry. Each row stores its data record as user data, and the button handlers
 * read it back from the button's parent. A gem purchase keeps the chosen Pay in mUserPay before
 * calling the SDK, and BindBuyDone reads that field, so it only succeeds after a gem button click.
 */
using UnityEngine;
using System;

public class ShopWnd : BaseWindow
{
	/// <summary>
	/// Selected tab; InitType switches on it to pick which list to build.
	/// </summary>
	private EShopWnd mType;
	UIGrid mItemGrid;
	private Transform mItemControlGold;
	private Transform mItemControlGem;
	UIGrid mItemGridShop;
	private Transform mItemControlShop;
	UIToggle mToggleItem;
	UIToggle mToggleGold;
	UIToggle mToggleGem;
	private Transform mScrollView;
	/// <summary>
	/// Gem pack from the last gem button click; it stays null until then, and BindBuyDone treats
	/// null as a failed recharge.
	/// </summary>
	Pay mUserPay = null;

	#region implemented abstract members of BaseWindow
	public override bool ResourcesWnd {
		get {
			return true;			
		}
	}
	/// <summary>
	/// Completes a recharge. With no pending Pay, or when RequestBuyGem refuses its ID, a failure
	/// message shows; otherwise success shows and the current tab is rebuilt so the list reflects
	/// the purchase.
	/// </summary>
	public void BindBuyDone()
	{
		if(null == mUserPay || false == Singleton<PlayerDataManager>.Instance.RequestBuyGem(mUserPay.ID))
		{
			Window<MessageWnd>.Open().SetMessage(Localization.Get("提示"), Localization.Get("充值失败"), EMessageStyle.OK);
		}
		else
		{
			//充值成功
			Window<MessageWnd>.Open().SetMessage(Localization.Get("提示"), Localization.Get("充值成功"), EMessageStyle.OK);
			InitType();
		}
	}
	/// <summary>
	/// Switches to the gold tab; the sender is not used.
	/// </summary>
	public override void OpenBuyGoldWnd(GameObject sender)
	{
		OnToggleGold(gameObject);
	}
	/// <summary>
	/// Switches to the gem tab; the sender is not used.
	/// </summary>
	public override void OpenRechargeWnd(GameObject sender)
	{
		OnToggleGem(gameObject);
	}
	public override void OnClickClose (GameObject sender)
	{
		Window<ShopWnd>.Close ();
	}
	#endregion
	/// <summary>
	/// Caches grids, templates and toggles by child path, then hides the three template rows so
	/// only clones made by the Init methods are visible; a path Find cannot resolve leaves the
	/// field null and fails at SetActive.
	/// </summary>
	void Awake()
	{
		mItemGrid = this.transform.GetComponent<UIGrid> ("Scroll View/ItemGrid");
		mItemControlGold = this.transform.Find("Scroll View/ItemGrid/ItemControlGold");
		mItemControlGem = this.transform.Find("Scroll View/ItemGrid/ItemControlGem");
		mItemGridShop = this.transform.GetComponent<UIGrid> ("Scroll View/ItemGridShop");
		mItemControlShop = this.transform.Find("Scroll View/ItemGridShop/ItemControlShop");
		mToggleItem = this.transform.GetComponent<UIToggle> ("ToggleItem");
		mToggleGold = this.transform.GetComponent<UIToggle> ("ToggleGold");
		mToggleGem = this.transform.GetComponent<UIToggle> ("ToggleGem");
		mScrollView = this.transform.Find("Scroll View");
		NGUITools.SetActive (mItemControlGold.gameObject, false);
		NGUITools.SetActive (mItemControlGem.gameObject, false);
		NGUITools.SetActive (mItemControlShop.gameObject, false);
	}
	/// <summary>
	/// Sets the tab and builds it at once.
	/// </summary>
	public void Bind(EShopWnd type)
	{
		mType = type;
		InitType ();
	}
	/// <summary>
	/// Setting the toggle keeps the tab highlight in step with the list; a value outside the three
	/// cases builds nothing.
	/// </summary>
	void InitType()
	{
		switch(mType)
		{
		case EShopWnd.ITEM:
		{
			mToggleItem.value = true;
			InitItem();
			break;
		}
		case EShopWnd.GOLD:
		{
			mToggleGold.value = true;
			InitGold();
			break;
		}
		case EShopWnd.GEM:
		{
			mToggleGem.value = true;
			InitGem();
			break;
		}
		}
	}
	void InitItem()
	{
		// Both grids are cleared because each tab fills only one of them, and rows from the
		// previous tab would otherwise stay.
		foreach(Transform item in mItemGrid.GetChildList())
		{
			NGUITools.Destroy(item.gameObject);
		}
		foreach(Transform item in mItemGridShop.GetChildList())
		{
			NGUITools.Destroy(item.gameObject);
		}
		// Without the player's purchase record the item list stays empty, since both grids are
		// already cleared.
		ShopData sdata = Singleton<PlayerDataManager>.Instance.RequestShopData ();
		if(null == sdata)
		{
			return;
		}
		Shop[] shops = Singleton<ShopManager>.Instance.GetAllItem ();
		for(int i=0; i < shops.Length; i++)
		{
			Shop shopBase = shops[i];
			GameObject newItem = NGUITools.AddChild(mItemGridShop.gameObject, mItemControlShop.gameObject);
			NGUITools.SetActive(newItem, true);
			newItem.SetUserData(shopBase);
			ItemControl ic = newItem.GetComponent<ItemControl>();
			ic.SetItem(shopBase.ItemID);
			// Finds how many of this entry the player already bought by matching Index to the shop
			// ID; no record means zero.
			ShopItemData sid = sdata.List.Find(x => x.Index == shopBase.ID);
			int userNum = null != sid ? sid.Count : 0;
			UILabel labelNum = newItem.transform.GetComponent<UILabel>("LabelBuyCount");
			UILabel labelMoney = newItem.transform.GetComponent<UILabel>("LabelGem");
			Transform btnBuy = newItem.transform.Find("ButtonBuy");
			Transform btnDone = newItem.transform.Find("LabelDone");
			labelNum.text = string.Format(Localization.Get("限购: {0}/{1}"), userNum, shopBase.Num);
			labelMoney.text = shopBase.Gem.ToString();
			// Sold out once bought reaches the limit: with Num 3 and 3 bought, the buy button
			// hides and the done label shows; with 2 bought the button stays.
			if(userNum >= shopBase.Num)
			{
				NGUITools.SetActive(btnBuy.gameObject, false);
				NGUITools.SetActive(btnDone.gameObject, true);
			}
			else
			{
				NGUITools.SetActive(btnBuy.gameObject, true);
				NGUITools.SetActive(btnDone.gameObject, false);
			}
		}
		mItemGridShop.Reposition();
	}
	void InitGold()
	{
		foreach(Transform item in mItemGrid.GetChildList())
		{
			NGUITools.Destroy(item.gameObject);
		}
		foreach(Transform item in mItemGridShop.GetChildList())
		{
			NGUITools.Destroy(item.gameObject);
		}
		// Gold rows need no player state: each shows the gold amount and its gem cost.
		GoldBuy[] gBuyList = Singleton<GoldBuyManager>.Instance.GetAllItem ();
		foreach(var item in gBuyList)
		{
			GameObject newItem = NGUITools.AddChild(mItemGrid.gameObject, mItemControlGold.gameObject);
			NGUITools.SetActive(newItem, true);
			newItem.SetUserData(item);
			UILabel nameLabel = newItem.transform.GetComponent<UILabel>("LabelName");
			UILabel iconLabel = newItem.transform.GetComponent<UILabel>("LabelNum");
			UISprite iconSprite = newItem.transform.GetComponent<UISprite>("SpriteIcon");
			nameLabel.text = string.Format("{0} {1}", item.Gold, Localization.Get("金币"));
			iconLabel.text = string.Format("{0} {1}", item.Cost, Localization.Get("钻石"));
			iconSprite.spriteName = item.Icon;
			iconSprite.MakePixelPerfect();
		}
		mItemGrid.Reposition ();
	}
	void InitGem()
	{
		foreach(Transform item in mItemGrid.GetChildList())
		{
			NGUITools.Destroy(item.gameObject);
		}
		foreach(Transform item in mItemGridShop.GetChildList())
		{
			NGUITools.Destroy(item.gameObject);
		}
		Pay[] payList = Singleton<PayManager>.Instance.GetAllItem ();
		foreach(var item in payList)
		{
			// Each pack's language tag and the saved Language preference are parsed as
			// SystemLanguage names; Enum.Parse throws if either is not a valid name.
			SystemLanguage payLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage),item.Languange);
			SystemLanguage cur = (SystemLanguage)Enum.Parse(typeof(SystemLanguage),PlayerPrefs.GetString("Language"));
			// Only packs matching the player's language are listed. Traditional Chinese gets the
			// English packs, and a language outside these six cases lists every pack.
			switch (cur)
			{
			case SystemLanguage.ChineseSimplified:
				if(payLanguage!= SystemLanguage.ChineseSimplified)
					continue;
				break;
			case SystemLanguage.English:
				if(payLanguage!= SystemLanguage.English)
					continue;
				break;
			case SystemLanguage.Spanish:
				if(payLanguage!= SystemLanguage.Spanish)
					continue;
				break;
			case SystemLanguage.ChineseTraditional:
				if(payLanguage!= SystemLanguage.English)
					continue;
				break;
			case SystemLanguage.Japanese:
				if(payLanguage!= SystemLanguage.Japanese)
					continue;
				break;
			case SystemLanguage.Korean:
				if(payLanguage!= SystemLanguage.Korean)
					continue;
				break;
			}
			GameObject newItem = NGUITools.AddChild(mItemGrid.gameObject, mItemControlGem.gameObject);
			NGUITools.SetActive(newItem, true);
			newItem.SetUserData(item);
			UILabel nameLabel = newItem.transform.GetComponent<UILabel>("LabelName");
			UILabel iconLabel = newItem.transform.GetComponent<UILabel>("LabelNum");
			UISprite iconSprite = newItem.transform.GetComponent<UISprite>("SpriteIcon");
			UILabel labelFirst = newItem.transform.GetComponent<UILabel>("LabelFirst");
			UISprite spriteFirst = newItem.transform.GetComponent<UISprite>("SpriteFirst");
			nameLabel.text = string.Format("{0} {1}", item.Gem, Localization.Get("钻石"));
			iconLabel.text = string.Format("{0} {1}", item.RMB, Localization.Get("人民币"));
			iconSprite.spriteName = item.Icon;
			iconSprite.MakePixelPerfect();
			// 是不是已经买过了
			bool bHaveBuy = Singleton<PlayerDataManager>.Instance.Data.PayList.Contains(item.ID);
			// Packs already in the player's pay list lose the bonus badge; the others show it with
			// their Reward amount.
			if(bHaveBuy)
			{
				NGUITools.SetActive(labelFirst.gameObject, false);
				NGUITools.SetActive(spriteFirst.gameObject, false);
			}
			else
			{
				NGUITools.SetActive(labelFirst.gameObject, true);
				NGUITools.SetActive(spriteFirst.gameObject, true);
				labelFirst.text = string.Format(Localization.Get("额外赠送{0}钻"), item.Reward);
			}
		}
		mItemGrid.Reposition ();
	}
	/// <summary>
	/// Each tab handler springs the scroll view back to a fixed position before rebuilding, so the
	/// new list does not open partway scrolled.
	/// </summary>
	void OnToggleItem(GameObject sender)
	{
		SpringPanel.Begin(mScrollView.gameObject, new Vector3(0, -10, 0), 8);
		mType = EShopWnd.ITEM;
		InitType ();
	}
	void OnToggleGold(GameObject sender)
	{
		SpringPanel.Begin(mScrollView.gameObject, new Vector3(0, -10, 0), 8);
		mType = EShopWnd.GOLD;
		InitType ();
	}
	void OnToggleGem(GameObject sender)
	{
		SpringPanel.Begin(mScrollView.gameObject, new Vector3(0, -10, 0), 8);
		mType = EShopWnd.GEM;
		InitType ();
	}
	/// <summary>
	/// Buys a limited item using the Shop record on the button's parent row. On failure the message
	/// offers a jump to the gem tab; on success the tab is rebuilt so the bought count and sold-out
	/// state update.
	/// </summary>
	void OnClickButtonShop(GameObject sender)
	{
		Shop shopBase = sender.transform.parent.gameObject.GetUserData<Shop>();
		if(null == shopBase)
		{
			return;
		}
		if(false == Singleton<PlayerDataManager>.Instance.RequestBuyShopItem(shopBase.ID, true))
		{
			Window<MessageWnd>.Open().SetMessage(Localization.Get("提示"), Localization.Get("钻石不足!是否前往充值?"), EMessageStyle.OK_CANCEL);
			// The handler is attached after Open so it belongs to the message window just shown.
			Window<MessageWnd>.Instance.ConfirmHandler = () => 
			{
				SpringPanel.Begin(mScrollView.gameObject, new Vector3(0, -10, 0), 8);
				Bind(EShopWnd.GEM);
			};
		}
		else
		{
			InitType();
		}
	}
	void OnClickButtonGold(GameObject sender)
	{
		GoldBuy shopBase = sender.transform.parent.gameObject.GetUserData<GoldBuy>();
		if(null == shopBase)
		{
			return;
		}
		// On success nothing is rebuilt, since gold rows show no per-player state.
		if(false == Singleton<PlayerDataManager>.Instance.RequestBuyGold(shopBase.ID))
		{
			Window<MessageWnd>.Open().SetMessage(Localization.Get("提示"), Localization.Get("钻石不足!是否前往充值?"), EMessageStyle.OK_CANCEL);
			Window<MessageWnd>.Instance.ConfirmHandler = () => 
			{
				SpringPanel.Begin(mScrollView.gameObject, new Vector3(0, -10, 0), 8);
				Bind(EShopWnd.GEM);
			};
		}
		else
		{
			Window<MessageWnd>.Open().SetMessage(Localization.Get("提示"), Localization.Get("兑换成功"), EMessageStyle.OK);
		}
	}
	/// <summary>
	/// Starts a gem purchase: stores the row's Pay for BindBuyDone, then passes the SDK an index
	/// derived from the ID according to the language.
	/// </summary>
	void OnClickButtonGem(GameObject sender)
	{
		mUserPay = sender.transform.parent.gameObject.GetUserData<Pay>();
		Debug.Log("android pay id ="+mUserPay.ID);
		SystemLanguage mVarLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage),PlayerPrefs.GetString("Language"));
		// Simplified Chinese sends the raw ID; other languages send the ID modulo a per-language
		// count. For ID 14: Japanese sends 2 (14 % 12), Korean 14, Spanish 14, and English,
		// Traditional Chinese or any other language 2 (14 % 6).
		switch (mVarLanguage)
		{
		case SystemLanguage.ChineseSimplified:
			XiaoMiGameSDK.paySDK (mUserPay.ID.ToString());
			break;
		case SystemLanguage.Japanese:
			int index=mUserPay.ID%12;
			XiaoMiGameSDK.paySDK (index.ToString());
			break;
		case SystemLanguage.Korean:
			int index3=mUserPay.ID%18;
			XiaoMiGameSDK.paySDK (index3.ToString());
			break;
		case SystemLanguage.Spanish:
			int index4=mUserPay.ID%24;
			XiaoMiGameSDK.paySDK (index4.ToString());
			break;
		case SystemLanguage.ChineseTraditional:
		case SystemLanguage.English:
			int index2=mUserPay.ID%6;
			XiaoMiGameSDK.paySDK (index2.ToString());
			break;
		default:
			XiaoMiGameSDK.paySDK ((mUserPay.ID%6).ToString());
			break;
		}
	}
}
