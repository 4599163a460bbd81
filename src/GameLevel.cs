/*
 * Tracks one run's score, money and counters, raises a difficulty level as the score grows, and
 * spawns pursuing units to match that level. A repeating one-second UpdateLevel tick works only
 * while the base clock flag is on. Each tick adds time and one point of score, and tops up each
 * unit type toward the counts in the current level's table row. AddFraction maps score to levels
 * through BindLevel, which loads that row and may respawn a flying unit. A separate delivery loop
 * runs AddPeople, then AddXZ as the player crosses tiles, then ToPeople to pay out.
 */
using UnityEngine;

public class GameLevel : BaseLevel {
    public static GameLevel Instance { get; private set; }

    /// <summary>
    /// Score; every gain goes through AddFraction so the level thresholds are checked.
    /// </summary>
    private int mFraction;
    public int Fraction {
        get { return mFraction; }
    }
    private int mMoney;
    public int Money {
        get { return mMoney; }
    }
    private int mLevel;
    public int Level {
        get { return mLevel; }
    }
    private int mQuestMoney;
    public int QuestMoney {
        get { return mQuestMoney; }
    }
    /// <summary>
    /// Delivery direction from 0 to 3, rolled in AddPeople and OnRevive and read by AddXZ.
    /// </summary>
    private int mDirection;
    public int Direction {
        get { return mDirection; }
    }
    private int mPoliceCar;
    public int PoliceCar {
        get { return mPoliceCar; }
    }
    private int mSceneItem;
    public int SceneItem {
        get { return mSceneItem; }
    }
    private int mSceneGold;
    public int SceneGold {
        get { return mSceneGold; }
    }
    private int mSceneTree;
    public int SceneTree {
        get { return mSceneTree; }
    }
    private int mWaterCar;
    public int WaterCar {
        get { return mWaterCar; }
    }
    private int mSceneGoods;
    public int SceneGoods {
        get { return mSceneGoods; }
    }
    private bool mPeople;
    public bool People {
        get { return mPeople; }
    }

    public static bool DoubleGold;

    /// <summary>
    /// Last tile coordinate seen by AddXZ; it is frozen while a delivery is open, so it stays the
    /// starting tile.
    /// </summary>
    private Int2 mXZ;
    private Transform mTarget;
    public Transform Target {
        get { return mTarget; }
        set { mTarget = value; }
    }
    private Transform mLookAt;

    /// <summary>
    /// Table row for the current level; it is null until BindLevel first succeeds, and UpdateLevel
    /// spawns nothing while it is null.
    /// </summary>
    private LevelBase mLevelBase;

    public override void OnAwake() {
        Instance = this;
        // Stored settings are applied on wake; PlayerPrefs.GetInt returns 0 for a missing key,
        // which gives the non-1 branch in SetMute and SetSave.
        SetMute(PlayerPrefs.GetInt("Mute"));
        SetSave(PlayerPrefs.GetInt("Save"));
        // Starts the one-second tick after a one-second delay; it keeps firing but does nothing
        // while the clock flag is off.
        InvokeRepeating("UpdateLevel", 1f, 1f);

        base.OnAwake();
    }

    public override void OnStart() {
        PoolUnitHelper.SpawnLocalPlayer(Singleton<PlayerDataManager>.Instance.Data.Role);

        base.OnStart();
    }

    public override void OnLoadingFinished() {
        XiaoMiGameSDK.AdmobRequest(1);

        base.OnLoadingFinished();
    }

    public override void OnFight() {
        // Only in the endless level, or in a quest whose current type is 21, the prefab is spawned
        // 60 units ahead of a living local player along its facing.
        if (EndlessLevel.Instance != null || (QuestLevel.Instance != null && QuestLevel.Instance.CurrentQuest.Type == 21)) {
            var localPlayer = Singleton<UnitManager>.Instance.LocalPlayer;
            if (localPlayer != null && localPlayer.UnitInfo != null && localPlayer.Dead == false) {
                PoolPrefabHelper.SpawnPrefab("Quan_ShangChe", localPlayer.Transform.position + localPlayer.Transform.rotation * Vector3.forward * 60, Quaternion.identity);
            }
        }

        base.OnFight();
    }

    public override void OnWin() {
        base.OnWin();
    }

    public override void OnLose() {
        base.OnLose();
    }

    public override void OnExit() {
        base.OnExit();
    }

