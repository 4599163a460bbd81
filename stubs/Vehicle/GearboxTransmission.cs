// Stand-in for the vehicle-physics package's GearboxTransmission: its gear follows the speed of the
// VehicleParent above it (0 reverse, 1 neutral at rest, 2 and up forward gears).
using System;
using UnityEngine;

public class GearboxTransmission : MonoBehaviour
{
    public int currentGear = 1;
    /// <summary>Number of forward gears, spread evenly up to the top speed.</summary>
    const int ForwardGears = 5;

    VehicleParent mVehicle;

    void FixedUpdate()
    {
        if (mVehicle == null) mVehicle = GetComponentInParent<VehicleParent>();
        if (mVehicle == null) return;
        float speed = mVehicle.localVelocity;
        if (speed < -0.5f) currentGear = 0;
        else if (speed < 0.5f) currentGear = 1;
        else
        {
            float step = VehicleParent.TopSpeed / ForwardGears;
            currentGear = 2 + Math.Min(ForwardGears - 1, (int)(speed / step));
        }
    }
}
