// Stand-in for the vehicle-physics package's VehicleParent: a plain car. Each fixed step the inputs
// (throttle, brake, steer, e-brake) set the body's speed along its forward direction and turn it about
// the up axis while it moves; the Rigidbody then carries it. A car stops against another vehicle it has run into.
// A car thrown up (e.g. by an explosion) has no wheel on the ground: it flies on and falls under gravity (only
// here: the engine has none) until it is back at the height it took off from.
using System;
using UnityEngine;

public class VehicleParent : MonoBehaviour
{
    /// <summary>Forward top speed in units per second (reverse reaches a third of it).</summary>
    internal const float TopSpeed = 30f;
    /// <summary>Throttle gain in units/s² (top speed in about two seconds).</summary>
    const float Acceleration = 15f;
    /// <summary>Slowing in units/s² when braking against the motion.</summary>
    const float BrakeDeceleration = 30f;
    /// <summary>Slowing in units/s² with no input.</summary>
    const float CoastDeceleration = 4f;
    /// <summary>Turn rate in degrees per second at full steer and at least MinTurnSpeed.</summary>
    const float TurnRate = 90f;
    const float MinTurnSpeed = 5f;
    /// <summary>How fast sideways motion dies out (per second).</summary>
    const float SlipDamping = 3f;
    /// <summary>Downward acceleration in units/s² while the car is off the ground.</summary>
    const float Gravity = 9.81f;

    /// <summary>Current speed (magnitude of the velocity).</summary>
    public float velMag;
    /// <summary>Signed speed along the body's forward direction (negative when reversing).</summary>
    public float localVelocity;
    public int groundedWheels = 4;

    float accelInput;
    float brakeInput;
    float steerInput;
    float ebrakeInput;
    Rigidbody mBody;
    bool mFlying;
    float mGroundY;

    public void SetAccel(float f) { accelInput = Mathf.Clamp(f, -1f, 1f); }
    public void SetBrake(float f) { brakeInput = Mathf.Clamp01(f); }
    public void SetSteer(float f) { steerInput = Mathf.Clamp(f, -1f, 1f); }
    public void SetEbrake(float f) { ebrakeInput = Mathf.Clamp01(f); }

    void FixedUpdate()
    {
        if (mBody == null) mBody = GetComponent<Rigidbody>();
        float dt = Time.fixedDeltaTime;
        Vector3 forward = transform.rotation * Vector3.forward;
        if (mBody != null && !mBody.isKinematic && !mFlying && mBody.velocity.y > 0f)
        {
            mFlying = true;
            mGroundY = transform.position.y;
        }
        if (mFlying)
        {
            Vector3 v = mBody.velocity;
            v.y -= Gravity * dt;
            groundedWheels = 0;
            if (transform.position.y + v.y * dt <= mGroundY)
            {
                transform.position = new Vector3(transform.position.x, mGroundY, transform.position.z);
                v.y = 0f;
                groundedWheels = 4;
                mFlying = false;
            }
            mBody.velocity = v;
            localVelocity = Vector3.Dot(v, forward);
            velMag = v.magnitude;
            return;
        }
        float speed = mBody != null ? Vector3.Dot(mBody.velocity, forward) : localVelocity;
        // Sideways motion (e.g. from a blast) is worn away by the tyres' grip.
        Vector3 slip = mBody != null ? (mBody.velocity - forward * speed) * Mathf.Clamp01(1f - SlipDamping * dt) : Vector3.zero;

        // A negative throttle reverses; the brake slows toward rest and holds there.
        float drive = accelInput > 0 ? Mathf.Max(0f, accelInput - brakeInput) : accelInput;
        float target = drive >= 0 ? drive * TopSpeed : drive * TopSpeed / 3f;
        float rate;
        if (ebrakeInput > 0) { target = 0; rate = BrakeDeceleration * ebrakeInput; }
        else if (drive == 0) rate = brakeInput > 0 ? BrakeDeceleration * brakeInput : CoastDeceleration;
        else if (speed * target < 0 || Math.Abs(target) < Math.Abs(speed)) rate = BrakeDeceleration;
        else rate = Acceleration;
        speed = Mathf.MoveTowards(speed, target, rate * dt);
        // The engine has no solver: a car that has run into another vehicle stops against it.
        if (speed != 0 && Blocked(forward * Math.Sign(speed))) speed = 0;

        // Turning needs motion; it reverses direction when going backwards.
        float grip = Mathf.Clamp01(Math.Abs(speed) / MinTurnSpeed) * Math.Sign(speed);
        float yaw = steerInput * TurnRate * grip * dt;
        if (yaw != 0)
        {
            transform.rotation = Quaternion.AngleAxis(yaw, Vector3.up) * transform.rotation;
            forward = transform.rotation * Vector3.forward;
        }

        localVelocity = speed;
        if (mBody != null && !mBody.isKinematic)
        {
            mBody.velocity = forward * speed + slip;
            velMag = mBody.velocity.magnitude;
        }
        else if (mBody == null)
        {
            transform.position += forward * speed * dt;
            velMag = Math.Abs(speed);
        }
        else
        {
            velMag = 0;
        }
    }

    /// <summary>Whether a body of this car overlaps another vehicle's body lying in the direction of motion.</summary>
    bool Blocked(Vector3 dir)
    {
        foreach (Collider mine in GetComponentsInChildren<Collider>())
        {
            if (mine.isTrigger || !mine.enabled) continue;
            Bounds b = mine.bounds;
            foreach (Collider other in Physics.OverlapSphere(b.center, b.extents.magnitude))
            {
                if (other.isTrigger || !b.Intersects(other.bounds)) continue;
                VehicleParent car = other.GetComponentInParent<VehicleParent>();
                if (car != null && car != this && Vector3.Dot(other.bounds.center - b.center, dir) > 0) return true;
            }
        }
        return false;
    }
}
