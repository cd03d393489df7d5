/*
 * The game's calls into the device: audio focus, clipboard and memory use of the process.
 */
using UnityEngine;

namespace Cute
{
	public static class NativePluginWrapper
	{
		/// <summary>
		/// Whether the app holds the audio focus (requested on start and resume, abandoned on pause
		/// and quit).
		/// </summary>
		public static bool HasAudioFocus { get; private set; }

		public static void RequestAudioFocus()
		{
			HasAudioFocus = true;
		}

		public static void AbandonAudioFocus()
		{
			HasAudioFocus = false;
		}

		public static void SetStringToClipboard(string text)
		{
			GUIUtility.systemCopyBuffer = text;
		}

		/// <summary>
		/// Resident memory of the process, in bytes.
		/// </summary>
		public static long GetUseResidentMemory()
		{
			return System.Diagnostics.Process.GetCurrentProcess().WorkingSet64;
		}

		/// <summary>
		/// Virtual memory of the process, in bytes.
		/// </summary>
		public static long GetVmUseMemory()
		{
			return System.Diagnostics.Process.GetCurrentProcess().VirtualMemorySize64;
		}
	}
}
