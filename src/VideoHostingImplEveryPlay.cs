/*
 * Drives gameplay recording through the Everyplay SDK behind the VideoHostingImplBase interface.
 * Record, pause, resume and stop calls go straight to Everyplay, while the inherited state flags
 * change only when Everyplay's events call back into the On* handlers. Start subscribes those
 * static events and OnDestroy removes them. A coroutine waits for the quality manager's device
 * resolution before placing the face-camera preview, converting screen pixels to device pixels
 * with a shared scale. Turning the face camera or microphone on goes through a second coroutine
 * that requests permission and waits for its callback before starting a session.
 */
using UnityEngine;
using System.Collections;
using Cute;

public class VideoHostingImplEveryPlay : VideoHostingImplBase
{
    /// <summary>
    /// Combination of face camera and microphone; Off is zero, so a new instance starts with both
    /// disabled.
    /// </summary>
    private enum RecCameraMode
    {
        Off = 0,
        CameraOnly = 1,
        MicrophoneOnly = 2,
        CameraAndMicrophone = 3,
    };
    private bool _isRecordingReady;
    private RecCameraMode _recCameraMode;
    private Vector2 _deviceResolution = Vector2.zero;
    /// <summary>
    /// Device pixels per screen pixel on each axis; it stays zero until _InitializeFaceCamera
    /// finishes, so preview positions and widths sent before then reach Everyplay as 0.
    /// </summary>
    private Vector2 _screen2DeviceResolution = Vector2.zero;
    /// <summary>
    /// Face-camera window position and size in screen pixels, as last passed to the setters.
    /// </summary>
    private int _faceCameraScreenX;
    private int _faceCameraScreenY;
    private int _faceCameraScreenW;
    private int _faceCameraScreenH;
    /// <summary>
    /// Set before asking for face-camera permission and cleared by OnCameraRecordingPermission; the
    /// permission coroutine polls it every frame.
    /// </summary>
    bool _isWaitFaceCamPermission;

    // ----------------------------------------------------------------------------
    protected override void Start()
    {
        base.Start();

        // Reset the inherited state flags before any Everyplay event can set them.
        _isReadyForRecording = false;
        _isRecording = false;
        _isRecordingPaused = false;
        _isRecordingFinished = false;
        _isRecordingUploading = false;

        _isReadyForPublishing = false;
        _isPublishing = false;
        _isPublishingPaused = false;

        //hook events to call
        Everyplay.ReadyForRecording += OnReadyForRecording;
        Everyplay.RecordingStarted += OnStartRecording;
        Everyplay.RecordingStopped += OnFinishRecording;
        Everyplay.FaceCamSessionStarted += OnCameraStartedSession;
        Everyplay.FaceCamSessionStopped += OnCameraStoppedSession;
        Everyplay.FaceCamRecordingPermission += OnCameraRecordingPermission;

        // The coroutine runs over later frames, so _isInitialized is already true before the
        // preview is placed.
        StartCoroutine(_InitializeFaceCamera());
        
        _isInitialized = true;
    }

    // ----------------------------------------------------------------------------
    private IEnumerator _InitializeFaceCamera()
    {
        // Wait frame by frame until the quality manager exists and reports a nonzero device
        // resolution; otherwise the scale computed below would be zero.
        while (null == Toolbox.QualityManager)
        {
            yield return null;
        }

        while (Mathf.Approximately(Toolbox.QualityManager.deviceResolution.x, 0) ||
                Mathf.Approximately(Toolbox.QualityManager.deviceResolution.y, 0))
        {
            yield return null;
        }

        Everyplay.FaceCamSetPreviewOrigin(Everyplay.FaceCamPreviewOrigin.PreviewOriginTopLeft);
        Everyplay.FaceCamSetPreviewScaleRetina(false);

        _deviceResolution = Toolbox.QualityManager.deviceResolution;
        // Example: a 1536x2048 device with a 768x1024 screen gives a scale of (2, 2), so a window
        // at screen X 100 is sent as device X 200.
        _screen2DeviceResolution = new Vector2(_deviceResolution.x / UnityEngine.Screen.width, _deviceResolution.y / UnityEngine.Screen.height);

        SetFaceCameraWindowX(VideoHostingUtil.GetFaceCameraWindowXDefault());
        SetFaceCameraWindowY(VideoHostingUtil.GetFaceCameraWindowYDefault());

        // Default size is 72 screen pixels; only the width reaches Everyplay.
        SetFaceCameraWindowWidth(72);
        SetFaceCameraWindowHeight(72);
    }

