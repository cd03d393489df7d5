/*
 * A recording / live-streaming backend behind VideoHostingManager. This base is the backend without a
 * service: it keeps the recording and publishing state in the flags below (a service sets the ready flags
 * when it can record or publish), the face camera and microphone choices, gains and preview window.
 */
using UnityEngine;

/// <summary>
/// Keeps the recording and live-stream state as flags, plus the face camera, microphone, gain and
/// preview-window settings, so a subclass can supply a service by setting the ready flags and
/// overriding the virtual calls. Start, stop and pause calls check the flags first, so a repeated
/// or out-of-order call returns without effect, and each change that gets through is reported to
/// VideoHostingUtil. Update drops the pause flags once a session has stopped, and OnDestroy clears
/// the running flags and IsInitialized. In this base, upload, watch and the publishing menu only
/// write to the log.
/// </summary>
public abstract class VideoHostingImplBase : MonoBehaviour
{
	/// <summary>
	/// Set in Start and cleared in OnDestroy, so IsInitialized tells callers whether the component
	/// is between those two points.
	/// </summary>
	protected bool _isInitialized;

	/// <summary>
	/// Both ready flags start false and this base never sets them, so until a subclass does,
	/// IsVideoHostingSupported is false and StartRecording and StartPublishing return at their
	/// guards.
	/// </summary>
	protected bool _isReadyForRecording;
	protected bool _isRecording;
	protected bool _isRecordingPaused;
	/// <summary>
	/// Set by StopRecording and cleared by StartRecording; UploadRecording's log message uses it to
	/// tell a finished recording from none.
	/// </summary>
	protected bool _isRecordingFinished;
	protected bool _isRecordingUploading;

	protected bool _isReadyForPublishing;
	protected bool _isPublishing;
	protected bool _isPublishingPaused;

	private bool _isReceiveComment;
	private bool _recordingFaceCamera;
	private bool _recordingMicrophone;
	private float _recordingGain;
	private bool _publishingFaceCamera;
	private bool _publishingMicrophone;
	private float _publishingGain;
	private int _windowX;
	private int _windowY;
	private int _windowWidth;
	private int _windowHeight;

	public bool IsInitialized { get { return _isInitialized; } }

	protected virtual void Start()
	{
		_isInitialized = true;
	}

	protected virtual void Update()
	{
		// A recording stopped while paused is no longer paused.
		if (!_isRecording) _isRecordingPaused = false;
		if (!_isPublishing) _isPublishingPaused = false;
	}

	protected virtual void OnDestroy()
	{
		// Clears the run and pause flags directly without calling VideoHostingUtil, so no finish
		// notice is sent for a session that is still running when the object is destroyed.
		_isRecording = _isRecordingPaused = false;
		_isPublishing = _isPublishingPaused = false;
		_isInitialized = false;
	}

	public virtual bool IsVideoHostingSupported() { return _isReadyForRecording || _isReadyForPublishing; }

	public virtual void StartRecording()
	{
		// A second StartRecording while recording returns here, so OnStartRecording fires once per
		// session.
		if (!_isReadyForRecording || _isRecording) return;
		_isRecording = true;
		_isRecordingPaused = false;
		_isRecordingFinished = false;
		VideoHostingUtil.OnStartRecording();
	}

	public virtual void StopRecording()
	{
		if (!_isRecording) return;
		// The pause flag is left as it is here; Update clears it on the next frame because
		// _isRecording is now false.
		_isRecording = false;
		_isRecordingFinished = true;
		VideoHostingUtil.OnFinishRecording();
	}

	public virtual void PauseRecording()
	{
		if (!_isRecording || _isRecordingPaused) return;
		_isRecordingPaused = true;
		VideoHostingUtil.OnPauseRecording();
	}

	public virtual void ResumeRecording()
	{
		// Only the pause flag is checked, so a resume without a preceding pause does nothing and
		// sends no notice.
		if (!_isRecordingPaused) return;
		_isRecordingPaused = false;
		VideoHostingUtil.OnResumeRecording();
	}

