/*
 * Builds a daily sign-in calendar in Awake: one cloned row per Sign entry whose reward exists,
 * labelled by day and showing that reward. Rows up to the player's sign-in count are marked done.
 * Only the next row stays clickable, and only when the last sign-in was on an earlier date. Init
 * keeps that row's Sign and done mark in mSigninBase and mTarget for OnClickButtonItem. That
 * handler requests the sign-in, shows the mark, then plays or requests an ad.
 */
using UnityEngine;
using System;

public class SigninWnd : BaseWindow
{
	UIGrid mItemGrid;
	private Transform mItemBox;
	UILabel mLabelDesc;
	/// <summary>
	/// Done mark of the row the player may sign today; set only by Init.
	/// </summary>
	GameObject mTarget;
	Sign mSigninBase;

	#region implemented abstract members of BaseWindow
	public override bool ResourcesWnd {
		get {
			return true;			
		}
	}
	public override void OnClickClose (GameObject sender)
	{
		Window<SigninWnd>.Close ();
	}
	#endregion
	void Awake()
	{
		mItemGrid = this.transform.GetComponent<UIGrid> ("Scroll View/ItemGrid");
		mItemBox = this.transform.Find("Scroll View/ItemGrid/ItemControl");
		mLabelDesc = this.transform.GetComponent<UILabel> ("LabelDesc");
		NGUITools.SetActive (mItemBox.gameObject, false);
		Init ();
	}
	void Init()
	{
		foreach(Transform item in mItemGrid.GetChildList())
		{
			NGUITools.Destroy (item.gameObject);
		}
		mLabelDesc.text = string.Format(Localization.Get("已签到 {0} 天"), Singleton<PlayerDataManager>.Instance.Data.SigninCount);
		// Day numbers count only rows actually added, because entries without a reward are skipped
		// before index increases.
		int index = 1;
		foreach(Sign item in Singleton<SignManager>.Instance.GetAllItem())
		{
			RewardBase reward = Singleton<RewardBaseManager>.Instance.GetItem(item.Reward);
			if(null == reward)
			{
				continue;
			}
			GameObject box = NGUITools.AddChild(mItemGrid.gameObject, mItemBox.gameObject);
			NGUITools.SetActive(box, true);
			ItemControl ic = box.GetComponent<ItemControl>();
			if(reward.Gold > 0)
			{
				ic.Gold = reward.Gold;
			}
			if(reward.Gem > 0)
			{
				ic.Gem = reward.Gem;
			}
			if(null != reward.Items)
			{
				ic.SetItem(reward.Items[0], reward.Items[1]);
			}
			UILabel labelDay = box.transform.GetComponent<UILabel>("LabelDay");
			UISprite spriteDone = box.transform.GetComponent<UISprite>("SpriteDone");
			UISprite spriteColor = box.transform.GetComponent<UISprite>("SpriteColor");
			BoxCollider btn = box.transform.GetComponent<BoxCollider>();
			// With SigninCount 2, days 1 and 2 show the done mark and day 3 is the candidate. It
			// turns yellow if the last sign-in date differs from today's; otherwise its collider
			// is disabled like every other row's.
			bool bHave = index <= Singleton<PlayerDataManager>.Instance.Data.SigninCount;
			bool canSign = false;
			DateTime date = Singleton<PlayerDataManager>.Instance.LastSigninTime;
			if(date.Date != DateTime.Now.Date)
				canSign = true;//是否是新的一天？
			labelDay.text = string.Format(Localization.Get("第{0}天"), index);
			NGUITools.SetActive(spriteDone.gameObject, bHave);
				if(index == Singleton<PlayerDataManager>.Instance.Data.SigninCount+1)
			{
				if(canSign)
				{
					spriteColor.color = Color.yellow;
					mSigninBase = item;
					mTarget = spriteDone.gameObject;
				}
				else
				{
					btn.enabled = false;
				}
			}
			else
			{
				btn.enabled = false;
			}
			index ++;
		}
		mItemGrid.Reposition();
	}
	void OnClickButtonItem(GameObject sender)
	{
		// mSigninBase is set only when a row was left clickable, so this relies on the click
		// coming from that row; a refused request shows a generic error.
		if(Singleton<PlayerDataManager>.Instance.RequestSignin(mSigninBase.ID))
		{
			NGUITools.SetActive(mTarget, true);
			mLabelDesc.text = string.Format(Localization.Get("已签到 {0} 次"), Singleton<PlayerDataManager>.Instance.Data.SigninCount);
			// After a sign-in, an ad is shown if one is ready; otherwise one is requested.
			if(XiaoMiGameSDK.AdmobCanPlay()){
				XiaoMiGameSDK.showAds(10, -1);
			}
			else{
				XiaoMiGameSDK.AdmobRequest(1);
			}
		}
		else
		{
			Window<MessageWnd>.Open().SetMessage("异常", "数据异常", EMessageStyle.OK);
		}
	}
}
