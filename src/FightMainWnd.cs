/*
 * In-race HUD that turns touch buttons and A/D keys into steering, throttle and brake for the
 * local player's car, and shows score, money, HP, speed and quest progress. Awake caches every
 * widget by child path and starts in the pre-fight layout; SetFire(true) swaps the anchor groups
 * to the fight layout and tells the level the fight has begun. Update binds the local player on
 * the first frame it exists, then drives the car each frame from the shared mLeft/mRight/mBack
 * flags, which key events, press listeners and BindBack all write. Item buttons run iTween
 * cooldowns on their own slider and apply buffs. When an item is out of stock, the buy window
 * opens with a handler that repeats the same click after a purchase.
 */
using System;
using UnityEngine;

public class FightMainWnd : BaseWindow
{
    /// <summary>
    /// Mirrors mBack; while it is true, Update reverses and then brakes, just as when both steer
    /// inputs are held.
    /// </summary>
    public bool Back { get { return mBack; } }

    /// <summary>
    /// Shows the first `level` children of the grid and hides the rest; for example, level 2 with
    /// five children shows children 0 and 1 only.
    /// </summary>
    public void BindLevel(int level)
    {
        NGUITools.SetActive(mLabelWanted.gameObject, true);

        for (int i = 0; i < mGridLevel.transform.childCount; ++i)
        {
            NGUITools.SetActive(mGridLevel.transform.GetChild(i).gameObject, level > i);
        }

        // Called after the visibility changes so the grid lays out again for the new set of
        // children.
        mGridLevel.Reposition();
    }

    public void BindFraction(int num)
    {
        mLabelFraction.text = num.ToString();
    }

    /// <summary>
    /// Shows the stored gold plus the amount gained so far, without changing stored data; for
    /// example, Gold 100 and num 25 display 125.
    /// </summary>
    public void BindMoney(int num)
    {
        mLabelGold.text = (Singleton<PlayerDataManager>.Instance.Data.Gold + num).ToString();
    }

    public void BindBack(bool back)
    {
        mBack = back;
    }

    public void BindText(string text)
    {
        mLabelText.text = text;

        // Every tweener is rewound and replayed, so a new text gets the same entry animation even
        // if the last one has not finished.
        foreach (var tweener in mLabelText.GetComponents<UITweener>())
        {
            tweener.ResetToBeginning();
            tweener.PlayForward();
        }
    }

    public void BindQuestText(string text)
    {
        mLabelQuestText.text = text;
    }

    /// <summary>
    /// min is the current HP and max the maximum, shown as "min/max".
    /// </summary>
    public void BindHP(int min, int max)
    {
        mLabelHP.text = string.Format("{0}/{1}", min, max);
        // The float cast avoids integer division, which would leave the slider at 0 until HP is
        // full; 30 of 120 gives 0.25.
        mSliderHP.value = (float)min / max;
    }

    /// <summary>
    /// The base class updates the shared resource widgets; this window also has its own gem label
    /// to refresh.
    /// </summary>
    public override void UpdateResources(PlayerData data)
    {
        base.UpdateResources(data);

        mLabelGem.text = data.Gem.ToString();
    }

    /// <summary>
    /// Leaving the fight HUD returns to InGameMainWnd.
    /// </summary>
    public override void OnClickClose(GameObject sender)
    {
        Window<FightMainWnd>.Close();
        Window<InGameMainWnd>.Open();
    }

