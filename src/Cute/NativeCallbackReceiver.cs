/*
 * Ties native audio focus to the app lifecycle: it requests focus on start and resume and abandons
 * it on pause and quit. It also holds a multicast delegate that OnScreenCapture fires for every
 * handler added.
 */
using UnityEngine;

namespace Cute
{
	public class NativeCallbackReceiver : MonoBehaviour, IManager 
	{
		public delegate void CallbackFunc();

		public CallbackFunc _callbackOnScreenCapture = null;

		
		void Start() {
			NativePluginWrapper.RequestAudioFocus ();
		}

		// 게임을 완전 종료시킬때 ( 백버튼 )
		void OnApplicationQuit() {
			NativePluginWrapper.AbandonAudioFocus ();
		}

		// 게임을 Pause 상태로 만든 후 ( 게임 진행중에 핸드폰 끌때 )
		void OnApplicationPause( bool pauseStatus ) {
			if ( pauseStatus ) {
				NativePluginWrapper.AbandonAudioFocus ();
			}
			else {
				NativePluginWrapper.RequestAudioFocus ();
			} 
		}

		void OnApplicationFocus( bool focusStatus ) {
		}

		public void AddCallbackScreenCapture( CallbackFunc cf ) {
			_callbackOnScreenCapture += cf;
		}

		/// <summary>
		/// Drops every handler at once; there is no per-handler removal.
		/// </summary>
		public void ClearCallbackScreenCapture() {
			_callbackOnScreenCapture = null;
		}

		public void OnScreenCapture() {
			if ( _callbackOnScreenCapture != null ) {
				_callbackOnScreenCapture.Invoke();
			}
		}

		public void OnCatchLawBattery() {
		}
	}
}
