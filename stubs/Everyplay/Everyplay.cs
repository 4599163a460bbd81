// Stand-in for the Everyplay recording service SDK (class Everyplay): keeps recording and face-cam state
// and raises the events the callers listen to. Nothing is recorded or shown.
using System;
using UnityEngine;

public static class Everyplay
{
    public static event Action RecordingStarted;
    public static event Action RecordingStopped;
    public static event Action<bool> FaceCamRecordingPermission;

    static bool sRecording;
    static bool sFaceCamRunning;
    static bool sFaceCamPermitted;

    // EngineDriver.Reset clears this state too.
    static Everyplay() { EngineDriver.OnReset += Reset; }

    /// <summary>Back to the first-launch state, listeners dropped.</summary>
    static void Reset()
    {
        RecordingStarted = null;
        RecordingStopped = null;
        FaceCamRecordingPermission = null;
        sRecording = false;
        sFaceCamRunning = false;
        sFaceCamPermitted = false;
    }

    public static bool IsRecording() => sRecording;
    public static bool IsRecordingSupported() => true;
    public static bool FaceCamIsSessionRunning() => sFaceCamRunning;

    public static void StartRecording()
    {
        if (sRecording) return;
        sRecording = true;
        RecordingStarted?.Invoke();
    }

    public static void StopRecording()
    {
        if (!sRecording) return;
        sRecording = false;
        RecordingStopped?.Invoke();
    }

    /// <summary>Permission is granted on the next frame, as the SDK's message after its permission dialog comes.</summary>
    public static void FaceCamRequestRecordingPermission()
    {
        new GameObject("EveryplayPermission").AddComponent<PermissionAnswer>();
    }

    sealed class PermissionAnswer : MonoBehaviour
    {
        void Update()
        {
            Destroy(gameObject);
            sFaceCamPermitted = true;
            FaceCamRecordingPermission?.Invoke(true);
        }
    }

    /// <summary>Starts the face-cam session once permission was granted.</summary>
    public static void FaceCamStartSession()
    {
        if (sFaceCamPermitted) sFaceCamRunning = true;
    }

    public static void FaceCamStopSession() { sFaceCamRunning = false; }

    public static void Show() => Debug.Log("Everyplay.Show");
    public static void ShowSharingModal() => Debug.Log("Everyplay.ShowSharingModal");
}
