// Stand-in for CRI's CriWareInitializer component and the CriAtomServer it brings up: Initialize holds the settings,
// marks the library initialized and creates the server object, whose pause hooks run on OnApplicationPause.
using System;
using UnityEngine;

public class CriWareInitializer : MonoBehaviour
{
	[Serializable]
	public class AtomConfig
	{
		public int androidBufferingTime;
		public int androidStartBufferingTime;
	}

	[Serializable]
	public class DecrypterConfig
	{
		public string authenticationFile = "";
	}

	static bool s_initialized;

	public AtomConfig atomConfig = new AtomConfig();
	public DecrypterConfig decrypterConfig = new DecrypterConfig();

	public static bool IsInitialized() { return s_initialized; }

	public void Initialize()
	{
		if (s_initialized) return;
		s_initialized = true;
		if (CriAtomServer.instance == null)
		{
			GameObject go = new GameObject("CRIWARE");
			DontDestroyOnLoad(go);
			go.AddComponent<CriAtomServer>();
		}
	}
}

public class CriAtomServer : MonoBehaviour
{
	public static CriAtomServer instance { get; private set; }

	public Action<bool> onApplicationPausePreProcess;
	public Action<bool> onApplicationPausePostProcess;

	void Awake() { instance = this; }

	void OnDestroy() { if (instance == this) instance = null; }

	void OnApplicationPause(bool pause)
	{
		if (onApplicationPausePreProcess != null) onApplicationPausePreProcess(pause);
		if (onApplicationPausePostProcess != null) onApplicationPausePostProcess(pause);
	}
}
