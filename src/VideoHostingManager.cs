/*
 * The recording / live-streaming service of the game (reached as SingletonMonoBehaviour<VideoHostingManager>
 * .instance): on first use it adds the backend to its object, the Everyplay one on phones and the one
 * without a service elsewhere, and passes every call on to it.
 */
using UnityEngine;

/// <summary>
/// Chooses a backend on the first call to any member and then forwards every call to it. The Impl
/// getter reuses a VideoHostingImplBase component that is already on the object, of any subclass,
/// and adds one only when none is found: VideoHostingImplEveryPlay on Android and iOS players, and
/// VideoHostingImplNull on every other platform. The choice is cached in _impl, so later calls go
/// straight to the same component.
/// </summary>
public class VideoHostingManager : SingletonMonoBehaviour<VideoHostingManager>
{
	/// <summary>
	/// Stays null until the first member call reaches Impl.
	/// </summary>
	private VideoHostingImplBase _impl;

	private VideoHostingImplBase Impl
	{
		get
		{
			// Unity's overloaded == makes a destroyed component compare equal to null, so if the
			// backend is destroyed, the next access finds or adds one again.
			if (_impl == null)
			{
				// A backend placed on the object beforehand takes precedence over the platform
				// choice below.
				_impl = GetComponent<VideoHostingImplBase>();
				if (_impl == null)
				{
					// Editor and desktop players are neither of these platforms, so they get
					// VideoHostingImplNull.
					bool phone = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
					_impl = phone ? (VideoHostingImplBase)gameObject.AddComponent<VideoHostingImplEveryPlay>() : gameObject.AddComponent<VideoHostingImplNull>();
				}
				_isRedy = true;
			}
			return _impl;
		}
	}

	/// <summary>
	/// Every member goes through Impl, so whichever one is called first triggers the backend
	/// choice; the manager keeps no values of its own.
	/// </summary>
	public bool IsVideoHostingSupported() { return Impl.IsVideoHostingSupported(); }

	public void StartRecording() { Impl.StartRecording(); }
	public void StopRecording() { Impl.StopRecording(); }
	public void PauseRecording() { Impl.PauseRecording(); }
	public void ResumeRecording() { Impl.ResumeRecording(); }
	public bool IsRecording() { return Impl.IsRecording(); }
	public bool IsRecordingPause() { return Impl.IsRecordingPause(); }
	public void UploadRecording() { Impl.UploadRecording(); }
	public void WatchRecording() { Impl.WatchRecording(); }

	public void StartPublishing() { Impl.StartPublishing(); }
	public void PausePublishing() { Impl.PausePublishing(); }
	public void ResumePublishing() { Impl.ResumePublishing(); }
	public bool IsPublising() { return Impl.IsPublising(); }
	public bool IsPublishingPause() { return Impl.IsPublishingPause(); }
	public void ShowPublishingMenu() { Impl.ShowPublishingMenu(); }

	public void SetRecordingFaceCameraMicrophoneStatus(bool isEnableCamera, bool isEnableMicrophone) { Impl.SetRecordingFaceCameraMicrophoneStatus(isEnableCamera, isEnableMicrophone); }
	public bool GetRecordingFaceCameraEnable() { return Impl.GetRecordingFaceCameraEnable(); }
	public void SetRecordingMicrophoneGain(float gain) { Impl.SetRecordingMicrophoneGain(gain); }
	public void SetPublishingFaceCameraMicrophoneStatus(bool isEnableCamera, bool isEnableMicrophone) { Impl.SetPublishingFaceCameraMicrophoneStatus(isEnableCamera, isEnableMicrophone); }
	public bool GetPublishingFaceCameraEnable() { return Impl.GetPublishingFaceCameraEnable(); }
	public bool GetPublishingMicrophoneEnable() { return Impl.GetPublishingMicrophoneEnable(); }

	public int GetFaceCameraWindowX() { return Impl.GetFaceCameraWindowX(); }
	public void SetFaceCameraWindowX(int x) { Impl.SetFaceCameraWindowX(x); }
	public int GetFaceCameraWindowY() { return Impl.GetFaceCameraWindowY(); }
	public void SetFaceCameraWindowY(int y) { Impl.SetFaceCameraWindowY(y); }
	public int GetFaceCameraWindowWidth() { return Impl.GetFaceCameraWindowWidth(); }
	public void SetFaceCameraWindowWidth(int w) { Impl.SetFaceCameraWindowWidth(w); }
	public int GetFaceCameraWindowHeight() { return Impl.GetFaceCameraWindowHeight(); }
	public void SetFaceCameraWindowHeight(int h) { Impl.SetFaceCameraWindowHeight(h); }
}