    void Awake()
    {
        mAnchorTop = transform.Find("AnchorTop");
        mAnchorTopLeft = transform.Find("AnchorTopLeft");
        mAnchorTopRight = transform.Find("AnchorTopRight");
        mAnchorBottom = transform.Find("AnchorBottom");
        mAnchorTopBotton = transform.Find("AnchorTopBotton");
        mAnchorBottomBotton = transform.Find("AnchorBottomBotton");
        mAnchorBottomLeftBotton = transform.Find("AnchorBottomLeftBotton");
        mAnchorBottomRightBotton = transform.Find("AnchorBottomRightBotton");

        mGridLevel = transform.GetComponent<UIGrid>("AnchorTop/GridLevel");
        mLabelFraction = transform.GetComponent<UILabel>("AnchorTopRight/LabelFraction");
        mLabelGold = transform.GetComponent<UILabel>("AnchorTopLeft/ButtonGold/LabelGold");
        mLabelGem = transform.GetComponent<UILabel>("AnchorTopLeft/ButtonRecharge/LabelGem");
        mLabelSpeed = transform.GetComponent<UILabel>("AnchorTopLeft/LabelSpeed");
        mLabelGear = transform.GetComponent<UILabel>("AnchorTopLeft/LabelGear");
        mLabelText = transform.GetComponent<UILabel>("AnchorTop/LabelText");
        mLabelDesc = transform.GetComponent<UILabel>("AnchorTopLeft/LabelDesc");
        mLabelHP = transform.GetComponent<UILabel>("AnchorTopLeft/SliderHP/LabelHP");
        mLabelQuestText = transform.GetComponent<UILabel>("AnchorTopBotton/LabelQuestText");
        mSliderHP = transform.GetComponent<UISlider>("AnchorTopLeft/SliderHP");
        mButtonLeft = transform.GetComponent<UIButton>("AnchorBottomLeft/ButtonLeft");
        mButtonRight = transform.GetComponent<UIButton>("AnchorBottomRight/ButtonRight");
        mButtonItem0 = transform.GetComponent<ItemControl>("AnchorBottom/ButtonItem0");
        mButtonItem1 = transform.GetComponent<ItemControl>("AnchorBottom/ButtonItem1");
        mButtonItem2 = transform.GetComponent<ItemControl>("AnchorBottom/ButtonItem2");
        mButtonItem3 = transform.GetComponent<ItemControl>("AnchorBottom/ButtonItem3");
        mButtonItemCar = transform.GetComponent<ItemControl>("AnchorTopRight/ButtonItemCar");
        mButtonEveryplay = transform.GetComponent<UIButton>("AnchorBottomBotton/ButtonEveryplay");
        mButtonClose = transform.GetComponent<UIButton>("AnchorBottomBotton/ButtonClose");

        mLabelWanted = transform.Find("AnchorTop/LabelWanted");

        // Starts in the pre-fight layout: the bottom button groups are shown and the fight anchors
        // are hidden until the fire button is pressed.
        SetFire(false);

        // Inside a quest level, the score, recording and close buttons are all hidden; otherwise
        // the close button sits at the centre, or 100 units right of a recording button when
        // recording is supported.
        if (QuestLevel.Instance != null)
        {
            NGUITools.SetActive(mLabelFraction.gameObject, false);
            NGUITools.SetActive(mButtonEveryplay.gameObject, false);
            NGUITools.SetActive(mButtonClose.gameObject, false);
        }
        else
        {
            if (Everyplay.IsRecordingSupported())
            {
                Debug.LogError("bbbbb++++");
                NGUITools.SetActive(mButtonEveryplay.gameObject, true);

                mButtonEveryplay.transform.localPosition = new Vector3(-100f, 80f, 0f);

                mButtonClose.transform.localPosition = new Vector3(100f, 80f, 0f);
            }
            else
            {
                NGUITools.SetActive(mButtonEveryplay.gameObject, false);
                
                mButtonClose.transform.localPosition = new Vector3(0f, 80f, 0f);
                Debug.LogError("ccccccc++++");
            }
        }


        // onPress passes the press state, so steering lasts exactly as long as the button is held
        // down.
        UIEventListener.Get(mButtonLeft.gameObject).onPress = OnClickButtonLeft;
        UIEventListener.Get(mButtonRight.gameObject).onPress = OnClickButtonRight;

        // Gold, gem and item buttons are only filled when MainScript exists; otherwise the labels
        // keep their prefab values.
        if (MainScript.Instance != null)
        {
            mLabelGold.text = Singleton<PlayerDataManager>.Instance.Data.Gold.ToString();
            mLabelGem.text = Singleton<PlayerDataManager>.Instance.Data.Gem.ToString();

            InitItem();
        }
    }

    /// <summary>
    /// Clears held steering, the forced reverse and the reverse timer, so the car does not keep
    /// turning or reversing when the window is shown again.
    /// </summary>
    void OnDisable()
    {
        mLeft = false;
        mRight = false;
        mBack = false;

        mCurBack = 0f;
    }

