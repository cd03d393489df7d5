// Stand-in for the game's native plug-in WizardNative (the device's battery): the level and charging state are read
// from the machine's battery where it has one (Linux: /sys/class/power_supply); a machine without one runs on mains
// power, so it reads full and not charging. The objects that show the battery register with AddList.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class WizardNative
{
	const string PowerSupplies = "/sys/class/power_supply";

	static WizardNative s_instance;
	readonly List<GameObject> m_List = new List<GameObject>();

	public static WizardNative Instance { get { if (s_instance == null) s_instance = new WizardNative(); return s_instance; } }

	public int m_BatteryScale { get { return 100; } }

	public int m_BatteryLevel
	{
		get
		{
			string battery = Battery();
			return battery == null ? m_BatteryScale : int.Parse(File.ReadAllText(Path.Combine(battery, "capacity")).Trim());
		}
	}

	public bool m_IsCharging
	{
		get
		{
			string battery = Battery();
			return battery != null && File.ReadAllText(Path.Combine(battery, "status")).Trim() == "Charging";
		}
	}

	public void AddList(GameObject go) { m_List.Add(go); }

	public void RemoveList(GameObject go) { m_List.Remove(go); }

	// The folder of the machine's first battery, or null.
	static string Battery()
	{
		if (!Directory.Exists(PowerSupplies)) return null;
		foreach (string supply in Directory.GetDirectories(PowerSupplies)) {
			string type = Path.Combine(supply, "type");
			if (File.Exists(type) && File.ReadAllText(type).Trim() == "Battery" && File.Exists(Path.Combine(supply, "capacity"))) return supply;
		}
		return null;
	}
}