    public override void OnDead(Unit unit) {
        // Deaths after the clock stops are ignored, including the local player's, so the base
        // OnDead does not run then.
        if (!mUpdateLevelTime) {
            return;
        }

        BindLevel(mLevel);

        base.OnDead(unit);
    }

    private void UpdateLevel() {
        if (!mUpdateLevelTime) {
            return;
        }

        AddTime();
        AddFraction(1);

        if (mLevelBase == null) {
            return;
        }

        var unitManager = Singleton<UnitManager>.Instance;
        // Each shortfall is the row's target count minus the live count. A positive shortfall
        // starts just one delayed spawn per type per tick, so a gap of three police cars takes at
        // least three ticks to fill.
        int policeCarNum = mLevelBase.PoliceCar - unitManager.PoliceCar.Count;
        int armoredCarNum = mLevelBase.ArmoredCar - unitManager.ArmoredCar.Count;
        int heavyArmoredCarNum = mLevelBase.HeavyArmoredCar - unitManager.HeavyArmoredCar.Count;
        int tankNum = mLevelBase.Tank - unitManager.Tank.Count;
        if (policeCarNum > 0) {
            StartCoroutine(AddUnit(1000, 1f));
        }

        if (armoredCarNum > 0) {
            StartCoroutine(AddUnit(1001, 1f));
        }

        if (heavyArmoredCarNum > 0) {
            StartCoroutine(AddUnit(1002, 1f));
        }

        if (tankNum > 0) {
            StartCoroutine(AddUnit(1003, 1f));
        }
    }

    public void AddFraction(int num) {
        if (!mUpdateLevelTime) {
            return;
        }

        // Thresholds are checked from lowest to highest and only ever raise the level, so one
        // large gain can pass several. For example, 50 points taking a score of 100 at level 4 to
        // 150 calls BindLevel(5) and then BindLevel(6).
        mFraction += num;
        if (mFraction > 1 && mLevel < 1) {
            BindLevel(1);
        }

        if (mFraction > 19 && mLevel < 2) {
            BindLevel(2);
        }

        if (mFraction > 39 && mLevel < 3) {
            BindLevel(3);
        }

        if (mFraction > 69 && mLevel < 4) {
            BindLevel(4);
        }

        if (mFraction > 109 && mLevel < 5) {
            BindLevel(5);
        }

        if (mFraction > 149 && mLevel < 6) {
            BindLevel(6);
        }

        if (mFraction > 169 && mLevel < 7) {
            BindLevel(7);
        }

        if (mFraction > 219 && mLevel < 8) {
            BindLevel(8);
        }

        if (mFraction > 269 && mLevel < 9) {
            BindLevel(9);
        }

        if (mFraction > 319 && mLevel < 10) {
            BindLevel(10);
        }

        if (Window<FightMainWnd>.Exist) {
            Window<FightMainWnd>.Instance.BindFraction(mFraction);
        }
    }

    private void BindLevel(int level) {
        // No level is set while police cars are hidden or before quest 5 is in the player's quest
        // list. mLevel then stays the same, and the next AddFraction tries again.
        if (MainScript.Instance != null && MainScript.Instance.HidePoliceCar) {
            return;
        }
        if (!Singleton<PlayerDataManager>.Instance.Data.Quest.Contains(5)) {
            return;
        }

        // Binding the current level again is a no-op, so the flying unit is not respawned.
        if (mLevel == level) {
            return;
        }

        mLevel = level;
        mLevelBase = Singleton<LevelBaseManager>.Instance.GetItem(level);

        if (Window<FightMainWnd>.Exist) {
            Window<FightMainWnd>.Instance.BindLevel(level);
        }

        // Fly is used as a unit id here. Any existing flying unit is marked dead, and a new one
        // spawns after 2 seconds, so each level change replaces it.
        if (mLevelBase.Fly > 0) {
            if (Singleton<UnitManager>.Instance.Fly == null) {
                StartCoroutine(AddUnit(mLevelBase.Fly, 2f));
            } else {
                Singleton<UnitManager>.Instance.Fly.SetIsDead(true);
                StartCoroutine(AddUnit(mLevelBase.Fly, 2f));
            }
        }
    }