    void Update()
    {
        // The player may not exist yet when the window opens; once it does, HP and the gearbox are
        // bound and control starts on the next frame.
        if (mPlayer == null)
        {
            mPlayer = Singleton<UnitManager>.Instance.LocalPlayer;
            if (mPlayer != null)
            {
                BindHP(mPlayer.GetCurrentHP(), mPlayer.GetMaxHP());
                // The gearbox is looked up on a child named "transmission", and the gear label
                // relies on it.
                mGearbox = mPlayer.Transform.Find("transmission").GetComponent<GearboxTransmission>();
            }
            return;
        }

        if (mPlayer.Dead)
            return;


        // Until the level is running its timer, the car just drives at full throttle and any
        // steering input is ignored.
        if (GameLevel.Instance == null || !GameLevel.Instance.UpdateLevelTime)
        {
            mPlayer.CarController.SetAccel(1f);
            return;
        }

        if (MainScript.Instance != null && MainScript.Instance.ShowCarInfo)
        {
            // 2.23694 converts metres per second to miles per hour; a velMag of 20 shows "45 MPH".
            mLabelSpeed.text = (mPlayer.CarController.velMag * 2.23694f).ToString("0") + " MPH";
            // Gear 0 shows R, gear 1 shows N, and higher indices shift down by one, so index 3
            // shows "2".
            mLabelGear.text = "Gear: " + (mGearbox.currentGear == 0 ? "R" : mGearbox.currentGear == 1 ? "N" : (mGearbox.currentGear - 1).ToString());
        }

        // Key edges write the same flags as the on-screen buttons, so keyboard and touch input mix
        // freely.
        if (Input.GetKeyDown(KeyCode.A))
        {
            mLeft = true;
        }
        if (Input.GetKeyUp(KeyCode.A))
        {
            mLeft = false;
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            mRight = true;
        }
        if (Input.GetKeyUp(KeyCode.D))
        {
            mRight = false;
        }

        // Holding both directions cancels out to straight ahead; that same state also triggers
        // reverse below.
        int steer = 0;
        if (mLeft && !mRight) steer = -1;
        if (!mLeft && mRight) steer = 1;

        mPlayer.CarController.SetSteer(steer);
        // Tells the controller whether any steer input is held, even when the two directions
        // cancel.
        mPlayer.Controller.BindState(mLeft || mRight);

        // Holding both sides, or mBack, reverses at full power for mBackTime (0.2 s) and then
        // switches to full brake with no throttle; for example, a 0.5 s hold reverses for about
        // 0.2 s and brakes for the rest.
        if (mLeft && mRight || mBack)
        {
            mCurBack += Time.deltaTime;
            if (mCurBack > mBackTime)
            {
                mPlayer.CarController.SetAccel(0);
                mPlayer.CarController.SetBrake(1);
            }
            else
            {
                mPlayer.CarController.SetAccel(-1);
                mPlayer.CarController.SetBrake(0);
            }
        }
        else
        {
            // Any frame without reverse input resets the timer, so each new reverse starts with
            // the 0.2 s reverse phase again.
            mCurBack = 0f;

            mPlayer.CarController.SetAccel(1);
            if (mLeft || mRight)
            {
                // Above a velMag of 15, turning adds a light 0.02 brake; at lower speed, turning
                // uses full throttle with no brake.
                if (mPlayer.CarController.velMag > 15f)
                    mPlayer.CarController.SetBrake(0.02f);
                else
                    mPlayer.CarController.SetBrake(0);
            }
            else
                mPlayer.CarController.SetBrake(0);
        }       
    }