    // ----------------------------------------------------------------------------
    protected override void OnDestroy()
    {
        //unhook all events
        Everyplay.ReadyForRecording -= OnReadyForRecording;
        Everyplay.RecordingStarted -= OnStartRecording;
        Everyplay.RecordingStopped -= OnFinishRecording;
        Everyplay.FaceCamSessionStarted -= OnCameraStartedSession;
        Everyplay.FaceCamSessionStopped -= OnCameraStoppedSession;
        Everyplay.FaceCamRecordingPermission -= OnCameraRecordingPermission;

        // Handlers are removed before base teardown; Everyplay's events are static, so leaving
        // them attached would keep this object referenced and its handlers running after
        // destruction.
        base.OnDestroy ();
    }

    // ----------------------------------------------------------------------------
    protected override void Update()
    {
        base.Update();
    }

    // ----------------------------------------------------------------------------
    public override bool IsVideoHostingSupported()
    {
        // Returns false unconditionally; readiness is tracked separately in _isReadyForRecording
        // by OnReadyForRecording.
        return false;
    }

    // ----------------------------------------------------------------------------
    public override void StartRecording()
    {
        // Only asks Everyplay to start; _isRecording changes when the RecordingStarted event
        // reaches OnStartRecording.
        Everyplay.StartRecording();
    }

    // ----------------------------------------------------------------------------
    public override void StopRecording()
    {
        Everyplay.StopRecording();
    }

    // ----------------------------------------------------------------------------
    public override void PauseRecording()
    {
        Everyplay.PauseRecording();
    }

    // ----------------------------------------------------------------------------
    public override void ResumeRecording()
    {
        Everyplay.ResumeRecording();
    }

    // ----------------------------------------------------------------------------
    public override bool IsRecording()
    {
        // Queries Everyplay directly rather than the cached _isRecording flag.
        return Everyplay.IsRecording();
    }

    // ----------------------------------------------------------------------------
    public override bool IsRecordingPause()
    {
        return Everyplay.IsPaused();
    }

    // ----------------------------------------------------------------------------
    public override void UploadRecording()
    {
        // Hands uploading to Everyplay's sharing modal; no upload flag is set here.
        Everyplay.ShowSharingModal();
    }

    // ----------------------------------------------------------------------------
    public override void WatchRecording()
    {
        Everyplay.Show();
    }

    // ----------------------------------------------------------------------------
    public override void StartPublishing()
    {
    }

    // ----------------------------------------------------------------------------
    public override void StopPublishing()
    {
    }

    // ----------------------------------------------------------------------------	
    public override void PausePublishing()
    {
    }

    // ----------------------------------------------------------------------------
    public override void ResumePublishing()
    {
    }

    // ----------------------------------------------------------------------------	
    public override bool IsPublising()
    {
        // Publishing calls in this backend do nothing, and its publishing queries return false.
        return false;
    }

    // ----------------------------------------------------------------------------
    public override bool IsPublishingPause()
    {
        return false;
    }

    // ----------------------------------------------------------------------------	
    public override void SetPublishingReceiveCommentEnable(bool isEnable)
    {
    }

    // ----------------------------------------------------------------------------
    public override void ShowPublishingMenu()
    {
    }

    // ----------------------------------------------------------------------------
    public override void SetRecordingFaceCameraMicrophoneStatus(bool isEnableCamera, bool isEnableMicrophone)
    {
        // Example: camera true with microphone false maps to CameraOnly, and both false maps to
        // Off.
        RecCameraMode mode = RecCameraMode.Off;
        if (isEnableCamera && isEnableMicrophone)
        {
            mode = RecCameraMode.CameraAndMicrophone;
        }
        else if (isEnableCamera)
        {
            mode = RecCameraMode.CameraOnly;
        }
        else if (isEnableMicrophone)
        {
            mode = RecCameraMode.MicrophoneOnly;
        }
        else
        {
            mode = RecCameraMode.Off;
        }

        // Requesting the current mode again does nothing, so a running session is not restarted.
        if (mode == _recCameraMode)
        {
            return;
        }

        // Off takes effect at once. Any other mode first stops a running session, and
        // _recCameraMode changes only inside the coroutine after permission is granted, so the
        // getters keep reporting the old mode until then.
        if (RecCameraMode.Off == mode)
        {
            _recCameraMode = mode;
            Everyplay.FaceCamStopSession();
        }
        else
        {
            if (Everyplay.FaceCamIsSessionRunning())
            {
                Everyplay.FaceCamStopSession();
            }

            StartCoroutine(_ChangeRecordingFaceCameraStatue(mode));
        }
    }

