// Stand-in for CRI Mana, CRIWARE's movie player (CriMana.Player): no picture or sound is decoded. SetFile and Prepare
// read the movie file's header, the frame size and the length (an MP4/QuickTime file's 'mvhd' and 'tkhd' boxes); the
// player is Ready on its next Update, plays for that length as Update advances it with the engine's time, then reports
// PlayEnd. A missing file or one without that header puts the player in Error.
using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace CriMana
{
	public class MovieInfo
	{
		public uint width;
		public uint height;
		/// <summary>The movie's length in milliseconds.</summary>
		public long totalTimeMs;
	}

	public class Player
	{
		public enum Status { Stop, Dechead, Ready, Playing, PlayEnd, Error }

		string m_Path;
		bool m_Paused;
		float m_TimeMs;

		public Status status { get; private set; }
		public MovieInfo movieInfo { get; private set; }
		public float volume { get; private set; }

		/// <summary>Milliseconds played.</summary>
		public long time { get { return (long)m_TimeMs; } }

		public Player() { volume = 1f; }

		public void SetFile(string moviePath)
		{
			m_Path = moviePath.StartsWith("file://") ? moviePath.Substring("file://".Length) : moviePath;
			movieInfo = null;
			status = Status.Stop;
		}

		// Reads the header: the player is prepared on its next Update.
		public void Prepare()
		{
			movieInfo = ReadHeader(m_Path);
			m_TimeMs = 0;
			m_Paused = false;
			status = movieInfo == null ? Status.Error : Status.Dechead;
			if (movieInfo == null) Debug.LogError("CriMana: no movie header in " + m_Path);
		}

		public void Start()
		{
			if (status == Status.Stop || status == Status.PlayEnd) Prepare();
			if (status == Status.Dechead || status == Status.Ready) status = Status.Playing;
		}

		public void Stop()
		{
			if (status != Status.Error) status = Status.Stop;
			m_Paused = false;
		}

		public void Pause(bool sw) { if (status == Status.Playing) m_Paused = sw; }

		public bool IsPaused() { return m_Paused; }

		public void SetVolume(float volume) { this.volume = Mathf.Clamp01(volume); }

		public void SetSeekPosition(long timeMs)
		{
			if (movieInfo != null) m_TimeMs = Mathf.Clamp(timeMs, 0, movieInfo.totalTimeMs);
		}

		/// <summary>Runs once a frame: finishes preparing, or advances the playback by the frame's time.</summary>
		public void Update()
		{
			if (status == Status.Dechead) status = Status.Ready;
			else if (status == Status.Playing && !m_Paused) {
				m_TimeMs += Time.deltaTime * 1000f;
				if (m_TimeMs >= movieInfo.totalTimeMs) {
					m_TimeMs = movieInfo.totalTimeMs;
					status = Status.PlayEnd;
				}
			}
		}

		// The ISO base media file boxes: size (32 bits, 1 = a 64-bit size follows, 0 = to the end) and type.
		static MovieInfo ReadHeader(string path)
		{
			if (string.IsNullOrEmpty(path) || !File.Exists(path)) return null;
			byte[] data = File.ReadAllBytes(path);
			MovieInfo info = new MovieInfo();
			return ReadBoxes(data, 0, data.Length, info) ? info : null;
		}

		static bool ReadBoxes(byte[] d, int start, int end, MovieInfo info)
		{
			bool found = false;
			for (int p = start; p + 8 <= end;) {
				long size = U32(d, p);
				string type = Encoding.ASCII.GetString(d, p + 4, 4);
				int body = p + 8;
				if (size == 1 && p + 16 <= end) { size = (long)U32(d, p + 8) << 32 | U32(d, p + 12); body = p + 16; }
				else if (size == 0) size = end - p;
				if (size < 8 || p + size > end) break;
				int next = (int)(p + size);
				if (type == "moov" || type == "trak") found |= ReadBoxes(d, body, next, info);
				else if (type == "mvhd" && next - body >= 32) {
					bool v1 = d[body] == 1;
					long timescale = U32(d, body + (v1 ? 20 : 12));
					long duration = v1 ? (long)U32(d, body + 24) << 32 | U32(d, body + 28) : U32(d, body + 16);
					if (timescale > 0) { info.totalTimeMs = duration * 1000 / timescale; found = true; }
				} else if (type == "tkhd" && info.width == 0) {
					int heightAt = d[body] == 1 ? 92 : 80;
					if (next - body >= heightAt + 4) {
						info.width = U32(d, body + heightAt - 4) >> 16;
						info.height = U32(d, body + heightAt) >> 16;
					}
				}
				p = next;
			}
			return found;
		}

		static uint U32(byte[] d, int p) { return (uint)(d[p] << 24 | d[p + 1] << 16 | d[p + 2] << 8 | d[p + 3]); }
	}
}
