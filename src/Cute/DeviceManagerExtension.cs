// Lets callers reach DeviceManager's static API through the Toolbox.DeviceManager instance as well as through the type.
using Cute;

/// <summary>
/// Each wrapper ignores d and returns the static result, so a call through Toolbox.DeviceManager
/// works even while that reference is null.
/// </summary>
public static class DeviceManagerExtension
{
	public static string GetAppVersionName(this DeviceManager d) { return DeviceManager.GetAppVersionName(); }
	public static string GetOsVersion(this DeviceManager d) { return DeviceManager.GetOsVersion(); }
	public static string GetDeviceName(this DeviceManager d) { return DeviceManager.GetDeviceName(); }
	public static string GetDeviceUniqueIdentifier(this DeviceManager d) { return DeviceManager.GetDeviceUniqueIdentifier(); }
	/// <summary>
	/// The result depends only on the system language, never on d.
	/// </summary>
	public static string GetLocale(this DeviceManager d) { return DeviceManager.GetLocale(); }
	public static string getSignature(this DeviceManager d) { return DeviceManager.getSignature(); }
	/// <summary>
	/// Off Android this returns false without touching the file system.
	/// </summary>
	public static bool isRootUser(this DeviceManager d) { return DeviceManager.isRootUser(); }
}
