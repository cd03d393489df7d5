// Stand-in for UnityEngine.Screen, SystemInfo, ScreenOrientation, SleepTimeout and Rendering.GraphicsDeviceType:
// a 1280x720 landscape screen with no graphics device; the device id is kept in the data folder so it stays the same.
using System;
using System.IO;

namespace UnityEngine.Rendering
{
	public enum GraphicsDeviceType { Direct3D11 = 2, Null = 4, OpenGLES2 = 8, OpenGLES3 = 11, Metal = 16, OpenGLCore = 17, Direct3D12 = 18, Vulkan = 21 }
}

namespace UnityEngine
{
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static bool fullScreen { get; set; }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public static class SystemInfo
	{
		static string s_Id;

		/// <summary>A random id made once and kept in the data folder.</summary>
		public static string deviceUniqueIdentifier
		{
			// The id here is a random GUID kept in a device-id file under persistentDataPath,
			// whereas Unity takes its id from the device; once that file is gone, the next read
			// makes and saves a new id.
			get {
				string file = Path.Combine(Application.persistentDataPath, "device-id");
				if (s_Id != null && File.Exists(file)) return s_Id;
				if (File.Exists(file)) return s_Id = File.ReadAllText(file).Trim();
				s_Id = Guid.NewGuid().ToString("N");
				File.WriteAllText(file, s_Id);
				return s_Id;
			}
		}

		public static string deviceModel { get { return "StandIn PC"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return Environment.OSVersion.VersionString; } }
		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static Rendering.GraphicsDeviceType graphicsDeviceType { get { return Rendering.GraphicsDeviceType.Null; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
	}
}
