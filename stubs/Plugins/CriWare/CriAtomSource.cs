// Stand-in for CRI ADX2's CriAtomSource component, its CriAtomExPlayer and CriAtomExPlayback: no sound; a source
// reports Playing for its cue's length (CriAtomEx.DefaultCueLengthMs; until stopped when the source or the cue data
// loops it), then PlayEnd until Stop; pause holds the clock; volume, fader and AISAC settings hold their values. Time runs on Time.realtimeSinceStartup.
using System.Collections.Generic;
using UnityEngine;

public class CriAtomSource : MonoBehaviour
{
	public enum Status { Stop, Prep, Playing, PlayEnd, Error }

	public string cueSheet = "";
	public string cueName = "";
	public bool playOnStart;
	public bool loop;
	public bool use3dPositioning = true;
	public float volume = 1f;

	CriAtomExPlayer m_Player;
	readonly Dictionary<string, float> m_Aisac = new Dictionary<string, float>();

	public CriAtomExPlayer player { get { if (m_Player == null) m_Player = new CriAtomExPlayer { source = this }; return m_Player; } }

	public Status status { get { return player.GetStatus(); } }

	void Start()
	{
		if (playOnStart) Play();
	}

	void OnDestroy() { if (m_Player != null) m_Player.Stop(); }

	public CriAtomExPlayback Play() { return Play(cueName); }

	public CriAtomExPlayback Play(string cueName)
	{
		return player.Start(cueSheet, cueName, -1);
	}

	public CriAtomExPlayback Play(int cueId)
	{
		return player.Start(cueSheet, null, cueId);
	}

	public void Stop() { player.Stop(); }

	public void Pause(bool sw) { player.Pause(sw); }

	public void SetAisac(string controlName, float value) { m_Aisac[controlName] = value; }
}

public class CriAtomExPlayer
{
	static int s_nextId;

	bool m_Fader;
	int m_FadeInTime, m_FadeOutTime, m_FadeInStartOffset;
	long m_StartTimeMs;

	internal CriAtomSource source;
	internal int playbackId = -1;
	internal string cueSheet, cueName;
	internal int cueId;
	internal float volume = 1f;
	bool m_Loop, m_Playing, m_Paused;
	float m_StartedAt, m_PausedAt;

	public void AttachFader() { m_Fader = true; }

	public void ResetFaderParameters()
	{
		m_FadeInTime = 0;
		m_FadeOutTime = 0;
		m_FadeInStartOffset = 0;
	}

	public void SetFadeInTime(int ms) { m_FadeInTime = ms; }

	public void SetFadeOutTime(int ms) { m_FadeOutTime = ms; }

	public void SetFadeInStartOffset(int ms) { m_FadeInStartOffset = ms; }

	public void SetStartTime(long ms) { m_StartTimeMs = ms; }

	// Applies changed parameters (the source's volume) to a playback of this player.
	public void Update(CriAtomExPlayback playback)
	{
		if (playback.player == this && playback.id == playbackId && source != null) volume = source.volume;
	}

	internal CriAtomExPlayback Start(string sheet, string name, int id)
	{
		cueSheet = sheet;
		cueName = name;
		cueId = id;
		volume = source.volume;
		m_Loop = source.loop;
		m_Playing = true;
		m_Paused = false;
		m_StartedAt = Time.realtimeSinceStartup - m_StartTimeMs / 1000f;
		playbackId = ++s_nextId;
		return new CriAtomExPlayback(this, playbackId);
	}

	internal void Stop()
	{
		m_Playing = false;
		m_Paused = false;
	}

	internal void Pause(bool sw)
	{
		if (!m_Playing || sw == m_Paused) return;
		if (sw) m_PausedAt = Time.realtimeSinceStartup;
		else m_StartedAt += Time.realtimeSinceStartup - m_PausedAt;
		m_Paused = sw;
	}

	// Seconds played of the current playback, the paused span not counted.
	internal float Elapsed { get { return (m_Paused ? m_PausedAt : Time.realtimeSinceStartup) - m_StartedAt; } }

	internal bool IsCurrent(int id) { return m_Playing && id == playbackId; }

	internal CriAtomSource.Status GetStatus()
	{
		if (!m_Playing) return CriAtomSource.Status.Stop;
		if (!m_Loop && !CriAtomEx.IsLoopCue(cueName) && Elapsed >= CriAtomEx.DefaultCueLengthMs / 1000f) return CriAtomSource.Status.PlayEnd;
		return CriAtomSource.Status.Playing;
	}
}

public struct CriAtomExPlayback
{
	const int SamplingRate = 44100;

	internal CriAtomExPlayer player;
	internal int id;

	internal CriAtomExPlayback(CriAtomExPlayer player, int id)
	{
		this.player = player;
		this.id = id;
	}

	// Samples played so far at 44.1 kHz; false when this playback is not the player's current one.
	public bool GetNumPlayedSamples(out long numSamples, out int samplingRate)
	{
		numSamples = 0;
		samplingRate = 0;
		if (player == null || !player.IsCurrent(id)) return false;
		numSamples = (long)(player.Elapsed * SamplingRate);
		samplingRate = SamplingRate;
		return true;
	}
}
