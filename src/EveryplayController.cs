/*
 * Wraps the Everyplay recording and face-camera calls. Awake subscribes the permission and
 * recording handlers, and OnDestroy removes them. A face-cam request made before permission is
 * granted asks for permission and sets a pending flag. FaceCamRecordingPermission acts on that
 * flag when the answer arrives. The static methods pass straight through to Everyplay and need no
 * instance.
 */
using UnityEngine;

public class EveryplayController : MonoBehaviour
{
	private bool startFaceCamWhenPermissionGranted = false;
	/// <summary>
	/// Holds the last permission answer. It starts false, so the first EveryplayFaceCamRequest
	/// always asks for permission.
	/// </summary>
	private bool faceCamPermissionGranted = false;

	void Awake()
	{
		EveryplayFaceCamInit();
	}

	/// <summary>
	/// Removes the handlers added in Awake, so the static events stop calling into a destroyed
	/// component.
	/// </summary>
	void OnDestroy()
	{
		Everyplay.FaceCamRecordingPermission -= FaceCamRecordingPermission;
		Everyplay.RecordingStarted -= RecordingStarted;
		Everyplay.RecordingStopped -= RecordingStopped;
	}

	void EveryplayFaceCamInit()
	{
		Everyplay.FaceCamRecordingPermission += FaceCamRecordingPermission;
		Everyplay.RecordingStarted += RecordingStarted;
		Everyplay.RecordingStopped += RecordingStopped;
	}

	/// <summary>
	/// Called on every permission answer. A start deferred by EveryplayFaceCamRequest is retried
	/// here once permission is granted, and the pending flag clears only once a session is
	/// actually running.
	/// </summary>
	void FaceCamRecordingPermission(bool granted)
	{
		faceCamPermissionGranted = granted;
		if (startFaceCamWhenPermissionGranted && granted)
		{
			Everyplay.FaceCamStartSession();
			if (Everyplay.FaceCamIsSessionRunning())
			{
				startFaceCamWhenPermissionGranted = false;
			}
		}
	}

	/// <summary>
	/// With isStream true it starts a session if none is running, applying isAudioOnly first. With
	/// false it stops a running session. Without permission it only asks and marks the request
	/// pending. A later grant then starts a session even if this call passed isStream false.
	/// </summary>
	public void EveryplayFaceCamRequest(bool isStream, bool isAudioOnly = false)
	{
		if (faceCamPermissionGranted)
		{
			if (isStream)
			{
				if (!Everyplay.FaceCamIsSessionRunning())
				{
					Everyplay.FaceCamSetAudioOnly(isAudioOnly);
					Everyplay.FaceCamStartSession();
				}
			}
			else
			{
				if (Everyplay.FaceCamIsSessionRunning())
				{
					Everyplay.FaceCamStopSession();
				}
			}
		}
		else
		{
			Everyplay.FaceCamRequestRecordingPermission();
			startFaceCamWhenPermissionGranted = true;
		}
	}

	static public void EveryplayShowMenu()
	{
		Everyplay.Show();
	}

	public static void EveryplayStartRecording()
	{
		// Caps each recording at five minutes before starting it.
		Everyplay.SetMaxRecordingMinutesLength(5);
		Everyplay.StartRecording();
	}

	public static void EveryplayStopRecording()
	{
		Everyplay.StopRecording();
	}

	public static void EveryplayPauseRecording()
	{
		Everyplay.PauseRecording();
	}

	public static void EveryplayResumeRecording()
	{
		Everyplay.ResumeRecording();
	}

	public static bool EveryplayIsRecording()
	{
		return Everyplay.IsRecording();
	}

	public static bool EveryplayIsPaused()
	{
		return Everyplay.IsPaused();
	}

	public static void EveryplayEditVideo()
	{
		Everyplay.PlayLastRecording();
	}

	void EveryplayShareVideo()
	{
		Everyplay.ShowSharingModal();
	}

	void RecordingStarted()
	{
	}

	void RecordingStopped()
	{
	}
}
