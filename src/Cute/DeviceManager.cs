/*
 * Answers questions about the device: app and OS version, model, unique id, locale (as the game's
 * language key), the app signature sent at start-up, and whether the device is rooted. The
 * queries are static; DeviceManagerExtension serves calls made through Toolbox.DeviceManager.
 */
using System.IO;
using UnityEngine;

namespace Cute
{
	public class DeviceManager : MonoBehaviour, IManager
	{
		private static readonly string[] SuPaths = { "/system/bin/su", "/system/xbin/su", "/sbin/su" };

		/// <summary>
		/// Whether the screen is in full-screen mode; resolution changes keep this mode.
		/// </summary>
		public static bool isFullScreen
		{
			get { return Screen.fullScreen; }
		}

		private void Awake()
		{
			Toolbox.DeviceManager = this;
		}

		public static string GetAppVersionName()
		{
			return Application.version;
		}

		public static string GetOsVersion()
		{
			return SystemInfo.operatingSystem;
		}

		public static string GetDeviceName()
		{
			return SystemInfo.deviceModel;
		}

		public static string GetDeviceUniqueIdentifier()
		{
			return SystemInfo.deviceUniqueIdentifier;
		}

		/// <summary>
		/// The device language as the game's language key: "Jpn" for Japanese, "Eng" otherwise.
		/// </summary>
		public static string GetLocale()
		{
			return Application.systemLanguage == SystemLanguage.Japanese ? "Jpn" : "Eng";
		}

		/// <summary>
		/// The signature the app was configured with (CustomPreference.SetSignature).
		/// </summary>
		public static string getSignature()
		{
			return CustomPreference.GetSignature();
		}

		/// <summary>
		/// True on an Android device that carries an su binary.
		/// </summary>
		public static bool isRootUser()
		{
			if (Application.platform != RuntimePlatform.Android) {
				return false;
			}
			for (int i = 0; i < SuPaths.Length; i++) {
				if (File.Exists(SuPaths[i])) {
					return true;
				}
			}
			return false;
		}
	}
}