    // ----------------------------------------------------------------------------
    private IEnumerator _ChangeRecordingFaceCameraStatue(RecCameraMode mode)
    {
        // Ask only when permission is not yet granted, then yield each frame until the callback
        // clears the wait flag.
        if (false == Everyplay.FaceCamIsRecordingPermissionGranted())
        {
            _isWaitFaceCamPermission = true;
            Everyplay.FaceCamRequestRecordingPermission();

            while (_isWaitFaceCamPermission)
            {
                yield return null;
            }
        }

        // The callback's isGranted value is not used, so the grant is checked again. On refusal
        // the mode stays unchanged and no session starts, leaving any earlier session stopped.
        if (false == Everyplay.FaceCamIsRecordingPermissionGranted())
        {
            yield break;
        }

        _recCameraMode = mode;

        // Camera modes turn audio-only off, and level monitoring is on whenever the microphone is
        // part of the mode.
        if (_recCameraMode == RecCameraMode.CameraAndMicrophone)
        {
            Everyplay.FaceCamSetAudioOnly(false);
            Everyplay.FaceCamSetMonitorAudioLevels(true);
            Everyplay.FaceCamStartSession();
        }
        else if (_recCameraMode == RecCameraMode.CameraOnly)
        {
            Everyplay.FaceCamSetAudioOnly(false);
            Everyplay.FaceCamSetMonitorAudioLevels(false);
            Everyplay.FaceCamStartSession();
        }
        else if (_recCameraMode == RecCameraMode.MicrophoneOnly)
        {
            Everyplay.FaceCamSetAudioOnly(true);
            Everyplay.FaceCamSetMonitorAudioLevels(true);
            Everyplay.FaceCamStartSession();
        }
    }

    // ----------------------------------------------------------------------------
    public override bool GetRecordingFaceCameraEnable()
    {
        // Derived from the stored mode, which is the last mode that actually started rather than
        // the last one requested.
        return _recCameraMode == RecCameraMode.CameraAndMicrophone || RecCameraMode.CameraOnly == _recCameraMode;
    }

    // ----------------------------------------------------------------------------
    public override bool GetRecordingMicrophoneEnable()
    {
        return _recCameraMode == RecCameraMode.CameraAndMicrophone || RecCameraMode.MicrophoneOnly == _recCameraMode;
    }

    // ----------------------------------------------------------------------------
    public override void SetRecordingMicrophoneGain(float gain)
    {
    }

    // ----------------------------------------------------------------------------
    public override float GetRecordingMicrophoneGain()
    {
        // Gain is never stored: the setter ignores its value and this always returns 0.
        return 0.0f;
    }

    // ----------------------------------------------------------------------------
    public override void SetPublishingFaceCameraMicrophoneStatus(bool isEnableCamera, bool isEnalbeMicrophon)
    {
    }

    // ----------------------------------------------------------------------------
    public override bool GetPublishingFaceCameraEnable()
    {
        return false;
    }

    // ----------------------------------------------------------------------------
    public override bool GetPublishingMicrophoneEnable()
    {
        return false;
    }

    // ----------------------------------------------------------------------------
    public override void SetPublishingMicrophoneGain(float gain)
    {
    }

    // ----------------------------------------------------------------------------
    public override float GetPublishingMicrophoneGain()
    {
        return 0.0f;
    }

    // ----------------------------------------------------------------------------
    public override int GetFaceCameraWindowX()
    {
        return _faceCameraScreenX;
    }

