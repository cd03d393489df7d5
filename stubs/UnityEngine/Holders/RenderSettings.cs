// Stand-in for UnityEngine.RenderSettings, Graphics, GUI and GUIUtility: scene lighting/fog settings and the clipboard are held; nothing is drawn.
using UnityEngine.Rendering;

namespace UnityEngine
{
	public static class RenderSettings
	{
		public static AmbientMode ambientMode { get; set; } = AmbientMode.Skybox;
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static float ambientIntensity { get; set; } = 1f;
		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
		public static Color fogColor { get; set; } = Color.gray;
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest, Material mat) { /* no pixels exist: nothing to copy */ }
	}

	public static class GUI
	{
		public static void Label(Rect position, string text) { /* immediate-mode GUI draws nothing here */ }
	}

	public static class GUIUtility
	{
		public static string systemCopyBuffer { get; set; } = string.Empty;
	}
}
