/*
 * Controls screen recording and the front camera overlay through the Everyplay plugin. Awake sets
 * the record and camera buttons from the plugin's current state and subscribes to its recording
 * and permission events, which flip the buttons as that state changes; OnDestroy removes those
 * handlers. Starting the camera goes through a permission step: without permission a click
 * requests it and sets startFaceCamWhenPermissionGranted, and the permission callback then starts
 * the session.
 */
using UnityEngine;

public class EveryplayWnd : BaseWindow
{
    /// <summary>
    /// Static, so it keeps its value across window instances; read once in Awake to pick the video
    /// button label.
    /// </summary>
    public static bool IsShare;

    /// <summary>
    /// Mirrors the last known camera permission; taken as granted whenever a session is already
    /// running when the window opens.
    /// </summary>
    private bool faceCamPermissionGranted;
    /// <summary>
    /// Pending request to start the camera once permission arrives; cleared only after a session is
    /// confirmed running, so a later callback tries again.
    /// </summary>
    private bool startFaceCamWhenPermissionGranted;

    private UILabel mLabelVideos;

    private Transform mButtonRecord;
    private Transform mButtonStopRecord;
    private Transform mButtonFaceOpenCam;
    private Transform mButtonFaceCloseCam;
    private Transform mButtonShare;
    private Transform mButtonVideos;

    public override void OnClickClose(GameObject sender)
    {
        Window<EveryplayWnd>.Close();
    }

    private void Awake()
    {
        mLabelVideos = transform.GetComponent<UILabel>("AnchorCenter/ButtonVideos/LabelVideos");

        mButtonRecord = transform.Find("AnchorCenter/ButtonRecord");
        mButtonStopRecord = transform.Find("AnchorCenter/ButtonStopRecord");
        mButtonFaceOpenCam = transform.Find("AnchorCenter/ButtonFaceOpenCam");
        mButtonFaceCloseCam = transform.Find("AnchorCenter/ButtonFaceCloseCam");
        mButtonShare = transform.Find("AnchorCenter/ButtonShare");
        mButtonVideos = transform.Find("AnchorCenter/ButtonVideos");

        mLabelVideos.text = !IsShare ? Localization.Get("分享") : Localization.Get("可分享");

        if (Everyplay.IsRecording())
        {
            NGUITools.SetActive(mButtonRecord.gameObject, false);
            NGUITools.SetActive(mButtonStopRecord.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(mButtonRecord.gameObject, true);
            NGUITools.SetActive(mButtonStopRecord.gameObject, false);
        }

        if (Everyplay.FaceCamIsSessionRunning())
        {
            faceCamPermissionGranted = true;
            NGUITools.SetActive(mButtonFaceOpenCam.gameObject, false);
            NGUITools.SetActive(mButtonFaceCloseCam.gameObject, true);
        }
        else
        {
            faceCamPermissionGranted = false;
            NGUITools.SetActive(mButtonFaceOpenCam.gameObject, true);
            NGUITools.SetActive(mButtonFaceCloseCam.gameObject, false);
        }

        // The events are static on the Everyplay class, so these subscriptions outlive this object
        // unless OnDestroy removes them.
        Everyplay.RecordingStarted += RecordingStartedDelegate;
        Everyplay.RecordingStopped += RecordingStoppedDelegate;
        Everyplay.FaceCamRecordingPermission += FaceCamRecordingPermissionDelegate;
    }

    private void OnDestroy()
    {
        // Removing the same method groups stops callbacks into a destroyed window's buttons.
        Everyplay.RecordingStarted -= RecordingStartedDelegate;
        Everyplay.RecordingStopped -= RecordingStoppedDelegate;
        Everyplay.FaceCamRecordingPermission -= FaceCamRecordingPermissionDelegate;
    }

    /// <summary>
    /// The record buttons are swapped here rather than in the click handlers, so they follow the
    /// plugin's reported state.
    /// </summary>
    private void RecordingStartedDelegate()
    {
        NGUITools.SetActive(mButtonRecord.gameObject, false);
        NGUITools.SetActive(mButtonStopRecord.gameObject, true);
    }

    private void RecordingStoppedDelegate()
    {
        NGUITools.SetActive(mButtonRecord.gameObject, true);
        NGUITools.SetActive(mButtonStopRecord.gameObject, false);
    }

    private void FaceCamRecordingPermissionDelegate(bool granted)
    {
        faceCamPermissionGranted = granted;

        if (startFaceCamWhenPermissionGranted)
        {
            // Shows the close button when permission is granted and the open button otherwise,
            // then attempts to start the session.
            NGUITools.SetActive(mButtonFaceOpenCam.gameObject, !granted);
            NGUITools.SetActive(mButtonFaceCloseCam.gameObject, granted);
            Everyplay.FaceCamStartSession();

            if (Everyplay.FaceCamIsSessionRunning())
            {
                startFaceCamWhenPermissionGranted = false;
            }
        }
    }

    private void OnClickButtonRecord(GameObject sender)
    {
        Everyplay.StartRecording();
    }

    private void OnClickButtonStopRecord(GameObject sender)
    {
        Everyplay.StopRecording();
    }

    private void OnClickButtonFaceOpenCam(GameObject sender)
    {
        if (faceCamPermissionGranted)
        {
            NGUITools.SetActive(mButtonFaceOpenCam.gameObject, false);
            NGUITools.SetActive(mButtonFaceCloseCam.gameObject, true);

            // Avoids starting a second session when one is already running.
            if (!Everyplay.FaceCamIsSessionRunning())
            {
                Everyplay.FaceCamStartSession();
            }
        }
        else
        {
            Everyplay.FaceCamRequestRecordingPermission();
            startFaceCamWhenPermissionGranted = true;
        }
    }

    private void OnClickButtonFaceCloseCam(GameObject sender)
    {
        // With permission known, swaps the buttons back and stops a running session.
        if (faceCamPermissionGranted)
        {
            NGUITools.SetActive(mButtonFaceOpenCam.gameObject, true);
            NGUITools.SetActive(mButtonFaceCloseCam.gameObject, false);

            if (Everyplay.FaceCamIsSessionRunning())
            {
                Everyplay.FaceCamStopSession();
            }
        }
        else
        {
            Everyplay.FaceCamRequestRecordingPermission();
            startFaceCamWhenPermissionGranted = true;
        }
    }

    private void OnClickButtonShare(GameObject sender)
    {
        Everyplay.Show();
    }

    private void OnClickButtonVideos(GameObject sender)
    {
        Everyplay.ShowSharingModal();
    }
}