	public virtual bool IsRecording() { return _isRecording; }
	public virtual bool IsRecordingPause() { return _isRecordingPaused; }

	public virtual void UploadRecording()
	{
		Debug.Log("VideoHosting: no service to upload " + (_isRecordingFinished ? "the recording" : "nothing recorded") + " to");
	}

	public virtual void WatchRecording()
	{
		Debug.Log("VideoHosting: no service to watch recordings on");
	}

	public virtual void StartPublishing()
	{
		if (!_isReadyForPublishing || _isPublishing) return;
		_isPublishing = true;
		_isPublishingPaused = false;
		VideoHostingUtil.OnStartPublishing();
	}

	public virtual void StopPublishing()
	{
		if (!_isPublishing) return;
		_isPublishing = false;
		VideoHostingUtil.OnFinishPublishing(false);
	}

	public virtual void PausePublishing()
	{
		if (!_isPublishing || _isPublishingPaused) return;
		_isPublishingPaused = true;
		VideoHostingUtil.OnPausePublishing();
	}

	public virtual void ResumePublishing()
	{
		_isPublishingPaused = false;
	}

	public virtual bool IsPublising() { return _isPublishing; }
	public virtual bool IsPublishingPause() { return _isPublishingPaused; }

	/// <summary>
	/// In this base the value is only read by ShowPublishingMenu's log message.
	/// </summary>
	public virtual void SetPublishingReceiveCommentEnable(bool isEnable) { _isReceiveComment = isEnable; }

	public virtual void ShowPublishingMenu()
	{
		Debug.Log("VideoHosting: no live-streaming service (comments " + (_isReceiveComment ? "on" : "off") + ")");
	}

	/// <summary>
	/// The flags are stored and handed back by the getters below; this base does nothing else with
	/// them.
	/// </summary>
	public virtual void SetRecordingFaceCameraMicrophoneStatus(bool isEnableCamera, bool isEnableMicrophone)
	{
		_recordingFaceCamera = isEnableCamera;
		_recordingMicrophone = isEnableMicrophone;
	}

	public virtual bool GetRecordingFaceCameraEnable() { return _recordingFaceCamera; }
	public virtual bool GetRecordingMicrophoneEnable() { return _recordingMicrophone; }
	public virtual void SetRecordingMicrophoneGain(float gain) { _recordingGain = gain; }
	public virtual float GetRecordingMicrophoneGain() { return _recordingGain; }

	public virtual void SetPublishingFaceCameraMicrophoneStatus(bool isEnableCamera, bool isEnalbeMicrophon)
	{
		_publishingFaceCamera = isEnableCamera;
		_publishingMicrophone = isEnalbeMicrophon;
	}

	public virtual bool GetPublishingFaceCameraEnable() { return _publishingFaceCamera; }
	public virtual bool GetPublishingMicrophoneEnable() { return _publishingMicrophone; }
	public virtual void SetPublishingMicrophoneGain(float gain) { _publishingGain = gain; }
	public virtual float GetPublishingMicrophoneGain() { return _publishingGain; }

	/// <summary>
	/// Window position and size are stored exactly as given, with no range check, and returned
	/// unchanged.
	/// </summary>
	public virtual int GetFaceCameraWindowX() { return _windowX; }
	public virtual void SetFaceCameraWindowX(int screenX) { _windowX = screenX; }
	public virtual int GetFaceCameraWindowY() { return _windowY; }
	public virtual void SetFaceCameraWindowY(int screenY) { _windowY = screenY; }
	public virtual int GetFaceCameraWindowWidth() { return _windowWidth; }
	public virtual void SetFaceCameraWindowWidth(int w) { _windowWidth = w; }
	public virtual int GetFaceCameraWindowHeight() { return _windowHeight; }
	public virtual void SetFaceCameraWindowHeight(int h) { _windowHeight = h; }
}
