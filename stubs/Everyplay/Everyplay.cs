// Stand-in for the Everyplay recording service SDK (class Everyplay): keeps recording and face-cam state
// and raises the events the callers listen to. Nothing is recorded or shown.
using System;
using UnityEngine;

public static class Everyplay
{
    public static event Action RecordingStarted;
    public static event Action RecordingStopped;
    public static event Action<bool> FaceCamRecordingPermission;

    /// <summary>What IsRecordingSupported answers (a test may turn it off).</summary>
    public static bool RecordingSupported = true;
    /// <summary>What FaceCamRequestRecordingPermission grants.</summary>
    public static bool FaceCamPermissionAnswer = true;

    static bool sRecording;
    static bool sFaceCamRunning;
    static bool sFaceCamPermitted;

    // EngineDriver.Reset clears this state too.
    static Everyplay() { EngineDriver.OnReset += Reset; }

    /// <summary>Back to the first-launch state, listeners dropped.</summary>
    public static void Reset()
    {
        RecordingStarted = null;
        RecordingStopped = null;
        FaceCamRecordingPermission = null;
        sRecording = false;
        sFaceCamRunning = false;
        sFaceCamPermitted = false;
        RecordingSupported = true;
        FaceCamPermissionAnswer = true;
    }

    public static bool IsRecording() => sRecording;
    public static bool IsRecordingSupported() => RecordingSupported;
    public static bool FaceCamIsSessionRunning() => sFaceCamRunning;

    public static void StartRecording()
    {
        if (sRecording || !RecordingSupported) return;
        sRecording = true;
        RecordingStarted?.Invoke();
    }

    public static void StopRecording()
    {
        if (!sRecording) return;
        sRecording = false;
        RecordingStopped?.Invoke();
    }

    /// <summary>The answer comes on the next frame, as the SDK's message after its permission dialog does.</summary>
    public static void FaceCamRequestRecordingPermission()
    {
        new GameObject("EveryplayPermission").AddComponent<PermissionAnswer>();
    }

    sealed class PermissionAnswer : MonoBehaviour
    {
        void Update()
        {
            Destroy(gameObject);
            sFaceCamPermitted = FaceCamPermissionAnswer;
            FaceCamRecordingPermission?.Invoke(sFaceCamPermitted);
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
