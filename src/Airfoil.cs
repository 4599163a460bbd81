/*
 * Spins its transform about its own up axis at 1000 degrees per second, advanced each physics
 * step.
 */
using UnityEngine;

public class Airfoil : MonoBehaviour
{
    private Transform mTrans;

    private void Start()
    {
        mTrans = transform;
    }

    private void FixedUpdate()
    {
        mTrans.Rotate(Vector3.up * 1000f * Time.fixedDeltaTime, Space.Self);
    }
}
