/*
 * Applies per-physics-step vehicle rules: the unit dies on falling below a height or straying too
 * far from the local player, and takes 50 damage after too long with fewer than two grounded
 * wheels. For the local player, a catch timer counts down while it moves slowly beside a live
 * police unit, and a level loss fires at zero. Collisions deal damage, throttled by a cooldown
 * that FixedUpdate drains.
 */
using UnityEngine;

public class VehicleDebug : MonoBehaviour
{
    private UnitInfo mUnitInfo;
    private Unit mLocalPlayer;
    private VehicleParent mVehicleParent;
    /// <summary>
    /// Collision cooldown in seconds; OnCollisionEnter ignores contacts until this reaches zero.
    /// </summary>
    private float hitTime;
    private float groundTime;
    private float mphTime;
    public float fallLimit = -10;
    public float fallDistance = 100;
    public float collisionTimeGap = 0.5f;
    public float groundTimeGap = 0.2f;
    public float mphTimeGap = 3;
    public float minMPH = 20;
    public float radius = 1.5f;

    void Start()
    {
        mUnitInfo = transform.GetComponent<UnitInfo>();
        mLocalPlayer = Singleton<UnitManager>.Instance.LocalPlayer;
        mVehicleParent = GetComponent<VehicleParent>();
        // Timers start full, so collisions in the first collisionTimeGap seconds deal no damage.
        hitTime = collisionTimeGap;
        groundTime = groundTimeGap;
        mphTime = mphTimeGap;
    }

    void FixedUpdate()
    {
        if (mUnitInfo != null && !mUnitInfo.Unit.Dead && mLocalPlayer != null && !mLocalPlayer.Dead)
        {
            if (transform.position.y < fallLimit || Vector3.Distance(transform.position, mLocalPlayer.Transform.position) > fallDistance)
            {
                mUnitInfo.Unit.SetIsDead(true);
                FightLoseWnd.StateDead = 2;
                return;
            }
        }

        hitTime = Mathf.Max(0, hitTime - Time.fixedDeltaTime);

        // With groundTimeGap 0.2 and a 0.02 s fixed step, ten consecutive steps on fewer than two
        // wheels deal 50 damage, then the countdown restarts.
        if (mVehicleParent.groundedWheels < 2)
        {
            groundTime = Mathf.Max(0, groundTime - Time.fixedDeltaTime);
            if (groundTime == 0)
            {
                groundTime = groundTimeGap;
                mUnitInfo.Unit.Hurt(50);
            }
        }
        else
        {
            groundTime = groundTimeGap;
        }

        if (mUnitInfo.UnitType == EUnitType.LOCAL_PLAYER)
        {
            Collider[] cols;

            if (GameLevel.Instance != null && GameLevel.Instance.UpdateLevelTime && !mUnitInfo.Unit.God && !mUnitInfo.Unit.Dead && mVehicleParent.velMag * 2.23694f < minMPH)
            {
                cols = Physics.OverlapSphere(transform.position, radius, 1 << 12);
                foreach (var col in cols)
                {
                    if (col.transform.CompareTag("Player"))
                    {
                        var unitInfo = col.GetComponentInParent<UnitInfo>();
                        if (unitInfo != null && !unitInfo.Unit.Dead && unitInfo.UnitType == EUnitType.POLICE)
                        {
                            // The break lowers the timer at most once per step, however many
                            // police overlap.
                            mphTime = Mathf.Max(0, mphTime - Time.fixedDeltaTime);
                            break;
                        }
                    }
                }

                if (mphTime == 0)
                {
                    mphTime = mphTimeGap;
                    FightLoseWnd.StateDead = 0;
                    GameLevel.Instance.OnLose();
                }
            }
            else
            {
                mphTime = mphTimeGap;
            }

            // Runs every step so the display also shows the reset value.
            mUnitInfo.UnitNameBox.SetCatch(mphTime, mphTimeGap);
        }
    }

    void OnCollisionEnter(Collision col)
    {
        if(hitTime != 0)
        {
            return;
        }

        if (mUnitInfo == null || mUnitInfo.Unit.Dead)
        {
            return;
        }

        if (col.gameObject.layer == 11 || col.gameObject.layer == 13)
        {
            return;
        }

        hitTime = collisionTimeGap;

        var otherUnit = col.transform.GetComponentInParent<UnitInfo>();
        if(otherUnit == null || otherUnit.UnitType != EUnitType.POLICE)
        {
            // Integer Random.Range excludes its upper bound, giving 20 to 99 damage.
            mUnitInfo.Unit.Hurt(Random.Range(20, 100));
            return;
        }
        
        // A negative attack value clamps to zero damage.
        mUnitInfo.Unit.Hurt(Mathf.Max(0, otherUnit.Unit.GetAttrib(EPA.ATTACK)));
    }

    private void OnDrawGizmosSelected()
    {
        GizmosExtra.DrawWireCylinder(transform.position + Vector3.up, Vector3.up, radius, 2);
    }
}
