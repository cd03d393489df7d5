/*
 * Full-screen movie player used by MovieTextureManager, over CRI Mana. Load puts a screen object under the parent
 * and reads the movie; the player becomes ready on the next frame. Playback advances with the frame time until the
 * movie's length (from the movie file) is reached, then the end callback fires.
 */
using System;
using UnityEngine;

namespace Cute
{
	public class MovieTexturePlayerFullScreen
	{
		public event Action CallbackReady;
		public event Action CallbackEnd;

		private Transform _parent;
		private GameObject _screen;
		private CriMana.Player _player = new CriMana.Player();

		public void SetParent(Transform parent)
		{
			_parent = parent;
		}

		public void Load(string filename)
		{
			Unload();
			_screen = new GameObject("MovieTextureFullScreen");
			if (_parent != null) {
				_screen.transform.parent = _parent;
			}
			_screen.AddComponent<Driver>().Player = this;
			_player.SetFile(filename);
			_player.Prepare();
		}

		public void Unload()
		{
			if (_screen != null) {
				UnityEngine.Object.Destroy(_screen);
				_screen = null;
			}
			_player.Stop();
		}

		public void Play()
		{
			if (_player.IsPaused()) {
				_player.Pause(false);
			} else {
				_player.Start();
			}
		}

		public void Stop()
		{
			if (IsPlaying() || IsPaused()) {
				_player.Stop();
			}
		}

		public void Pause()
		{
			_player.Pause(true);
		}

		public void SetVolume(float volume)
		{
			_player.SetVolume(volume);
		}

		public float GetVolume()
		{
			return _player.volume;
		}

		public int GetSeekPosition()
		{
			return (int)_player.time;
		}

		public int GetDuration()
		{
			return _player.movieInfo == null ? 0 : (int)_player.movieInfo.totalTimeMs;
		}

		public int GetCurrentSeekPercent()
		{
			int duration = GetDuration();
			return (duration <= 0) ? 100 : GetSeekPosition() * 100 / duration;
		}

		public void SeekTo(int seek)
		{
			_player.SetSeekPosition(seek);
		}

		public bool IsReady() { return _player.status == CriMana.Player.Status.Ready; }
		public bool IsPlaying() { return _player.status == CriMana.Player.Status.Playing && !_player.IsPaused(); }
		public bool IsPaused() { return _player.IsPaused(); }
		public bool IsStopped() { return _player.status == CriMana.Player.Status.Stop && _screen != null; }
		public bool IsFinished() { return _player.status == CriMana.Player.Status.PlayEnd; }

		private void Tick()
		{
			CriMana.Player.Status before = _player.status;
			_player.Update();
			if (before == _player.status) {
				return;
			}
			if (_player.status == CriMana.Player.Status.Ready && CallbackReady != null) {
				CallbackReady();
			} else if (_player.status == CriMana.Player.Status.PlayEnd && CallbackEnd != null) {
				CallbackEnd();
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
					Player.Tick();
				}
			}
		}
	}
}
