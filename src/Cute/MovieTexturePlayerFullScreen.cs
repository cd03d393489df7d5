/*
 * Full-screen movie player used by MovieTextureManager. Load puts a screen object under the
 * parent and checks the movie file; the player becomes ready on the next frame. Playback advances
 * with the frame time until the movie's length is reached, then the end callback fires. There is
 * no video decoder here: the length is read from the file's movie header (MP4 mvhd: timescale, duration).
 */
using System;
using System.IO;
using UnityEngine;

namespace Cute
{
	public class MovieTexturePlayerFullScreen
	{
		private enum State { None, Loading, Ready, Playing, Paused, Stopped, Finished }

		public event Action CallbackReady;
		public event Action CallbackEnd;

		private Transform _parent;
		private GameObject _screen;
		private State _state = State.None;
		private float _positionMs;
		private int _durationMs;
		private float _volume = 1f;

		public void SetParent(Transform parent)
		{
			_parent = parent;
		}

		public void Load(string filename)
		{
			Unload();
			string path = filename.StartsWith("file://") ? filename.Substring("file://".Length) : filename;
			if (!File.Exists(path)) {
				Debug.LogWarning("Movie file not found: " + filename);
			}
			_screen = new GameObject("MovieTextureFullScreen");
			if (_parent != null) {
				_screen.transform.parent = _parent;
			}
			_screen.AddComponent<Driver>().Player = this;
			_durationMs = File.Exists(path) ? ReadDurationMs(File.ReadAllBytes(path)) : 0;
			_positionMs = 0;
			_state = State.Loading;
		}

		/// <summary>The length in the MP4 movie header (version 0: 32-bit times, version 1: 64-bit), 0 without one.</summary>
		private static int ReadDurationMs(byte[] bytes)
		{
			for (int i = 4; i + 4 <= bytes.Length; i++) {
				if (bytes[i] != 'm' || bytes[i + 1] != 'v' || bytes[i + 2] != 'h' || bytes[i + 3] != 'd') {
					continue;
				}
				int at = i + 4;
				bool wide = bytes[at] == 1;
				at += 4 + (wide ? 16 : 8);
				if (at + (wide ? 12 : 8) > bytes.Length) {
					return 0;
				}
				long timescale = ReadUInt(bytes, at, 4);
				long duration = ReadUInt(bytes, at + 4, wide ? 8 : 4);
				return timescale == 0 ? 0 : (int)(duration * 1000 / timescale);
			}
			return 0;
		}

		private static long ReadUInt(byte[] bytes, int at, int count)
		{
			long value = 0;
			for (int i = 0; i < count; i++) {
				value = (value << 8) | bytes[at + i];
			}
			return value;
		}

		public void Unload()
		{
			if (_screen != null) {
				UnityEngine.Object.Destroy(_screen);
				_screen = null;
			}
			_state = State.None;
		}

		public void Play()
		{
			if (_state == State.Ready || _state == State.Paused || _state == State.Stopped || _state == State.Finished) {
				if (_state != State.Paused) {
					_positionMs = 0;
				}
				_state = State.Playing;
			}
		}

		public void Stop()
		{
			if (_state == State.Playing || _state == State.Paused) {
				_state = State.Stopped;
			}
		}

		public void Pause()
		{
			if (_state == State.Playing) {
				_state = State.Paused;
			}
		}

		public void SetVolume(float volume)
		{
			_volume = Mathf.Clamp01(volume);
		}

		public float GetVolume()
		{
			return _volume;
		}

		public int GetSeekPosition()
		{
			return (int)_positionMs;
		}

		public int GetDuration()
		{
			return _durationMs;
		}

		public int GetCurrentSeekPercent()
		{
			return (_durationMs <= 0) ? 100 : (int)(_positionMs * 100 / _durationMs);
		}

		public void SeekTo(int seek)
		{
			_positionMs = Mathf.Clamp(seek, 0, _durationMs);
		}

		public bool IsReady() { return _state == State.Ready; }
		public bool IsPlaying() { return _state == State.Playing; }
		public bool IsPaused() { return _state == State.Paused; }
		public bool IsStopped() { return _state == State.Stopped; }
		public bool IsFinished() { return _state == State.Finished; }

		private void Tick(float deltaSeconds)
		{
			if (_state == State.Loading) {
				_state = State.Ready;
				if (CallbackReady != null) {
					CallbackReady();
				}
			} else if (_state == State.Playing) {
				_positionMs += deltaSeconds * 1000f;
				if (_positionMs >= _durationMs) {
					_positionMs = _durationMs;
					_state = State.Finished;
					if (CallbackEnd != null) {
						CallbackEnd();
					}
				}
			}
		}

		/// <summary>
		/// Advances the player once per frame.
		/// </summary>
		private class Driver : MonoBehaviour
		{
			public MovieTexturePlayerFullScreen Player;

			private void Update()
			{
				if (Player != null) {
					Player.Tick(Time.deltaTime);
				}
			}
		}
	}
}