    /// <summary>
    /// Switches between the pre-fight layout (false) and the fight layout (true). With state true
    /// and a GameLevel present, it needs mPlayer to be bound, because it resets the rigidbody's
    /// drag to 0 and angular drag to 0.05.
    /// </summary>
    void SetFire(bool state)
    {
        if (state && GameLevel.Instance != null)
        {
            mPlayer.Rigidbody.drag = 0f;
            mPlayer.Rigidbody.angularDrag = 0.05f;

            GameLevel.Instance.OnFight();
        }

        if (!state && EndlessLevel.Instance != null)
        {
            // In endless mode, the pre-fight layout shows a localized high-score challenge line as
            // the quest text.
            BindQuestText(Localization.Get("挑战最高分!加入排行榜!"));
        }

        // The two anchor sets are always opposite: the "Botton" groups appear before the fight and
        // the four fight anchors appear during it.
        NGUITools.SetActive(mAnchorTopBotton.gameObject, !state);
        NGUITools.SetActive(mAnchorBottomBotton.gameObject, !state);
        NGUITools.SetActive(mAnchorBottomLeftBotton.gameObject, !state);
        NGUITools.SetActive(mAnchorBottomRightBotton.gameObject, !state);
        NGUITools.SetActive(mAnchorTop.gameObject, state);
        NGUITools.SetActive(mAnchorTopLeft.gameObject, state);
        NGUITools.SetActive(mAnchorTopRight.gameObject, state);
        NGUITools.SetActive(mAnchorBottom.gameObject, state);
    }

    /// <summary>
    /// Fills the car skill button from the car that matches the player's Role, and the four item
    /// slots from fixed item IDs 3 to 6. Called again after each use to refresh counts.
    /// </summary>
    void InitItem()
    {
        Item item;

        item = Singleton<PlayerDataManager>.Instance.Cars.FindItem(Singleton<PlayerDataManager>.Instance.Data.Role);
        if (item != null)
        {
            mButtonItemCar.SetSkillItem(item.ID, item.SkillLv);
        }

        item = Singleton<PlayerDataManager>.Instance.Package.FindItem(3);
        // A missing item still shows in its slot with a count of 0, so pressing it leads into the
        // buy flow.
        if (item == null)
        {
            mButtonItem0.SetItem(3, 0);
        }
        else
        {
            ItemBase ib = Singleton<ItemBaseManager>.Instance.GetItem(item.ID);
            mButtonItem0.SetItem(ib, item.Num);
        }

        item = Singleton<PlayerDataManager>.Instance.Package.FindItem(4);
        if (item == null)
        {
            mButtonItem1.SetItem(4, 0);
        }
        else
        {
            ItemBase ib = Singleton<ItemBaseManager>.Instance.GetItem(item.ID);
            mButtonItem1.SetItem(ib, item.Num);
        }

        item = Singleton<PlayerDataManager>.Instance.Package.FindItem(5);
        if (item == null)
        {
            mButtonItem2.SetItem(5, 0);
        }
        else
        {
            ItemBase ib = Singleton<ItemBaseManager>.Instance.GetItem(item.ID);
            mButtonItem2.SetItem(ib, item.Num);
        }
        
        item = Singleton<PlayerDataManager>.Instance.Package.FindItem(6);
        if (item == null)
        {
            mButtonItem3.SetItem(6, 0);
        }
        else
        {
            ItemBase ib = Singleton<ItemBaseManager>.Instance.GetItem(item.ID);
            mButtonItem3.SetItem(ib, item.Num);
        }
    }

    void OnClickButtonLeft(GameObject sender, bool state)
    {
        mLeft = state;
    }

    void OnClickButtonRight(GameObject sender, bool state)
    {
        mRight = state;
    }

    void OnClickButtonPause(GameObject sender)
    {
        Window<FightPauseWnd>.Open();
    }

    void OnClickButtonFire(GameObject sender)
    {
        SetFire(true);
    }

