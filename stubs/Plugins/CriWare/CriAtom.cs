// Stand-in for CRI ADX2's CriAtom (cue sheet registry, categories, bus analyzer), CriAtomCueSheet, CriAtomExAcb,
// CriAtomEx.CueInfo and CriAtomExCategory. No sound: cue sheets register by name, volumes and category states hold
// their values. Without audio files a cue has a plain fixed length (CriAtomEx.DefaultCueLengthMs); the cue data loops
// the BGM cues (named bgm_...), as the game's sound data does, and plays the others once.
using System.Collections.Generic;
using UnityEngine;

public static class CriAtom
{
	static readonly Dictionary<string, CriAtomCueSheet> s_sheets = new Dictionary<string, CriAtomCueSheet>();
	static bool s_busAnalyzer;
	static string s_dspBusSetting;

	public struct BusAnalyzerInfo
	{
		public float[] peakLevels;
	}

	public static CriAtomCueSheet AddCueSheet(string name, string acbFile, string awbFile, object binder = null)
	{
		CriAtomCueSheet sheet = new CriAtomCueSheet { name = name, acbFile = acbFile, awbFile = awbFile };
		sheet.acb = new CriAtomExAcb(name);
		s_sheets[name] = sheet;
		return sheet;
	}

	public static CriAtomCueSheet GetCueSheet(string name)
	{
		CriAtomCueSheet sheet;
		return name != null && s_sheets.TryGetValue(name, out sheet) ? sheet : null;
	}

	public static void RemoveCueSheet(string name)
	{
		CriAtomCueSheet sheet = GetCueSheet(name);
		if (sheet == null) return;
		if (sheet.acb != null) sheet.acb.Dispose();
		s_sheets.Remove(name);
	}

	public static CriAtomExAcb GetAcb(string cueSheetName)
	{
		CriAtomCueSheet sheet = GetCueSheet(cueSheetName);
		return sheet != null ? sheet.acb : null;
	}

	public static void SetCategoryVolume(string name, float volume) { CriAtomExCategory.SetVolume(name, volume); }

	public static void SetBusAnalyzer(bool sw) { s_busAnalyzer = sw; }

	public static void AttachDspBusSetting(string settingName) { s_dspBusSetting = settingName; }

	// Nothing sounds, so every level reads silence (0).
	public static BusAnalyzerInfo GetBusAnalyzerInfo(int bus)
	{
		return new BusAnalyzerInfo { peakLevels = new float[8] };
	}
}

public class CriAtomCueSheet
{
	internal string name, acbFile, awbFile;
	public CriAtomExAcb acb;
}

public class CriAtomExAcb
{
	internal readonly string name;
	bool disposed;

	internal CriAtomExAcb(string name) { this.name = name; }

	// The cue sheet has no cue table without its file, so every cue index answers with the plain fixed length.
	public bool GetCueInfo(int index, out CriAtomEx.CueInfo info)
	{
		info = new CriAtomEx.CueInfo();
		if (disposed || index < 0) return false;
		info.id = index;
		info.length = CriAtomEx.DefaultCueLengthMs;
		return true;
	}

	public void Dispose() { disposed = true; }
}

public static class CriAtomEx
{
	public const long DefaultCueLengthMs = 1000;

	// The loop is set in the sound data: music cues loop, the others play once.
	internal static bool IsLoopCue(string cueName) { return cueName != null && cueName.StartsWith("bgm_"); }

	public struct CueInfo
	{
		internal int id;
		public long length;
	}
}

public static class CriAtomExCategory
{
	static readonly Dictionary<string, float> s_volume = new Dictionary<string, float>();
	static readonly HashSet<string> s_muted = new HashSet<string>();
	static readonly HashSet<string> s_paused = new HashSet<string>();

	public static void SetVolume(string name, float volume) { s_volume[name] = volume; }

	public static void Mute(string name, bool mute) { if (mute) s_muted.Add(name); else s_muted.Remove(name); }

	public static void Pause(string name, bool pause) { if (pause) s_paused.Add(name); else s_paused.Remove(name); }
}
