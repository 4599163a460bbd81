/*
 * Moves a Rigidbody vehicle from the first to the second transform of a bound list. Bind puts it
 * on waypoint 0 and lets FixedUpdate drive it until it is within 0.3 of waypoint 1. Touching a
 * Player stops it; a tanker also explodes once, pushing and hurting nearby units and turning
 * black, while OnSpawned and OnDespawned restore its colour and flags for reuse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class MoveToPoints : MonoBehaviour
{
    public float Speed;

    public float Delay;

    public bool Tanker;

    private List<Transform> mWaypoints = new List<Transform>();

    /// <summary>
    /// Starts true, so FixedUpdate does nothing until Bind runs.
    /// </summary>
    private bool mStop = true;

    private Rigidbody mRigidbody;

    /// <summary>
    /// Set after a tanker explodes, so it explodes at most once per spawn.
    /// </summary>
    private bool mBoom;

    public void Bind(List<Transform> list)
    {
        mWaypoints = list;
        mRigidbody = transform.GetComponent<Rigidbody>();
        // Integer Range excludes its maximum: Delay is 0 to 4 and Speed 5 to 9 units per second.
        Delay = UnityEngine.Random.Range(0, 5);
        Speed = UnityEngine.Random.Range(5, 10);
        // The list needs at least two entries: index 0 gives the start pose, index 1 the
        // destination.
        transform.position = mWaypoints[0].position;
        transform.rotation = mWaypoints[0].rotation;
        mStop = false;
    }

    public void OnSpawned()
    {
        if (Tanker)
        {
            MeshRenderer mr = transform.GetComponentInChildren<MeshRenderer>();
            foreach (Material material in mr.materials)
            {
                material.color = Color.white;
            }
        }
    }

    public void OnDespawned()
    {
        mBoom = false;
        mStop = true;
    }

    private void FixedUpdate()
    {
        if (mStop)
        {
            return;
        }

        if (Vector3.Distance(transform.position, mWaypoints[1].position) < 0.3f)
        {
            mStop = true;
            return;
        }

        Vector3 dir = mWaypoints[1].position - transform.position;
        // Steps Speed * fixedDeltaTime straight toward waypoint 1, e.g. 0.16 units per step at
        // speed 8 and a 0.02 s step.
        mRigidbody.MovePosition(transform.position + dir.normalized * Speed * Time.fixedDeltaTime);
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (!collision.transform.CompareTag("Player"))
        {
            return;
        }

        mStop = true;
        mRigidbody.velocity = Vector3.zero;
        mRigidbody.angularVelocity = Vector3.zero;

        if (!Tanker || mBoom)
        {
            return;
        }

        // Only a Player object with a UnitInfo above it sets the tanker off.
        UnitInfo unitInfo = collision.transform.GetComponentInParent<UnitInfo>();
        if (unitInfo == null)
        {
            return;
        }

        Transform bombFx = PoolPrefabHelper.SpawnPrefab("Fx_Fire_Bomb", transform.position);
        PoolPrefabHelper.DespawnPrefab(bombFx, 3f);

        Vector3 position = transform.position;
        // Mask 4096 is bit 12 alone, so only colliders on that layer within 5 units are affected.
        Collider[] cols = Physics.OverlapSphere(position, 5f, 4096);
        foreach (Collider col in cols)
        {
            Rigidbody rb = col.GetComponentInParent<Rigidbody>();
            if (rb != null)
            {
                rb.AddExplosionForce(3000f, position, 8f, 30f);
            }

            UnitInfo unit = col.GetComponentInParent<UnitInfo>();
            if (unit != null)
            {
                // Applies 50 damage to every unit found, once per collider, so a unit with several
                // colliders takes it repeatedly.
                unit.Unit.Hurt(50);
            }
        }

        MeshRenderer mr = transform.GetComponentInChildren<MeshRenderer>();
        foreach (Material material in mr.materials)
        {
            material.color = Color.black;
        }

        mBoom = true;
    }
}