    /// <summary>
    /// Uses the current car's skill. It returns early if the control, its skill, the owned car, the
    /// skill row or the buff row is missing, or while the slider shows a cooldown above 0.
    /// </summary>
    void OnClickButtonItemCar(GameObject sender)
    {
        var control = sender.GetComponent<ItemControl>();
        if (control == null || control.SkillBase == null)
            return;

        var item = Singleton<PlayerDataManager>.Instance.Cars.FindItem(control.ID);
        if (item == null)
            return;

        var sliderCD = sender.transform.GetComponent<UISlider>("SliderCD");
        var labelCD = sender.transform.GetComponent<UILabel>("SliderCD/LabelCD");
        var fx = sender.transform.Find("FX_UI");

        if (sliderCD.value > 0f)
            return;

        var skillBase = Singleton<SkillManager>.Instance.GetItem(item.ID);
        if (skillBase == null)
            return;

        var buffBase = Singleton<BuffBaseManager>.Instance.GetItem(skillBase.BuffID);
        if (buffBase == null)
            return;

        // The FX object stays hidden during the cooldown; the tween's oncomplete turns it back on.
        NGUITools.SetActive(fx.gameObject, false);

        // The tween runs the slider from 1 to 0 over cd seconds, and the label shows cd times the
        // slider value rounded to whole seconds; with cd 30 at v 0.5 it reads "15", and at 0 it is
        // blank.
        var cd = UIHelper.GetSkillCDTime(item.SkillLv, skillBase, buffBase);
        iTween.ValueTo(sender.gameObject, iTween.Hash(
            "from", 1, 
            "to", 0,
            "time", cd,
            "onupdate", new Action<System.Object>((value) =>
            {
                float v = (float)value;
                sliderCD.value = v;

                var remaining = cd * v;
                if (remaining <= 0f)
                    labelCD.text = string.Empty;
                else
                    labelCD.text = remaining.ToString("0");
            }),
            "oncomplete", new Action<System.Object>((value) =>
            {
                NGUITools.SetActive(fx.gameObject, true);
            })
            ));

        // The level-scaled effect is written into the fetched buff data before AddBuff, and the
        // field it goes into depends on AttribEffect; any other AttribEffect value passes through
        // unchanged.
        var effect = UIHelper.GetSkillEffect(item.SkillLv, skillBase, buffBase);

        switch (buffBase.AttribEffect)
        {
            case "HP_CURRENT":
                buffBase.Add = effect;
                break;
            case "DEAD":
                buffBase.Add = effect;
                break;
            case "GOLD":
                // For GOLD, the buff lasts as long as the cooldown, in milliseconds rounded up; a
                // cd of 12.5 gives 12500.
                buffBase.Time = Mathf.CeilToInt(cd * 1000f);
                buffBase.Multipy = effect;
                break;
            case "GOD":
                buffBase.Time = effect;
                break;
        }

        mPlayer.AddBuff(buffBase);

        if (mPlayer.UnitInfo.UnitNameBox != null)
            mPlayer.UnitInfo.UnitNameBox.OnInfoPopup(UIHelper.GetSkillDesc(item.SkillLv, skillBase, buffBase), Color.green, 2f);
    }

