// Stand-in for the Everyplay gameplay-recording SDK (static API, events, face camera) and its EveryplayTest debug
// component: recording is not supported on this machine and there is no camera, so nothing records; a face-camera
// permission request is answered "not granted"; preview settings hold their values.
using System;
using UnityEngine;

public static class Everyplay
{
	public enum FaceCamPreviewOrigin { PreviewOriginTopLeft, PreviewOriginTopRight, PreviewOriginBottomLeft, PreviewOriginBottomRight }

	public static event Action<bool> ReadyForRecording;
	public static event Action RecordingStarted;
	public static event Action RecordingStopped;
	public static event Action FaceCamSessionStarted;
	public static event Action FaceCamSessionStopped;
	public static event Action<bool> FaceCamRecordingPermission;

	static FaceCamPreviewOrigin s_origin;
	static bool s_scaleRetina, s_audioOnly, s_monitorAudio;
	static int s_previewX, s_previewY, s_previewWidth;

	public static bool IsRecordingSupported() { return false; }
	public static bool IsRecording() { return false; }
	public static bool IsPaused() { return false; }

	// Not supported: the requests change nothing, so no recording event is raised.
	public static void StartRecording() { Debug.Log("Everyplay: recording is not supported"); }
	public static void StopRecording() { }
	public static void PauseRecording() { }
	public static void ResumeRecording() { }

	public static void Show() { Debug.Log("Everyplay: no video hub on this machine"); }
	public static void ShowSharingModal() { Debug.Log("Everyplay: nothing recorded to share"); }

	public static bool FaceCamIsRecordingPermissionGranted() { return false; }
	public static bool FaceCamIsSessionRunning() { return false; }

	public static void FaceCamRequestRecordingPermission()
	{
		if (FaceCamRecordingPermission != null) FaceCamRecordingPermission(false);
	}

	// No camera: a session never starts, so FaceCamSessionStarted is not raised.
	public static void FaceCamStartSession() { Debug.Log("Everyplay: no face camera"); }
	public static void FaceCamStopSession() { }

	public static void FaceCamSetAudioOnly(bool audioOnly) { s_audioOnly = audioOnly; }
	public static void FaceCamSetMonitorAudioLevels(bool enabled) { s_monitorAudio = enabled; }
	public static void FaceCamSetPreviewOrigin(FaceCamPreviewOrigin origin) { s_origin = origin; }
	public static void FaceCamSetPreviewScaleRetina(bool autoScale) { s_scaleRetina = autoScale; }
	public static void FaceCamSetPreviewPositionX(int x) { s_previewX = x; }
	public static void FaceCamSetPreviewPositionY(int y) { s_previewY = y; }
	public static void FaceCamSetPreviewSideWidth(int width) { s_previewWidth = width; }
}

// The SDK's test overlay; with recording unsupported it has nothing to show.
public class EveryplayTest : MonoBehaviour { }
