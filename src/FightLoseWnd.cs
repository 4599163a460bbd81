/*
 * Runs the end-of-run screen after a fight ends. Awake caches widgets by hierarchy path. The Start
 * coroutine then spreads its work over several frames: it shows the cause of death, zooms the
 * camera, slows game time, and fills in either quest results or the endless score along with a
 * gold breakdown. Last, it picks between a free-reward button, a movie button or a countdown, and
 * may show an ad. BindMovieDone and BindMovieError are public and never called from this class.
 * Game time is lowered here and set back to 1 in OnDestroy, and while the reward window is open.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.ImageEffects;
using System.Collections.Generic;
using System;

public class FightLoseWnd : BaseWindow
{
	/// <summary>
	/// Static, so it must be set before the window opens. 0 to 3 pick the death text in Start; any
	/// other value leaves the label's text as it is.
	/// </summary>
	public static int StateDead = 0;
	private LocalPlayer mPlayer;
	private UILabel mLabelFraction;
	private UILabel mLabelTop;
	private UILabel mLabelDead;
	private UILabel mLabelMovieTime;
	private UILabel mLabelGetMovieGold;
	private UILabel mLabelStar;
	private UILabel mLabelStarGold;
	private UILabel mLabelAddGold;
	private UILabel mLabelQuestGold;
	private UILabel mLabelAllGold;
	private UILabel mLabelResult;
	private Transform mButtonChest;
	private Transform mButtonMovie;
	private Transform mButtonReward;
	private Transform mButtonAgain;
	private Transform mButtonRank;
	private Transform mButtonNextQuest;
	private Transform mLabelTopHight;
	private UIGrid mItemGrid;
	private Transform mItemBox;


	private int advUnityPlayCount = 0;//广告播放的次数

	private int advCBPlayerCount = 2;
	private int advVunglePlayerCount = 4;
	private int advAcolonyPlayerCount = 6;
	private int advAdmobPlayerCount = 8;
	/// <summary>
	/// Static, so it lasts across window instances. Start shows an extra ad when it is even, then
	/// adds one. Starting from 1, the first opening shows no ad and the second does.
	/// </summary>
	public static int AdvCount = 1;
	public override bool ResourcesWnd { get { return true; } }

	/// <summary>
	/// Pays AdvGem from the first settings item through RequestRewardMovie. Only on success does it
	/// swap the movie button for the reward label and refresh the chest button against the new
	/// gold. It also shows a message and counts the label up from 0 to the paid amount.
	/// </summary>
	public void BindMovieDone()
	{
		int gold = Singleton<SettingManager>.Instance.GetAllItem()[0].AdvGem;

		if(Singleton<PlayerDataManager>.Instance.RequestRewardMovie(gold))
		{
			NGUITools.SetActive(mLabelGetMovieGold.gameObject, true);
			NGUITools.SetActive(mButtonMovie.gameObject, false);
			NGUITools.SetActive(mButtonChest.gameObject,Singleton<PlayerDataManager>.Instance.Data.Gold >= Singleton<SettingManager>.Instance.GetAllItem()[0].ChestOne );
			Window<MessageWnd>.Open().SetMessage(Localization.Get("领取成功"),string.Format(Localization.Get("恭喜你成功领取了 [8DEEEE]{0}钻石[-]"), gold), EMessageStyle.OK);
			iTween.ValueTo(this.gameObject,iTween.Hash(
				"from", 0, 
				"to", gold, 
				"time", 0.5f, 
				"easetype", iTween.EaseType.easeInOutQuad, 
				"onupdate", new System.Action<System.Object>((value) => 
					{
						// iTween passes a boxed float, so it is unboxed as float before
						// truncating. A direct (int) cast of the object would throw.
						int temp = (int)(float)value;
						mLabelGetMovieGold.text = string.Format(Localization.Get("恭喜你成功领取了 [8DEEEE]{0}钻石[-]"), temp);
					})
				));
		}
	}

	/// <summary>
	/// Hides both reward buttons and shows the time left until the free reward.
	/// </summary>
	public void BindMovieError()
	{
		NGUITools.SetActive(mButtonReward.gameObject, false);
		NGUITools.SetActive(mButtonMovie.gameObject, false);
		NGUITools.SetActive(mLabelMovieTime.gameObject, true);
		// A clock set back before AdsTime gives a negative gap, so the countdown grows by that much.
		System.TimeSpan ts = System.DateTime.Now.Subtract(Singleton<PlayerDataManager>.Instance.AdsTime);
		// ConstAdsTime (five hours) is the wait between free rewards; counted from AdsTime, so
		// 17999 s elapsed leaves 1 s, shown as "00 : 00 : 01".
		int seconds = (int)(PlayerDataManager.ConstAdsTime - ts.TotalSeconds);
		// Hours are not wrapped: 3661 s gives "01 : 01 : 01", and 100 hours or more prints three
		// digits.
		mLabelMovieTime.text = string.Format("{0:D2} : {1:D2} : {2:D2}",seconds/3600,(seconds/60)%60,seconds%60);
	}

	void Awake()
	{
		mLabelFraction = transform.GetComponent<UILabel>("AlphaPanel/AnchorTop/LabelFraction");
		mLabelTop = transform.GetComponent<UILabel>("AlphaPanel/AnchorTop/LabelTop");
		mLabelDead = transform.GetComponent<UILabel>("AnchorTop/LabelDead");
		mLabelMovieTime = transform.GetComponent<UILabel>("AlphaPanel/AnchorCenter/LabelMovieTime");
		mLabelGetMovieGold = transform.GetComponent<UILabel>("AlphaPanel/AnchorCenter/LabelGetMovieGold");
		mLabelStar = transform.GetComponent<UILabel>("AlphaPanel/AnchorCenter/LabelStarGold/LabelStar");
		mLabelStarGold = transform.GetComponent<UILabel>("AlphaPanel/AnchorCenter/LabelStarGold");
		mLabelAddGold = transform.GetComponent<UILabel>("AlphaPanel/AnchorCenter/LabelAddGold");
		mLabelQuestGold = transform.GetComponent<UILabel>("AlphaPanel/AnchorCenter/LabelQuestGold");
		mLabelAllGold = transform.GetComponent<UILabel>("AlphaPanel/AnchorCenter/LabelAllGold");
		mLabelResult = transform.GetComponent<UILabel>("AlphaPanel/AnchorTop/LabelResult");
		mButtonChest = transform.Find("AlphaPanel/AnchorCenter/ButtonChest");
		mButtonMovie = transform.Find("AlphaPanel/AnchorCenter/ButtonMovie");
		mButtonReward = transform.Find("AlphaPanel/AnchorCenter/ButtonReward");
		mButtonAgain = transform.Find("AlphaPanel/AnchorBottom/ButtonAgain");
		mButtonRank = transform.Find("AlphaPanel/AnchorBottom/ButtonRank");
		mButtonNextQuest = transform.Find("AlphaPanel/AnchorBottom/ButtonNextQuest");
		mLabelTopHight = transform.Find("AlphaPanel/AnchorTop/LabelTop/LabelTopHight");
		mItemGrid = transform.GetComponent<UIGrid>("AlphaPanel/ItemGrid");
		mItemBox = transform.Find("AlphaPanel/ItemGrid/ItemControl");
		// The template stays hidden so only the clones added to the grid are seen.
		NGUITools.SetActive(mItemBox.gameObject, false);

		// The check is on EndlessLevel, but the score is read from GameLevel.Instance, which must
		// then exist too.
		if (EndlessLevel.Instance != null) {
			Debug.Log ("fightlose--google-score");
			XiaoMiGameSDK.XiaoMiUploadScoreToGoogleRank (GameLevel.Instance.Fraction);
		}
	}

	/// <summary>
	/// Each WaitForFixedUpdate pushes the next step to a later physics frame, so camera, time and
	/// UI changes do not all land in one frame.
	/// </summary>
	IEnumerator Start()
	{
		mPlayer = Singleton<UnitManager>.Instance.LocalPlayer;
		if(mPlayer != null && mPlayer.UnitInfo != null && mPlayer.Rigidbody != null)
		{
			// Higher drag lets the car coast to a stop behind the window.
			mPlayer.Rigidbody.drag = 2;
		}

		switch(StateDead)
		{
		case 0:
			mLabelDead.text = string.Format("{0}{1}",Localization.Get("您被捕了!"),Localization.Get("你应该还能获得更高的分数"));
			break;
		case 1:
			mLabelDead.text = string.Format("{0}{1}",Localization.Get("爆炸!"),Localization.Get("你应该还能获得更高的分数"));
			break;
		case 2:
			mLabelDead.text = string.Format("{0}{1}",Localization.Get("落水!"),Localization.Get("你应该还能获得更高的分数"));
			break;
		case 3:
			mLabelDead.text = Localization.Get("任务完成!");
			break;
		}

		yield return new WaitForFixedUpdate();

		Camera camera = GameObject.Find("CameraControl").GetComponent<Camera>();
		if(camera != null)
		{
			// The grayscale effect is skipped only when a quest earned money, so only failed or
			// endless runs look desaturated.
			if(QuestLevel.Instance!=null && QuestLevel.Instance.QuestMoney > 0)
			{
				camera.GetComponent<Grayscale>().enabled=false;
			}
			else
			{
				camera.GetComponent<Grayscale>().enabled=true;
			}
			// Ignores timescale so the one-second zoom to 15 still runs at full speed once time is
			// slowed below.
			iTween.ValueTo(this.gameObject,iTween.Hash(
				"from", camera.fieldOfView, 
				"to", 15, 
				"time", 1, 
				"easetype", iTween.EaseType.easeInOutQuad, 
				"onupdate", new System.Action<System.Object>((value) => {camera.fieldOfView = (float)value;}), 
				"ignoretimescale",true
				));
		}

		yield return new WaitForFixedUpdate();

		// After a 2 s unscaled delay, time eases from 1 to 0.2 over one second. It stays at 0.2
		// until something resets it.
		iTween.ValueTo(this.gameObject,iTween.Hash(
			"from", 1, 
			"to", 0.2, 
			"time", 1, 
			"delay", 2, 
			"onupdate", new System.Action<System.Object>((value) => {Time.timeScale = (float)value;}), 
			"ignoretimescale",true
			));

		yield return new WaitForFixedUpdate();

		if(QuestLevel.Instance!=null)
		{
			NGUITools.SetActive(mLabelTop.gameObject, false);
			NGUITools.SetActive(mLabelResult.gameObject, true);

			mLabelFraction.text = string.Empty;

			// Zero or negative quest money counts as failure; only then is Again offered.
			if(QuestLevel.Instance.QuestMoney <= 0)
			{
				mLabelResult.text = Localization.Get("任务失败");
				NGUITools.SetActive(mButtonRank.gameObject, false);
				NGUITools.SetActive(mButtonAgain.gameObject, true);
				NGUITools.SetActive(mButtonNextQuest.gameObject, false);
			}
			else
			{
				mLabelResult.text = Localization.Get("任务完成");
				// No current quest left means the chain is finished, so Rank replaces Next Quest.
				if(Singleton<PlayerDataManager>.Instance.CurrentQuest()==null)
				{
					NGUITools.SetActive(mButtonRank.gameObject, true);
					NGUITools.SetActive(mButtonAgain.gameObject, false);
					NGUITools.SetActive(mButtonNextQuest.gameObject, false);
				}
				else
				{
					NGUITools.SetActive(mButtonRank.gameObject, false);
					NGUITools.SetActive(mButtonAgain.gameObject, false);
					NGUITools.SetActive(mButtonNextQuest.gameObject, true);
				}
				UIHelper.AddRewardItems(Singleton<RewardBaseManager>.Instance.GetItem(QuestLevel.Instance.CurrentQuest.RewardId),mItemGrid,mItemBox,true);
			}
		}
		else
		{
			NGUITools.SetActive(mButtonRank.gameObject, true);
			NGUITools.SetActive(mButtonAgain.gameObject, false);
			NGUITools.SetActive(mButtonNextQuest.gameObject, false);
			NGUITools.SetActive(mLabelTop.gameObject, true);
			NGUITools.SetActive(mLabelResult.gameObject, false);
			mLabelFraction.text = GameLevel.Instance.Fraction.ToString();
			mLabelTop.text = Singleton<PlayerDataManager>.Instance.Data.Top.ToString();
			// The record marker shows when the score equals the stored top, so it also shows when
			// the best score is merely tied.
			NGUITools.SetActive(mLabelTopHight.gameObject,GameLevel.Instance.Fraction == Singleton<PlayerDataManager>.Instance.Data.Top);
		}


		int doubleGold = GameLevel.DoubleGold ? 2 : 1;
		mLabelStar.text = GameLevel.Instance.Level.ToString();
		mLabelStarGold.text = string.Format("{0}{1}",GameLevel.Instance.Level * 10 *doubleGold, GameLevel.DoubleGold ? Localization.Get("(双倍)") : string.Empty);
		mLabelAddGold.text = string.Format("{0}{1}",GameLevel.Instance.Money *doubleGold, GameLevel.DoubleGold ? Localization.Get("(双倍)") : string.Empty);
		mLabelQuestGold.text = GameLevel.Instance.QuestMoney.ToString();

		// The doubling covers star and pickup gold but not quest gold. For example, Level 3, Money
		// 25, DoubleGold and QuestMoney 40 give (30+25)*2+40 = 150, and the labels show 60 and 50.
		int allGold = ((GameLevel.Instance.Level * 10) + GameLevel.Instance.Money) *doubleGold + GameLevel.Instance.QuestMoney;
		mLabelAllGold.text = allGold.ToString();

		yield return new WaitForFixedUpdate();

		System.TimeSpan ts = System.DateTime.Now.Subtract(Singleton<PlayerDataManager>.Instance.AdsTime);
		// Once ConstAdsTime seconds have passed since AdsTime, the free reward wins over any ad
		// option.
		if (ts.TotalSeconds >= PlayerDataManager.ConstAdsTime) 
		{
			NGUITools.SetActive(mButtonReward.gameObject, true);
		}
		else
		{
			if (XiaoMiGameSDK.AdmobCanPlay())
			{
				Debug.LogError("viedo can play");
				NGUITools.SetActive(mButtonMovie.gameObject, true);
			}
			else
			{
				Debug.LogError("viedo can not play");
				NGUITools.SetActive(mLabelMovieTime.gameObject, true);

				int seconds = (int)(PlayerDataManager.ConstAdsTime - ts.TotalSeconds);

				// The chest button appears only when the player's gold covers one chest's price.
				NGUITools.SetActive(mButtonChest.gameObject,Singleton<PlayerDataManager>.Instance.Data.Gold >= Singleton<SettingManager>.Instance.GetAllItem()[0].ChestOne );
			
				 mLabelMovieTime.text = string.Format("{0:D2} : {1:D2} : {2:D2}",seconds/3600,(seconds/60)%60,seconds%60);
			}
		}
		yield return new WaitForSeconds(1f);
		if (AdvCount%2==0) {

			Debug.Log("Show other Adv!");
			XiaoMiGameSDK.showAds(3,1);
		}

		// The cap stops the increment once the count passes 65535, so the counter cannot overflow.
		if (AdvCount <= 65535) {
			AdvCount ++;
		}

		yield return new WaitForFixedUpdate();
		
		// Flags the share window before stopping, so a recording made during the run can be
		// offered for sharing.
		if(Everyplay.IsRecording())
		{
			EveryplayWnd.IsShare = true;
			Everyplay.StopRecording();
		}
	}

	void OnDestroy()
	{
		// Undoes the slowdown from Start and the 0.2 restored after the reward window, so the next
		// scene runs at normal speed.
		Time.timeScale = 1.0f;
	}


	void Update() {
		if (mPlayer != null)
		{
			// Zeroes the steering every frame, so the car does not keep turning while the window
			// is up.
			mPlayer.CarController.SetSteer(0f);
		}
	}

	void OnClickButtonContinue(GameObject sender)
	{
		Window<FightLoseWnd>.Close();
		LoadingHelper.LoadScene(ESceneType.LOBBY);
	}

	public void ShowRewardedAd()
	{
		Debug.Log ("ShowRewardedAd()---->");
	}

	void OnClickButtonReward(GameObject sender)
	{
		// Range with ints excludes the upper bound, so AdvGold {10, 20} yields 10 to 19.
		int gold = UnityEngine.Random.Range(Singleton<SettingManager>.Instance.GetAllItem()[0].AdvGold[0],Singleton<SettingManager>.Instance.GetAllItem()[0].AdvGold[1]);

		if(Singleton<PlayerDataManager>.Instance.RequestReward(gold))
		{
			// Schedules a notice ConstAdsTime seconds ahead, when the next free reward becomes
			// available.
			XiaoMiGameSDK.displayNt (Localization.Get("像素玩命速递"), Localization.Get("可以免费领取奖励啦!"), "1", PlayerDataManager.ConstAdsTime);
			Time.timeScale = 1.0f;

			// Hide rather than Close keeps this instance and its fields alive for the callback
			// below. The callback brings back the 0.2 slowdown and shows the paid amount.
			Window<FightLoseWnd>.Hide();
			Window<FightRewardWnd>.Open(delegate 
				{
				Time.timeScale = 0.2f;
				Window<FightLoseWnd>.Show();
				NGUITools.SetActive(mLabelGetMovieGold.gameObject, true);
				NGUITools.SetActive(mButtonReward.gameObject, false);
				NGUITools.SetActive(mButtonChest.gameObject,Singleton<PlayerDataManager>.Instance.Data.Gold >= Singleton<SettingManager>.Instance.GetAllItem()[0].ChestOne );

				iTween.ValueTo(this.gameObject,iTween.Hash(
					"from", 0, 
					"to", gold, 
					"time", 0.5, 
					"easetype", iTween.EaseType.easeInOutQuad, 
					"onupdate", new System.Action<System.Object>((value) => {int temp = (int)(float)value;mLabelGetMovieGold.text = string.Format(Localization.Get("恭喜您成功领取 {0} 金币"), temp);})
					));
			}).BindGold(gold);

	
		}
	}

	void OnClickButtonMovie(GameObject sender)
	{
		XiaoMiGameSDK.showAds(10,-1);
		
	}

	void OnClickButtonAgain(GameObject sender)
	{
		Window<FightLoseWnd>.Close();
		LoadingHelper.LoadScene(5000);
	}

	/// <summary>
	/// Static and built once, so every retry hands EndlessLevel the same delegate. That delegate
	/// opens FightMainWnd once the endless run starts after the lobby loads.
	/// </summary>
	static EndlessLevel.StartEventHandler mAgainEndlessHandler;
	void OnClickButtonAgainEndless(GameObject sender)
	{
		Window<FightLoseWnd>.Close();
		if(mAgainEndlessHandler==null){
			mAgainEndlessHandler = new EndlessLevel.StartEventHandler(delegate { 
				Window<FightMainWnd>.Open();
			});
		}
		EndlessLevel.StartHandler = mAgainEndlessHandler;
		LoadingHelper.LoadScene(ESceneType.LOBBY);
	}

	/// <summary>
	/// Opens the shop scene; Start and BindMovieDone show this button only when gold covers
	/// ChestOne.
	/// </summary>
	void OnClickButtonChest(GameObject sender)
	{
		Window<FightLoseWnd>.Close();
		LoadingHelper.LoadScene((int)EScene.SHOP);
	}
}
