/*
 * Shows a carousel of cars where the player picks one, starts a battle with it, or raises its
 * level or skill. Awake caches widgets by child path and starts the Init coroutine. Init puts one
 * model in each grid slot for every table entry with ID up to 500, darkens unowned cars and
 * installs the centring callback. Each time a slot is centred, the callback refreshes the info
 * panel, switches between the owned and unowned button layouts, and stores the unit in mUserData,
 * which the start, upgrade and back handlers read. After each successful level or skill request
 * the upgrade panel built by OnClickButtonUp is redrawn.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 界面: 车辆
/// </summary>
public class CarsWnd : BaseWindow
{
	private UILabel mLabelName;
	private UILabel mLabelCount;
	private UILabel mLabelLv;
	private UILabel mLabelSkill;
	private UILabel mLabelDesc;
	private UISprite mSpriteLvUp;
	private UISprite mSpriteSkillUp;
	private UISprite mSpriteQuality;
	
	private UICenterOnChild mUICenterOnChild;
	/// <summary>
	/// Table row of the currently centred slot. It stays null until onCenter first fires, so the
	/// handlers that need it return early before then.
	/// </summary>
	private UnitBase mUserData;
	/// <summary>
	/// Previously centred slot, kept so that its tweens can be played back in reverse when another
	/// slot takes the centre.
	/// </summary>
	private GameObject mCenteredObject;
	private Transform mAnchorLeft;
	private Transform mAnchorRight;
	private Transform mAnchorBottom;
	private Transform mAnchorTopLeft;
	private Transform mAnchorBottomButton;
	private Transform mButtonBack;
	private Transform mButtonStart;
	private Transform mButtonMain;
	private UISlider mSliderHP;
	private UISlider mSliderSpeed;
	private UISlider mSliderSteer;
	
	public override bool ResourcesWnd { get { return true; } }

	private void Awake()
	{
		// The string overloads and Transform.Find resolve paths relative to this window, so
		// renaming a child in the prefab breaks the matching field.
		mLabelName = transform.GetComponent<UILabel>("Sort/AnchorTop/LabelName");
		mLabelCount = transform.GetComponent<UILabel>("Sort/AnchorBottomLeft/LabelCount");
		mLabelLv = transform.GetComponent<UILabel>("Sort/AnchorBottom/LabelLv");
		mLabelSkill = transform.GetComponent<UILabel>("Sort/AnchorBottom/LabelSkill");
		mLabelDesc = transform.GetComponent<UILabel>("Sort/AnchorTopLeft/LabelDesc");
		mSpriteLvUp = transform.GetComponent<UISprite>("Sort/AnchorBottom/LabelLv/SpriteUp");
		mSpriteSkillUp = transform.GetComponent<UISprite>("Sort/AnchorBottom/LabelSkill/SpriteUp");
		mSpriteQuality = transform.GetComponent<UISprite>("SpriteQuality");
		mUICenterOnChild = transform.GetComponent<UICenterOnChild>("SoftClip/ItemGrid");
		mAnchorLeft = transform.Find("Sort/AnchorLeft");
		mAnchorRight = transform.Find("Sort/AnchorRight");
		mAnchorBottom = transform.Find("Sort/AnchorBottom");
		mAnchorTopLeft = transform.Find("Sort/AnchorTopLeft");
		mAnchorBottomButton = transform.Find("Sort/AnchorBottomButton");
		mButtonBack = transform.Find("Sort/AnchorBottomRight/ButtonBack");
		mButtonStart = transform.Find("Sort/AnchorBottomRight/ButtonStart");
		mButtonMain = transform.Find("Sort/AnchorBottomRight/ButtonMain");
		mSliderHP = transform.GetComponent<UISlider>("Sort/AnchorTopLeft/LabelHP/SliderHP");
		mSliderSpeed = transform.GetComponent<UISlider>("Sort/AnchorTopLeft/LabelSpeed/SliderSpeed");
		mSliderSteer = transform.GetComponent<UISlider>("Sort/AnchorTopLeft/LabelSteer/SliderSteer");

		// Init runs as a coroutine so that it can wait until the end of the frame before centring
		// the grid.
		StartCoroutine(Init());
	}

	private IEnumerator Init()
	{
		Package cars = Singleton<PlayerDataManager>.Instance.Cars;
		int existCount = 0;
		int maxCount = 0;
		// Removes a model left in each slot's Rotation child from an earlier fill, so a slot does
		// not end up holding two cars; only the first child is destroyed.
		for (int i = 0; i < mUICenterOnChild.transform.childCount; i++)
		{
			Transform child = mUICenterOnChild.transform.GetChild(i).Find("Rotation");
			
			if (child.childCount > 0)
			{
				NGUITools.Destroy(child.GetChild(0).gameObject);
			}
		}
		foreach (UnitBase unitBase in Singleton<UnitBaseManager>.Instance.GetAllItem())
		{
			// Entries with an ID above 500 are neither shown nor counted in maxCount.
			if (unitBase.ID > 500)
			{ 
				continue;
			}
			maxCount++;
			
			// Slots are looked up by a name equal to the unit ID, so the grid must already contain
			// a child named after every listed ID.
			GameObject itemControl = mUICenterOnChild.transform.Find(unitBase.ID.ToString()).gameObject;
			NGUITools.SetActive(itemControl, true);
			itemControl.name = unitBase.ID.ToString();
			// Attaches the table row to the slot so the onCenter callback can read it back with
			// GetUserData.
			itemControl.SetUserData(unitBase);

			GameObject prefab = Resources.Load<GameObject>(unitBase.Prefab + "_Show");
			if (prefab == null)
			{
				Debug.LogErrorFormat("CarsWnd: 找不到预设体[{0}]", unitBase.Prefab + "_Show");
				// The slot stays without a model and the rest of the list goes on.
				continue;
			}

			GameObject car = NGUITools.AddChild(itemControl.transform.Find("Rotation").gameObject, prefab);
			car.transform.localPosition = Vector3.zero;
			car.transform.localRotation = Quaternion.identity;
			car.transform.localScale = new Vector3(60, 60, 60);

			// Every material of the first MeshRenderer found on an unowned car is tinted dark grey
			// (45/255 per channel). Unity's renderer.materials returns per-renderer instances, so
			// the prefab asset itself is not tinted.
			if (cars.ExistItem(unitBase.ID) == false)
			{
				MeshRenderer reander = car.GetComponentInChildren<MeshRenderer>();
				foreach (Material mat in reander.materials)
				{
					mat.color = new Color(45f / 255, 45f / 255, 45f / 255);
				}
			}
			else
			{
				existCount++;
			}
			// NGUITools.SetLayer applies the root's layer to every child of the model.
			NGUITools.SetLayer(car, car.layer);
		}

		// For example, 3 owned of 8 listed shows "3/8". A slot whose prefab failed to load still
		// counts toward maxCount but never toward existCount.
		mLabelCount.text = string.Format("{0}/{1}", existCount, maxCount);

		// Runs each time the grid settles on a slot and drives the whole info panel from that
		// slot's attached row.
		mUICenterOnChild.onCenter = delegate(GameObject centeredObject)
		{
			UnitBase unitBase = centeredObject.GetUserData<UnitBase>();
			if (unitBase != null)
			{
				// The quality colour goes inside NGUI's [colour]...[-] markup, so only the car
				// name is tinted.
				mLabelName.text = string.Format("{0} [{1}]{2}[-]", Localization.Get("名称:"), UIHelper.GetQualityColor(unitBase.Quality), Localization.Get(unitBase.Name));
				mLabelDesc.text = Localization.Get(unitBase.Desc);

				// GetStarValue turns each 1–10 rating into a slider fill.
				mSliderHP.value = GetStarValue(unitBase.HP);
				mSliderSpeed.value = GetStarValue(unitBase.Speed);
				mSliderSteer.value = GetStarValue(unitBase.Steer);

				// Any quality other than blue, purple or orange falls to the green default.
				switch ((EItemQuality)unitBase.Quality)
				{
				case EItemQuality.BLUE:
					mSpriteQuality.color = new Color(52f / 255, 51f / 255, 153f / 255);
					break;
				case EItemQuality.PURPLE:
					mSpriteQuality.color = new Color(89f / 255, 38f / 255, 139f / 255);
					break;
				case EItemQuality.ORANGE:
					mSpriteQuality.color = new Color(166f / 255, 153f / 255, 51f / 255);
					break;
				default:
					mSpriteQuality.color = new Color(51f / 255, 135f / 255, 50f / 255);
					break;
				}
				// 选中的车辆已拥有
				if (cars.ExistItem(unitBase.ID))
				{
					// Owned layout: only Start among the corner buttons, plus the bottom
					// level/skill panel and the stats. UpdateInfo then fills the level labels.
					NGUITools.SetActive(mButtonBack.gameObject, false);
					NGUITools.SetActive(mButtonStart.gameObject, true);
					NGUITools.SetActive(mButtonMain.gameObject, false);
					NGUITools.SetActive(mAnchorLeft.gameObject, false);
					NGUITools.SetActive(mAnchorRight.gameObject, false);
					NGUITools.SetActive(mAnchorBottom.gameObject, true);
					NGUITools.SetActive(mAnchorTopLeft.gameObject, true);
					NGUITools.SetActive(mAnchorBottomButton.gameObject, false);
					UpdateInfo(unitBase.ID);
				}
				// 选中的车辆未拥有
				else
				{
					// Unowned layout: the Main button and the bottom button anchor replace Start
					// and the level panel, and no level data is looked up.
					NGUITools.SetActive(mButtonBack.gameObject, false);
					NGUITools.SetActive(mButtonStart.gameObject, false);
					NGUITools.SetActive(mButtonMain.gameObject, true);
					NGUITools.SetActive(mAnchorLeft.gameObject, false);
					NGUITools.SetActive(mAnchorRight.gameObject, false);
					NGUITools.SetActive(mAnchorBottom.gameObject, false);
					NGUITools.SetActive(mAnchorTopLeft.gameObject, true);
					NGUITools.SetActive(mAnchorBottomButton.gameObject, true);
				}
				// Only set when the slot carries a row; otherwise the previous unit stays
				// selected.
				mUserData = unitBase;
			}

			// Each tween is reset before it plays, so a half-finished tween restarts from its
			// start. The old slot plays in reverse and the new one plays forward.
			if (mCenteredObject != null)
			{
				foreach (UITweener item in mCenteredObject.GetComponents<UITweener>())
				{
					item.ResetToBeginning();
					item.PlayReverse();
				}
			}
			foreach (UITweener item in centeredObject.GetComponents<UITweener>())
			{
				item.ResetToBeginning();
				item.PlayForward();
			}
			mCenteredObject = centeredObject;
		};
		
		// Waits until the end of this frame so that CenterOn runs after the slots activated above
		// have been updated.
		yield return new WaitForEndOfFrame();
		// Centres on the slot named after the player's Role. NGUI's CenterOn raises onCenter,
		// which fills the panel for that car.
		mUICenterOnChild.CenterOn(mUICenterOnChild.transform.Find(Singleton<PlayerDataManager>.Instance.Data.Role.ToString()));
	}
	
	/// <summary>
	/// Asks PlayerDataManager to start a game with the centred car. On success it loads the battle
	/// scene; otherwise it shows an error box.
	/// </summary>
	private void OnClickButtonStart(GameObject sender)
	{
		if (mUserData == null)
		{
			return;
		}
		if (Singleton<PlayerDataManager>.Instance.RequestStart(mUserData.ID))
		{
			// 开始战斗
			LoadingHelper.LoadScene((int)EScene.BATTLE);
		}
		else
		{
			Window<MessageWnd>.Open().SetMessage("异常", "数据异常", EMessageStyle.OK);
		}
	}
	
	/// <summary>
	/// Shown for unowned cars; loads the battle scene without any request for the centred car.
	/// </summary>
	private void OnClickButtonMain(GameObject sender)
	{
		// 开始战斗
		LoadingHelper.LoadScene((int)EScene.BATTLE);
	}
	
	/// <summary>
	/// Builds the upgrade view for the centred car. It returns silently if no car is centred or the
	/// player does not own it. The right anchor holds level/HP data and the left anchor holds skill
	/// data.
	/// </summary>
	private void OnClickButtonUp(GameObject sender)
	{
		if (mUserData == null)
		{
			return;
		}
		Item myUnit = Singleton<PlayerDataManager>.Instance.Cars.FindItem(mUserData.ID);
		if (myUnit == null)
		{
			return;
		}
		NGUITools.SetActive(mButtonBack.gameObject, true);
		NGUITools.SetActive(mButtonStart.gameObject, false);
		NGUITools.SetActive(mButtonMain.gameObject, false);
		NGUITools.SetActive(mAnchorLeft.gameObject, true);
		NGUITools.SetActive(mAnchorRight.gameObject, true);
		NGUITools.SetActive(mAnchorBottom.gameObject, false);
		NGUITools.SetActive(mAnchorTopLeft.gameObject, false);

		UILabel labelHPLvMin = mAnchorRight.GetComponent<UILabel>("LabelHPLvMin");
		UILabel labelHPLvMax = mAnchorRight.GetComponent<UILabel>("LabelHPLvMax");
		UILabel labelMinHP = mAnchorRight.GetComponent<UILabel>("LabelMinHP");
		UILabel labelMaxHP = mAnchorRight.GetComponent<UILabel>("LabelMaxHP");
		UILabel labelLvUpGold = mAnchorRight.GetComponent<UILabel>("LabelCount");
		UILabel labelLvMax = mAnchorRight.GetComponent<UILabel>("LabelLvMax");

		labelHPLvMin.text = string.Format("Lv.{0}", myUnit.Level);
		// Shown HP is the base HPMax plus HPMax times the level's HP percent, rounded up. For
		// example, HPMax 333 with HP 10 gives 333 + ceil(33.3) = 367.
		labelMinHP.text = (Singleton<PlayerAttribManager>.Instance.GetItem(myUnit.ID).HPMax + Mathf.CeilToInt(Singleton<PlayerAttribManager>.Instance.GetItem(myUnit.ID).HPMax * (Singleton<PlayerLevelUpManager>.Instance.GetItem(myUnit.Level).HP * 0.01f))).ToString();

		// A missing row for the next level means max level: the next-level labels are hidden and
		// the max label is shown.
		if (Singleton<PlayerLevelUpManager>.Instance.GetItem(myUnit.Level + 1) == null)
		{
			NGUITools.SetActive(labelHPLvMax.gameObject, false);
			NGUITools.SetActive(labelMaxHP.gameObject, false);
			NGUITools.SetActive(labelLvUpGold.gameObject, false);
			NGUITools.SetActive(labelLvMax.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(labelHPLvMax.gameObject, true);
			NGUITools.SetActive(labelMaxHP.gameObject, true);
			NGUITools.SetActive(labelLvUpGold.gameObject, true);
			NGUITools.SetActive(labelLvMax.gameObject, false);
			labelHPLvMax.text = string.Format("Lv.{0}", myUnit.Level + 1);
			labelMaxHP.text = (Singleton<PlayerAttribManager>.Instance.GetItem(myUnit.ID).HPMax + Mathf.CeilToInt(Singleton<PlayerAttribManager>.Instance.GetItem(myUnit.ID).HPMax * (Singleton<PlayerLevelUpManager>.Instance.GetItem(myUnit.Level + 1).HP * 0.01f))).ToString();
			UnitBase unitBase = Singleton<UnitBaseManager>.Instance.GetItem(myUnit.ID);
			if (unitBase != null)
			{
				// The gold cost comes from the current level's row and the car's quality; the
				// label keeps its old text if the unit row is missing.
				labelLvUpGold.text = UIHelper.GetLevelUpGold(Singleton<PlayerLevelUpManager>.Instance.GetItem(myUnit.Level), unitBase.Quality).ToString();
			}
		}

		UILabel labelSkillLvMin = mAnchorLeft.GetComponent<UILabel>("LabelSkillLvMin");
		UILabel labelSkillLvMax = mAnchorLeft.GetComponent<UILabel>("LabelSkillLvMax");
		UILabel labelSkillMinDesc = mAnchorLeft.GetComponent<UILabel>("LabelMinDesc");
		UILabel labelSkillMaxDesc = mAnchorLeft.GetComponent<UILabel>("LabelMaxDesc");
		UILabel labelSkillMax = mAnchorLeft.GetComponent<UILabel>("LabelSkillMax");
		UILabel labelSkillCount = mAnchorLeft.GetComponent<UILabel>("LabelCount");
		UISlider sliderSkillLvMax = mAnchorLeft.GetComponent<UISlider>("SliderCount");

		labelSkillLvMin.text = string.Format("Lv.{0}", myUnit.SkillLv);
		labelSkillMinDesc.text = UIHelper.GetSkillDesc(myUnit.SkillLv, Singleton<SkillManager>.Instance.GetItem(mUserData.ID), Singleton<BuffBaseManager>.Instance.GetItem(Singleton<SkillManager>.Instance.GetItem(mUserData.ID).BuffID));

		// The skill cap of 20 also appears in UpdateInfo, so both places must change together.
		if (myUnit.SkillLv < 20)
		{
			NGUITools.SetActive(labelSkillLvMax.gameObject, true);
			NGUITools.SetActive(labelSkillMaxDesc.gameObject, true);
			NGUITools.SetActive(labelSkillCount.gameObject, true);
			NGUITools.SetActive(sliderSkillLvMax.gameObject, true);
			NGUITools.SetActive(labelSkillMax.gameObject, false);

			labelSkillLvMax.text = string.Format("Lv.{0}", myUnit.SkillLv + 1);
			labelSkillMaxDesc.text = UIHelper.GetSkillDesc(myUnit.SkillLv + 1, Singleton<SkillManager>.Instance.GetItem(mUserData.ID), Singleton<BuffBaseManager>.Instance.GetItem(Singleton<SkillManager>.Instance.GetItem(mUserData.ID).BuffID));
			labelSkillCount.text = string.Format("{0}/{1}", myUnit.Num, Singleton<SkillLevelUpManager>.Instance.GetItem(myUnit.SkillLv).Num);
			// The cast avoids integer division. For example, 3 owned of 10 needed fills the slider
			// to 0.3 rather than 0.
			sliderSkillLvMax.value = (float)myUnit.Num / Singleton<SkillLevelUpManager>.Instance.GetItem(myUnit.SkillLv).Num;
		}
		else
		{
			NGUITools.SetActive(labelSkillLvMax.gameObject, false);
			NGUITools.SetActive(labelSkillMaxDesc.gameObject, false);
			NGUITools.SetActive(labelSkillCount.gameObject, false);
			NGUITools.SetActive(sliderSkillLvMax.gameObject, false);
			NGUITools.SetActive(labelSkillMax.gameObject, true);
		}
	}

	/// <summary>
	/// Closes the upgrade view, restores the owned-car layout and refreshes the level labels and up
	/// arrows.
	/// </summary>
	private void OnClickButtonBack(GameObject sender)
	{
		NGUITools.SetActive(mAnchorLeft.gameObject, false);
		NGUITools.SetActive(mAnchorRight.gameObject, false);
		NGUITools.SetActive(mButtonBack.gameObject, false);
		NGUITools.SetActive(mButtonStart.gameObject, true);
		NGUITools.SetActive(mAnchorBottom.gameObject, true);
		NGUITools.SetActive(mAnchorTopLeft.gameObject, true);

		if (mUserData != null)
		{
			UpdateInfo(mUserData.ID);
		}
	}

	/// <summary>
	/// On success it spawns the Fx_ShengJi effect on the car's slot, removes it after 3 seconds,
	/// plays a sound at half volume and redraws the upgrade view.
	/// </summary>
	private void OnClickButtonLvUp(GameObject sender)
	{
		if (mUserData == null)
		{
			return;
		}
		if (Singleton<PlayerDataManager>.Instance.RequestLvUp(mUserData.ID))
		{
			Transform itemControl = mUICenterOnChild.transform.Find(mUserData.ID.ToString());
			if (itemControl != null)
			{
				GameObject go = NGUITools.AddChild(itemControl.gameObject, Resources.Load<GameObject>("Fx_ShengJi"));
				Destroy(go, 3.0f);
				Singleton<SoundManager>.Instance.PlaySound("XiuLi_Fx", 0.5f);
			}

			//刷新升级界面显示
			OnClickButtonUp(gameObject);
		}
		else
		{
			// A refused request is reported as too little gold. Confirming hides this window and
			// opens the shop on its gold tab, passing HandleReopen to Open.
			Window<MessageWnd>.Open().SetMessage(Localization.Get("提示"), Localization.Get("金币不足!是否前往充值?"), EMessageStyle.OK_CANCEL);
			// The handler is set on the instance that Open just showed, so it belongs to this
			// message.
			Window<MessageWnd>.Instance.ConfirmHandler = () =>
			{
				Window<CarsWnd>.Hide();
				Window<ShopWnd>.Open(HandleReopen).Bind(EShopWnd.GOLD);
			};
		}
	}

	private void OnClickButtonSkillUp(GameObject sender)
	{
		if (mUserData == null)
		{
			return;
		}
		// Success has the same effect, sound and redraw as a level-up.
		if (Singleton<PlayerDataManager>.Instance.RequestSkillUp(mUserData.ID))
		{
			Transform itemControl = mUICenterOnChild.transform.Find(mUserData.ID.ToString());
			if (itemControl != null)
			{
				GameObject go = NGUITools.AddChild(itemControl.gameObject, Resources.Load<GameObject>("Fx_ShengJi"));
				Destroy(go, 3.0f);
				Singleton<SoundManager>.Instance.PlaySound("XiuLi_Fx", 0.5f);
			}

			//刷新升级界面显示
			OnClickButtonUp(gameObject);
		}
		else
		{
			// A refused request is reported as too few duplicate cars, and confirming loads the
			// shop scene.
			Window<MessageWnd>.Open().SetMessage(Localization.Get("提示"), Localization.Get("升级所需车辆不足!是否前往抽车?"), EMessageStyle.OK_CANCEL);
			Window<MessageWnd>.Instance.ConfirmHandler = () =>
			{
				// 进入商店
				LoadingHelper.LoadScene((int)EScene.SHOP);
			};
		}
	}

	/// <summary>
	/// Loads the shop scene directly.
	/// </summary>
	private void OnClickButtonCars(GameObject sender)
	{
		// 进入商店
		LoadingHelper.LoadScene((int)EScene.SHOP);
	}

	/// <summary>
	/// Fills the summary level and skill labels and shows an up arrow where an upgrade is
	/// affordable. It does nothing for a car the player does not own.
	/// </summary>
	private void UpdateInfo(int id)
	{
		Item myUnit = Singleton<PlayerDataManager>.Instance.Cars.FindItem(id);
		if (myUnit == null)
		{
			return;
		}
		
		bool canLevelUp = (Singleton<PlayerLevelUpManager>.Instance.GetItem(myUnit.Level + 1) != null);
		bool canSkillLevelUp = (myUnit.SkillLv < 20);

		// The localized text is a format string with {0}; a capped level puts red "满级" markup in
		// place of the number.
		mLabelLv.text = string.Format(Localization.Get("等级: Lv.{0}"), !canLevelUp ? "[FF0000]满级[-]" : myUnit.Level.ToString());
		mLabelSkill.text = string.Format(Localization.Get("技能: Lv.{0}"), !canSkillLevelUp ? "[FF0000]满级[-]" : myUnit.SkillLv.ToString());

		UnitBase unitBase = Singleton<UnitBaseManager>.Instance.GetItem(id);

		// The gold arrow needs a next level, a table row for the unit, and gold at least equal to
		// the cost taken from the current level's row.
		if (canLevelUp && unitBase != null && Singleton<PlayerDataManager>.Instance.Data.Gold >= UIHelper.GetLevelUpGold(Singleton<PlayerLevelUpManager>.Instance.GetItem(myUnit.Level), unitBase.Quality))
		{
			NGUITools.SetActive(mSpriteLvUp.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(mSpriteLvUp.gameObject, false);
		}

		// The skill arrow shows once the owned count reaches the count required at the current
		// skill level.
		if (canSkillLevelUp && myUnit.Num >= Singleton<SkillLevelUpManager>.Instance.GetItem(myUnit.SkillLv).Num)
		{
			NGUITools.SetActive(mSpriteSkillUp.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(mSpriteSkillUp.gameObject, false);
		}
	}

	/// <summary>
	/// Maps a 1–10 rating to a slider fill that is not linear (3 gives 0.295, 9 gives 0.915). Any
	/// value outside 1–10, such as 0 or 11, leaves the slider empty.
	/// </summary>
	private float GetStarValue(int value)
	{
		switch (value)
		{
		case 1:
			return 85 / 1000f;
		case 2:
			return 200 / 1000f;
		case 3:
			return 295 / 1000f;
		case 4:
			return 400 / 1000f;
		case 5:
			return 500 / 1000f;
		case 6:
			return 600 / 1000f;
		case 7:
			return 710 / 1000f;
		case 8:
			return 800 / 1000f;
		case 9:
			return 915 / 1000f;
		case 10:
			return 1;
		default:
			return 0;
		}
	}
}
