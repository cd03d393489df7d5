/*
 * A movie player component under MovieManager (one per PlayerId child): load, play with an end
 * callback, pause, seek, volume and state queries.
 */
using System;

namespace Cute
{
	public interface IMoviePlayer
	{
		bool IsUse { get; }
		bool IsReady { get; }
		bool IsError { get; }
		bool IsPlay { get; }
		bool IsPause { get; }
		bool IsStop { get; }

		void Init();
		void Load(string moviePath, Action finishCallback);
		void Play(Action finishCallback);
		void Stop();
		void SetPause(bool isPause);
		void SetVolume(float volume);
		/// <summary>
		/// Width and height of the movie.
		/// </summary>
		float[] GetMovieRectInfo();
		int GetSeekPosition();
		int GetDuration();
		int GetCurrentSeekPercent();
		void SeekTo(int seek);
	}
}
