// Stand-in for the vehicle-physics package's FollowAI: while enabled, it steers the VehicleParent on the
// same object toward its target and drives at it.
using System;
using UnityEngine;

public class FollowAI : MonoBehaviour
{
    /// <summary>Angle off the target, in degrees, at which the steering is full.</summary>
    const float FullSteerAngle = 30f;

    Transform target;

    VehicleParent mVehicle;

    public void BindTarget(Transform t) { target = t; }

    void FixedUpdate()
    {
        if (mVehicle == null) mVehicle = GetComponent<VehicleParent>();
        if (mVehicle == null) return;
        if (target == null)
        {
            mVehicle.SetAccel(0);
            mVehicle.SetSteer(0);
            return;
        }
        Vector3 local = Quaternion.Inverse(transform.rotation) * (target.position - transform.position);
        float angle = (float)(Math.Atan2(local.x, local.z) * Mathf.Rad2Deg);
        mVehicle.SetSteer(Mathf.Clamp(angle / FullSteerAngle, -1f, 1f));
        mVehicle.SetAccel(1f);
        mVehicle.SetBrake(0f);
    }
}
