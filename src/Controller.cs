/*
 * Makes the camera on the "CameraControl" object follow this unit with smoothing, and eases its
 * orthographic size between fovMin and fovMax depending on game state.
 */
using UnityEngine;

/// <summary>
/// 移动
/// </summary>
public class Controller : MonoBehaviour
{
	/// <summary>
	/// 相机平滑速度
	/// </summary>
	public float cameraSpeed = 5f;
	/// <summary>
	/// 相机大小平滑速度
	/// </summary>
	public float fovSpeed = 1f;
	/// <summary>
	/// 相机大小
	/// </summary>
	public int fovMin = 10;
	/// <summary>
	/// 相机大小
	/// </summary>
	public int fovMax = 20;
	/// <summary>
	/// 相机偏移
	/// </summary>
	public Vector3 cameraPosition = new Vector3(0f, 6f, -6f);
	/// <summary>
	/// 相机偏移
	/// </summary>
	public Vector3 cameraLookAtOffset = new Vector3(0, 0, 0);

	private Transform mTrans;
	private Camera mCamera;
	private Vector3 mPos;

	private UnitInfo mUnitInfo;

	private bool mState;

	public void BindState(bool state)
	{
		// Read in FixedUpdate: a true value holds the camera zoomed in at fovMin.
		mState = state;
	}

	void Start()
	{
		mTrans = transform;
		mPos = mTrans.position;

        mCamera = GameObject.Find("CameraControl").GetComponent<Camera>();
		mUnitInfo = GetComponent<UnitInfo>();
	}
	
	void FixedUpdate()
	{
		if(mCamera == null || mUnitInfo == null || mUnitInfo.Unit.Dead)
		{
			return;
		}

		float deltaTime = Time.fixedDeltaTime;
		// The Lerp factor is deltaTime * cameraSpeed: 0.02 × 5 = 0.1, so the tracked point covers
		// 10% of the remaining distance on each fixed step.
		mPos = Vector3.Lerp(mPos, mTrans.position, deltaTime * cameraSpeed);
		mCamera.transform.position = mPos + cameraPosition;
		mCamera.transform.LookAt(mPos + cameraLookAtOffset);

		// Zooms in when the bound state is set, when the fight window's Back flag is set, or when
		// level time has stopped updating. Otherwise it zooms out to fovMax.
		if(mState || (Window<FightMainWnd>.Exist && Window<FightMainWnd>.Instance.Back) || (GameLevel.Instance != null && !GameLevel.Instance.UpdateLevelTime))
		{
			mCamera.orthographicSize = Mathf.Lerp(mCamera.orthographicSize, fovMin, deltaTime * fovSpeed);
		}
		else
		{
			mCamera.orthographicSize = Mathf.Lerp(mCamera.orthographicSize, fovMax, deltaTime * fovSpeed);
		}
	}
}