    private System.Collections.IEnumerator AddUnit(int id, float time) {
        yield return new WaitForSeconds(time);

        // The player may have died during the wait, so the check comes after the delay.
        var localPlayer = Singleton<UnitManager>.Instance.LocalPlayer;
        if (localPlayer == null || localPlayer.UnitInfo == null || localPlayer.Dead) {
            yield break;
        }

        Vector3 respawn = GetRespawn();

        var unitBase = Singleton<UnitBaseManager>.Instance.GetItem(id);
        if (unitBase == null) {
            Debug.LogErrorFormat("AddUnit: 找不到表格数据UnitBase[{0}]", id);
            yield break;
        }

        // The prefab is loaded by its table path from Resources and instantiated directly rather
        // than taken from the pool.
        GameObject unitObject = Instantiate(Resources.Load<GameObject>(unitBase.Prefab)) as GameObject;
        UnitInfo unitInfo = unitObject.GetComponent<UnitInfo>();
        if (unitInfo == null) {
            yield break;
        }

        float dx = localPlayer.Transform.position.x - respawn.x;
        float dz = localPlayer.Transform.position.z - respawn.z;

        // Atan2(dx, dz) gives the yaw from +z toward +x, which matches Unity's Y rotation, so the
        // unit faces the player. For a player 10 units along +x, dx=10 and dz=0 give 90 degrees.
        float dir = Mathf.Atan2(dx, dz);

        // Height is forced to 0 whatever the respawn point's y is.
        unitInfo.transform.position = new Vector3(respawn.x, 0f, respawn.z);
        unitInfo.transform.eulerAngles = new Vector3(0f, dir * Mathf.Rad2Deg, 0f);

        unitInfo.OnSpawned();

        if (unitInfo.Unit.FollowAI != null) {
            unitInfo.Unit.FollowAI.BindTarget(localPlayer.Transform);
        }
    }

    public override void AddGold(int num) {
        mMoney += num;
        if (Window<FightMainWnd>.Exist) {
            // The display shows normal and quest money combined.
            Window<FightMainWnd>.Instance.BindMoney(mMoney + mQuestMoney);
        }

        base.AddGold(num);
    }

    public override void AddPoliceCar() {
        mPoliceCar++;

        base.AddPoliceCar();
    }

    public override void AddSceneItem() {
        mSceneItem++;

        base.AddSceneItem();
    }

    public void AddQuestMoney(int num) {
        mQuestMoney += num;
        if (Window<FightMainWnd>.Exist) {
            Window<FightMainWnd>.Instance.BindMoney(mMoney + mQuestMoney);
        }
    }

    public override void AddSceneGold() {
        mSceneGold++;

        base.AddSceneGold();
    }

    public override void AddTree() {
        mSceneTree++;

        base.AddTree();
    }

    public override void AddWaterCar() {
        mWaterCar++;

        base.AddWaterCar();
    }

    public override void AddPeople() {
        base.AddPeople();

        // Only one delivery is open at a time; a repeat call while one is open does nothing.
        if (mPeople) {
            return;
        }

        var localPlayer = Singleton<UnitManager>.Instance.LocalPlayer;
        if (localPlayer == null || localPlayer.UnitInfo == null || localPlayer.Dead) {
            return;
        }

        // Rolls a direction, spawns the marker at the origin and clears the target so that AddXZ
        // picks a new one.
        mDirection = Random.Range(0, 4);
        mLookAt = PoolPrefabHelper.SpawnPrefab("LookAt", Vector3.zero);
        mTarget = null;
        mPeople = true;
    }

    public override void ToPeople() {
        base.ToPeople();

        // Pays out only for an open delivery and a living player.
        if (!People) {
            return;
        }

        var localPlayer = Singleton<UnitManager>.Instance.LocalPlayer;
        if (localPlayer == null || localPlayer.UnitInfo == null || localPlayer.Dead) {
            return;
        }

        if (mLookAt != null) {
            PoolPrefabHelper.DespawnPrefab(mLookAt);
        }

        if (ProceduralWorld.Instance != null && ProceduralWorld.Instance.CurrentTilesInfo != null) {
            ProceduralWorld.Instance.CurrentTilesInfo.BindAddPoint();
        }

        // The reward comes from the first settings row. AddFraction(50) can raise the level by
        // several steps at once.
        int gold = Singleton<SettingManager>.Instance.GetAllItem()[0].GoodsGold;
        AddQuestMoney(gold);
        AddFraction(50);
        mSceneGoods++;

        if (localPlayer.UnitInfo.UnitNameBox != null) {
            localPlayer.UnitInfo.UnitNameBox.OnInfoPopup(string.Format("{0}+{1}", Localization.Get("金币"), gold), Color.yellow, 2f);
        }

        // Clearing both fields closes the delivery, so AddPeople can open the next one and AddXZ
        // resumes updating mXZ.
        mTarget = null;
        mPeople = false;
    }

