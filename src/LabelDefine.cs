/*
 * Label colours shared by the views (enabled/disabled button text, normal text, greyed text).
 */
using UnityEngine;

public class LabelDefine
{
	public static readonly Color32 TEXT_COLOR_NORMAL = new Color32(255, 255, 255, 255);
	public static readonly Color32 TEXT_COLOR_BUTTON_ENABLE = new Color32(255, 255, 255, 255);
	public static readonly Color32 TEXT_COLOR_BUTTON_DISABLE = new Color32(128, 128, 128, 255);
	public static readonly Color32 TEXT_COLOR_B0B0B0 = new Color32(0xb0, 0xb0, 0xb0, 255);
}