    /// <summary>
    /// Uses a consumable. On success it applies the item's buff, shows its localized description as
    /// a popup, refreshes the slots and starts a fixed 10-second cooldown.
    /// </summary>
    void OnClickButtonItem(GameObject sender)
    {
        var control = sender.GetComponent<ItemControl>();
        if (control == null)
            return;

        var sliderCD = sender.transform.GetComponent<UISlider>("SliderCD");
        var labelCD = sender.transform.GetComponent<UILabel>("SliderCD/LabelCD");

        if (sliderCD.value > 0f)
            return;

        if (Singleton<PlayerDataManager>.Instance.RequestUseItem(control.ID))
        {
            if (control.ItemBase != null)
            {
                mPlayer.AddBuff(control.ItemBase.Effect);

                var buffBase = Singleton<BuffBaseManager>.Instance.GetItem(control.ItemBase.Effect);
                if (buffBase != null)
                {
                    if (mPlayer.UnitInfo.UnitNameBox != null)
                        mPlayer.UnitInfo.UnitNameBox.OnInfoPopup(Localization.Get(buffBase.Desc), Color.green, 2f);
                }
            }

            // Refreshing every slot after a use updates the count shown on the pressed button.
            InitItem();

            iTween.ValueTo(sender.gameObject, iTween.Hash(
                "from", 1,
                "to", 0,
                "time", 10,
                "onupdate", new Action<System.Object>((value) =>
                {
                    float v = (float)value;
                    sliderCD.value = v;

                    var remaining = 10f * v;
                    if (remaining <= 0f)
                        labelCD.text = string.Empty;
                    else
                        labelCD.text = remaining.ToString("0");
                })
                ));
        }
        else
        {
            // When the use fails, it looks for the first shop entry that sells this item ID; if
            // none exists, the click does nothing.
            foreach (var shop in Singleton<ShopManager>.Instance.GetAllItem())
            {
                if (shop.ItemID == control.ID)
                {
                    Window<FightMainWnd>.Hide();
                    Window<SceneBuyItemWnd>.Open(HandleReopen).Bind(shop);
                    
                    // After a purchase, the buy window calls back into this handler with the same
                    // button, so the item is used at once.
                    Window<SceneBuyItemWnd>.Instance.ConfirmHandler = delegate ()
                    {
                        OnClickButtonItem(sender);
                    };

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Hides the HUD and opens the recording window, passing HandleReopen as the buy flow does.
    /// </summary>
    void OnClickButtonEveryplay(GameObject sender)
    {
        Window<FightMainWnd>.Hide();

        Window<EveryplayWnd>.Open(HandleReopen);
    }

    /// <summary>
    /// type is cast to EQuestEvent and the label shows progress as "min / max" in the localized
    /// template; any other event value leaves the label unchanged.
    /// </summary>
    public void UpdateDesc(int type, int min, int max)
    {
        switch ((EQuestEvent)type)
        {
            case EQuestEvent.TIMEOUT:
                mLabelDesc.text = string.Format(Localization.Get("任务目标: 存活 {0}s / {1}s"), min, max);
                break;
            case EQuestEvent.KILL_UNIT_POLICE:
                mLabelDesc.text = string.Format(Localization.Get("任务目标: 摧毁警方单位 {0}辆 / {1}辆"), min, max);
                break;
            case EQuestEvent.PICK_ITEM:
                mLabelDesc.text = string.Format(Localization.Get("任务目标: 拾取道具 {0}个 / {1}个"), min, max);
                break;
            case EQuestEvent.PICK_GOLD:
                mLabelDesc.text = string.Format(Localization.Get("任务目标: 拾取金币 {0}次 / {1}次"), min, max);
                break;
            case EQuestEvent.KILL_TREE:
                mLabelDesc.text = string.Format(Localization.Get("任务目标: 撞毁树木 {0}棵 / {1}棵"), min, max);
                break;
            case EQuestEvent.KILL_POLICE_IN_WATER:
                mLabelDesc.text = string.Format(Localization.Get("任务目标: 引导警车掉入水中 {0}辆 / {1}辆"), min, max);
                break;
            case EQuestEvent.DELIVER_COUNT:
                mLabelDesc.text = string.Format(Localization.Get("任务目标: 接送货物 {0}次 / {1}次"), min, max);
                break;
        }
    }

    private UIGrid mGridLevel;

    private UILabel mLabelFraction;

    private UILabel mLabelGold;

    private UILabel mLabelGem;

    private UILabel mLabelText;

    private UILabel mLabelDesc;

    private UILabel mLabelHP;

    private UILabel mLabelQuestText;

    private UISlider mSliderHP;

    private UILabel mLabelSpeed;

    private UILabel mLabelGear;

    private GearboxTransmission mGearbox;

    private UIButton mButtonLeft;

    private UIButton mButtonRight;

    private UIButton mButtonEveryplay;

    private UIButton mButtonClose;

    private Transform mAnchorTop;

    private Transform mAnchorTopLeft;

    private Transform mAnchorTopRight;

    private Transform mAnchorBottom;

    private Transform mAnchorTopBotton;

    private Transform mAnchorBottomLeftBotton;

    private Transform mAnchorBottomRightBotton;

    private Transform mAnchorBottomBotton;

    /// <summary>
    /// Seconds of reverse before a held reverse turns into a full brake.
    /// </summary>
    private float mBackTime = 0.2f;

    private LocalPlayer mPlayer;

    private ItemControl mButtonItem0;

    private ItemControl mButtonItem1;

    private ItemControl mButtonItem2;

    private ItemControl mButtonItem3;

    private ItemControl mButtonItemCar;

    private Transform mLabelWanted;

    /// <summary>
    /// Held-left flag, written by the A key and the left button's press listener; mRight works the
    /// same way for D and the right button.
    /// </summary>
    private bool mLeft;

    private bool mRight;

    /// <summary>
    /// Forced reverse set through BindBack; Update treats it like holding both directions.
    /// </summary>
    private bool mBack;

    /// <summary>
    /// Time in seconds that reverse has been held continuously, compared with mBackTime.
    /// </summary>
    private float mCurBack;
}
