/*
 * Marker that hovers at height 8 over the local player and turns smoothly about Y toward the
 * level's Target, or, with no Target, toward a point 10 units from the player along the level's
 * Direction. It stays idle until OnSpawned finds a living local player to follow.
 */
using UnityEngine;

public class LookAt : MonoBehaviour
{
    private Transform mTrans;
    private Transform mTarget;

    /// <summary>
    /// Heading in radians from Atan2(dx, dz), so 0 faces +Z and pi/2 faces +X.
    /// </summary>
    private float mDir;

    private void Start()
    {
        mTrans = transform;
    }

    private void FixedUpdate()
    {
        if (mTarget == null)
        {
            return;
        }

        mTrans.position = new Vector3(mTarget.position.x, 8f, mTarget.position.z);

        if (GameLevel.Instance == null)
        {
            return;
        }

        GameLevel level = GameLevel.Instance;
        if (level.Target == null)
        {
            Vector3 dir = Vector3.zero;
            int direction = GameLevel.Instance.Direction;
            // Values 0 to 3 select forward, back, left and right; any other value keeps dir at the
            // world origin.
            switch (direction)
            {
                case 0:
                    dir = mTarget.position + Vector3.forward * 10f;
                    break;
                case 1:
                    dir = mTarget.position + Vector3.forward * -10f;
                    break;
                case 2:
                    dir = mTarget.position + Vector3.left * 10f;
                    break;
                case 3:
                    dir = mTarget.position + Vector3.left * -10f;
                    break;
            }

            float x = dir.x - mTrans.position.x;
            float y = dir.z - mTrans.position.z;

            mDir = Mathf.Atan2(x, y);
        }
        else
        {
            float x = level.Target.position.x - mTrans.position.x;
            float y = level.Target.position.z - mTrans.position.z;

            mDir = Mathf.Atan2(x, y);
        }
        Quaternion qua = Quaternion.Euler(new Vector3(0f, mDir * Mathf.Rad2Deg, 0f));
        // Keeps only the current yaw and slerps toward the heading by deltaTime*4; at a 0.02 s
        // step that closes 8% of the remaining angle each step.
        mTrans.rotation = Quaternion.Slerp(Quaternion.Euler(new Vector3(0f, mTrans.eulerAngles.y, 0f)), qua, Time.deltaTime * 4f);
    }

    public void OnSpawned()
    {
        LocalPlayer localPlayer = Singleton<UnitManager>.Instance.LocalPlayer;
        if (localPlayer == null || localPlayer.UnitInfo == null || localPlayer.Dead)
        {
            return;
        }
        mTarget = localPlayer.Transform;
    }

    public void OnDespawned()
    {
    }
}