    // ----------------------------------------------------------------------------
    public override void SetFaceCameraWindowX(int screenX)
    {
        _faceCameraScreenX = screenX;
        // Stores the screen value for the getter and sends its device-pixel equivalent, truncated
        // to int.
        Everyplay.FaceCamSetPreviewPositionX((int)(_faceCameraScreenX * _screen2DeviceResolution.x));
    }

    // ----------------------------------------------------------------------------
    public override int GetFaceCameraWindowY()
    {
        return _faceCameraScreenY;
    }

    // ----------------------------------------------------------------------------
    public override void SetFaceCameraWindowY(int screenY)
    {
        _faceCameraScreenY = screenY;
        Everyplay.FaceCamSetPreviewPositionY((int)(_faceCameraScreenY * _screen2DeviceResolution.y));
    }

    // ----------------------------------------------------------------------------
    public override int GetFaceCameraWindowWidth()
    {
        return _faceCameraScreenW;
    }

    // ----------------------------------------------------------------------------
    public override void SetFaceCameraWindowWidth(int w)
    {
        // Width is sent as the preview side width in device pixels, using the X scale.
        Everyplay.FaceCamSetPreviewSideWidth((int)(w * _screen2DeviceResolution.x));
        _faceCameraScreenW = w;
    }

    // ----------------------------------------------------------------------------
    public override int GetFaceCameraWindowHeight()
    {
        return _faceCameraScreenH;
    }

    // ----------------------------------------------------------------------------
    public override void SetFaceCameraWindowHeight(int h)
    {
        // Height is only stored; nothing is sent to Everyplay for it.
        _faceCameraScreenH = h;
    }

    // --------------------------------------------------------------------------------------------
    public void OnReadyForRecording(bool isSupported)
    {
        // When isSupported is false the ready flag keeps its previous value, which is false after
        // Start.
        if (isSupported)
        {
            _isReadyForRecording = Everyplay.IsRecordingSupported();
        }
    }

    // --------------------------------------------------------------------------------------------
    public void OnStartRecording()
    {
        // Raised through RecordingStarted; clears pause and finished state left from an earlier
        // recording before notifying VideoHostingUtil.
        _isRecording = true;
        _isRecordingPaused = false;
        _isRecordingFinished = false;
        VideoHostingUtil.OnStartRecording();
    }

    // --------------------------------------------------------------------------------------------
    public void OnFinishRecording()
    {
        _isRecording = false;
        // Finished stays true until an upload completes in OnFinishUploadRecording.
        _isRecordingFinished = true;
        VideoHostingUtil.OnFinishRecording();
    }

    // --------------------------------------------------------------------------------------------
    public void OnPauseRecording()
    {
        // Only notifies VideoHostingUtil; no state flag changes here.
        VideoHostingUtil.OnPauseRecording();
    }

    // --------------------------------------------------------------------------------------------
    public void OnResumeRecording()
    {
        VideoHostingUtil.OnResumeRecording();
    }

    // --------------------------------------------------------------------------------------------
    public void OnStartUploadRecording()
    {
        // Marks an upload as in progress until OnFinishUploadRecording runs.
        _isRecordingUploading = true;
        VideoHostingUtil.OnStartUploadRecording();
    }

    // --------------------------------------------------------------------------------------------
    public void OnFinishUploadRecording(string strVideoId, string strUrl)
    {
        _isRecordingUploading = false;
        // Clearing finished marks the recording as handled once uploaded; the video id and URL go
        // to VideoHostingUtil unchanged.
        _isRecordingFinished = false;
        VideoHostingUtil.OnFinishUploadRecording(strVideoId, strUrl);
    }

    // --------------------------------------------------------------------------------------------
    public void OnCameraStartedSession()
    {
        // Face-camera session events are forwarded without changing _recCameraMode.
        VideoHostingUtil.OnCameraStartedSession();
    }

    // --------------------------------------------------------------------------------------------
    public void OnCameraStoppedSession()
    {
        VideoHostingUtil.OnCameraStoppedSession();
    }

    // --------------------------------------------------------------------------------------------
    public void OnCameraRecordingPermission(bool isGranted)
    {
        // Releases the waiting coroutine whether or not permission was granted, since the
        // coroutine reads the grant from Everyplay itself.
        _isWaitFaceCamPermission = false;
    }
}
