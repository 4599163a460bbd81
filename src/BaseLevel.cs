/*
 * Handles the level lifecycle: Unity's Awake, Start and OnDestroy forward to the virtual OnAwake,
 * OnStart and OnExit hooks. Subclasses override these hooks and the empty Add methods to track a
 * run. OnFight marks the fight as started and turns the level clock on. After that, win and lose
 * turn the clock off and revive turns it back on.
 */
using UnityEngine;

public class BaseLevel : MonoBehaviour {
    public static BaseLevel Instance { get; private set; }

    protected int mLevelTime;
    protected bool mFight;
    protected bool mUpdateLevelTime;
    public bool UpdateLevelTime {
        get { return mUpdateLevelTime; }
    }
    public virtual void OnAwake() {
    }

    public virtual void OnStart() {
    }

    public virtual void OnLoadingFinished() {
    }

    public virtual void OnFight() {
        mFight = true;
        mUpdateLevelTime = true;
    }

    public virtual void OnWin() {
        // Before OnFight has run, mFight is false, so win, lose and revive leave the clock flag
        // untouched.
        if (mFight) {
            mUpdateLevelTime = false;
        }
    }

    public virtual void OnLose() {
        if (mFight) {
            mUpdateLevelTime = false;
        }
    }

    public virtual void OnRevive() {
        if (mFight) {
            mUpdateLevelTime = true;
        }
    }

    public virtual void OnDead(Unit unit) {
        // Only the local player's death ends the level as a loss; other units dying change nothing
        // here.
        if (unit.UnitType == EUnitType.LOCAL_PLAYER) {
            OnLose();
        }
    }

    public virtual void OnExit() {
    }

    public virtual void AddTime() {
        mLevelTime++;
    }

    public virtual void AddGold(int num) {
    }

    public virtual void AddPoliceCar() {
    }

    public virtual void AddSceneItem() {
    }

    public virtual void AddSceneGold() {
    }

    public virtual void AddTree() {
    }

    public virtual void AddWaterCar() {
    }

    public virtual void AddPeople() {
    }

    public virtual void ToPeople() {
    }

    private void Awake() {
        // Instance is assigned before OnAwake, so the overriding hooks already see it.
        Instance = this;

        OnAwake();
    }

    // Use this for initialization
    private void Start() {
        OnStart();
    }

    private void OnDestroy() {
        OnExit();
    }
}
