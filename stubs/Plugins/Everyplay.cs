// Stands in for the Everyplay recording SDK: recording, paused and face-cam flags; face-cam permission granted when asked.
using System;
using UnityEngine;

public static class Everyplay
{
    public static event Action<bool> FaceCamRecordingPermission;
    public static event Action RecordingStarted;
    public static event Action RecordingStopped;
    static bool recording, paused, faceCamPermission, faceCamSession;

    public static void FaceCamRequestRecordingPermission()
    {
        // Granted without asking here; Everyplay asks the user, who may refuse.
        faceCamPermission = true;
        Later.Run(() => FaceCamRecordingPermission?.Invoke(true));
    }

    public static void FaceCamStartSession() => faceCamSession = faceCamPermission;
    public static void FaceCamStopSession() => faceCamSession = false;
    public static bool FaceCamIsSessionRunning() => faceCamSession;
    public static void FaceCamSetAudioOnly(bool audioOnly) => Debug.Log("[Everyplay] face cam audio only " + audioOnly);
    public static void SetMaxRecordingMinutesLength(int minutes) => Debug.Log("[Everyplay] max recording minutes " + minutes);

    public static void StartRecording()
    {
        recording = true;
        paused = false;
        RecordingStarted?.Invoke();
    }

    public static void StopRecording()
    {
        if (!recording) return;
        recording = paused = false;
        RecordingStopped?.Invoke();
    }

    public static void PauseRecording() => paused = recording;
    public static void ResumeRecording() => paused = false;
    public static bool IsRecording() => recording;
    public static bool IsPaused() => paused;
    public static void Show() => Debug.Log("[Everyplay] Show");
    public static void PlayLastRecording() => Debug.Log("[Everyplay] PlayLastRecording");
    public static void ShowSharingModal() => Debug.Log("[Everyplay] ShowSharingModal");
}
