/*
 * A movie player under MovieManager (one child per PlayerId) over CRI Mana: Load reads the movie and calls back once
 * it is ready, Play calls back when the movie has played to its end. Times are in milliseconds.
 */
using System;
using UnityEngine;

namespace Cute
{
	public class CriMoviePlayer : MonoBehaviour, IMoviePlayer
	{
		/// <summary>
		/// Null until Init runs. Every member except Update dereferences it, so Init has to come
		/// before any other call.
		/// </summary>
		private CriMana.Player _player;
		/// <summary>
		/// Kept until the status next turns Ready (for this one) or PlayEnd (for the finish
		/// callback), then cleared, so each stored callback fires at most once.
		/// </summary>
		private Action _loadCallback;
		private Action _finishCallback;

		public bool IsUse { get { return _player.status != CriMana.Player.Status.Stop; } }
		public bool IsReady { get { return _player.status == CriMana.Player.Status.Ready; } }
		public bool IsError { get { return _player.status == CriMana.Player.Status.Error; } }
		public bool IsPlay { get { return _player.status == CriMana.Player.Status.Playing; } }
		public bool IsPause { get { return _player.IsPaused(); } }
		/// <summary>
		/// PlayEnd counts as stopped here, while IsUse is false only for Stop. A movie that played
		/// to its end is therefore both in use and stopped.
		/// </summary>
		public bool IsStop { get { return _player.status == CriMana.Player.Status.Stop || _player.status == CriMana.Player.Status.PlayEnd; } }

		public void Init()
		{
			_player = new CriMana.Player();
		}

		public void Load(string moviePath, Action finishCallback)
		{
			_player.SetFile(moviePath);
			_player.Prepare();
			_loadCallback = finishCallback;
		}

		public void Play(Action finishCallback)
		{
			_finishCallback = finishCallback;
			_player.Start();
		}

		public void Stop()
		{
			_player.Stop();
		}

		public void SetPause(bool isPause)
		{
			_player.Pause(isPause);
		}

		public void SetVolume(float volume)
		{
			_player.SetVolume(volume);
		}

		public float[] GetMovieRectInfo()
		{
			CriMana.MovieInfo info = _player.movieInfo;
			// Before the movie info is known, this gives {0, 0}.
			return info == null ? new float[] { 0f, 0f } : new float[] { info.width, info.height };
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
			// Without a known length this reports 100. Otherwise it uses integer division: 4500 of
			// 12000 ms gives 450000 / 12000 = 37.
			return duration <= 0 ? 100 : GetSeekPosition() * 100 / duration;
		}

		public void SeekTo(int seek)
		{
			_player.SetSeekPosition(seek);
		}

		void Update()
		{
			if (_player == null) return;
			CriMana.Player.Status before = _player.status;
			_player.Update();
			// Only the status after this frame's update is compared with the one before it, so a
			// callback fires on a change and not on every frame spent in that status.
			if (before != _player.status) {
				Action callback = null;
				// The field is cleared before the call, so a callback that starts a new Load or
				// Play can store its own callback without having it wiped.
				if (_player.status == CriMana.Player.Status.Ready) { callback = _loadCallback; _loadCallback = null; }
				else if (_player.status == CriMana.Player.Status.PlayEnd) { callback = _finishCallback; _finishCallback = null; }
				if (callback != null) callback();
			}
		}
	}
}