    public void AddXZ(Int2 xz) {
        // While there is no target, one is chosen on the first tile exactly 3 tiles from the start
        // along the rolled direction: 0 is +y, 1 is -y, 2 is -x and 3 is +x. The other axis is not
        // checked; with start (5,5) and direction 0, entering (7,8) picks a target.
        if (mTarget == null) {
            switch (mDirection) {
                case 0:
                    if (mXZ.y + 3 == xz.y) {
                        CreateToPoint(xz);
                    }
                    break;
                case 1:
                    if (mXZ.y - 3 == xz.y) {
                        CreateToPoint(xz);
                    }
                    break;
                case 2:
                    if (mXZ.x - 3 == xz.x) {
                        CreateToPoint(xz);
                    }
                    break;
                case 3:
                    if (mXZ.x + 3 == xz.x) {
                        CreateToPoint(xz);
                    }
                    break;
            }
        }

        if (!mPeople) {
            mXZ = xz;
        }
    }

    private void CreateToPoint(Int2 xz) {
        if (ProceduralWorld.Instance != null) {
            ProceduralWorld.ProceduralTile tile = ProceduralWorld.Instance.TilesExise(xz);
            // Without a loaded tile or its info component, the target stays null and the next
            // AddXZ call tries again.
            if (tile == null || tile.prefab == null) {
                return;
            }

            ProceduralTilesInfo info = tile.prefab.GetComponent<ProceduralTilesInfo>();
            if (info == null) {
                return;
            }

            mTarget = info.BindToPoint();
        }
    }

    public Vector3 GetRespawn() {
        Vector3 dest = Vector3.zero;
        var localPlayer = Singleton<UnitManager>.Instance.LocalPlayer;
        if (localPlayer == null || localPlayer.UnitInfo == null || localPlayer.Dead) {
            // Returns the origin when there is no living local player.
            return dest;
        }

        if (ProceduralWorld.Instance == null || ProceduralWorld.Instance.CurrentTilesInfo == null) {
            // Without current tile info, picks one of four sides at random and offsets the
            // player's position by 20 to 30 units along that axis.
            int side = Random.Range(0, 4);
            Vector3 offset = Vector3.zero;
            if (side == 0) {
                offset = new Vector3(Random.Range(20, 30), 0, 0);
            } else if (side == 1) {
                offset = new Vector3(Random.Range(-20, -30), 0, 0);
            } else if (side == 2) {
                offset = new Vector3(0, 0, Random.Range(20, 30));
            } else if (side == 3) {
                offset = new Vector3(0, 0, Random.Range(-20, -30));
            }
            dest = localPlayer.Transform.position + offset;
        } else {
            // Otherwise it prefers respawn points more than 25 units from the player. When none is
            // that far, it falls back to any point of the tile.
            var points = new System.Collections.Generic.List<Transform>();
            for (int i = 0; i < ProceduralWorld.Instance.CurrentTilesInfo.RespawnPoint.Length; i++) {
                if (Vector3.Distance(localPlayer.Transform.position, ProceduralWorld.Instance.CurrentTilesInfo.RespawnPoint[i].position) > 25) {
                    points.Add(ProceduralWorld.Instance.CurrentTilesInfo.RespawnPoint[i]);
                }
            }

            if (points.Count > 0) {
                dest = points[Random.Range(0, points.Count)].position;
            } else {
                dest = ProceduralWorld.Instance.CurrentTilesInfo.RespawnPoint[Random.Range(0, ProceduralWorld.Instance.CurrentTilesInfo.RespawnPoint.Length)].position;

            }
        }

        return dest;
    }

    public void SetMute(int state) {
        PlayerPrefs.SetInt("Mute", state);
        // State 1 sets the mixer's Pitch parameter to 0; any other value sets it to 1.
        MainScript.Instance.AudioMixers.SetFloat("Pitch", state == 1 ? 0 : 1);
    }

    public void SetSave(int state) {
        PlayerPrefs.SetInt("Save", state);
        var dirLight = GameObject.Find("Directional light").GetComponent<Light>();
        if (dirLight != null) {
            // State 1 turns shadows off; any other value uses hard shadows.
            dirLight.shadows = state == 1 ? LightShadows.None : LightShadows.Hard;
        }
    }

    public override void OnRevive() {
        // A revive rerolls the delivery direction before the base call restarts the clock.
        mDirection = Random.Range(0, 4);

        base.OnRevive();
    }
}
