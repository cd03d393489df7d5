// Stand-in for the engine's rendering enums the code names (UnityEngine and UnityEngine.Rendering).
namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }
	/// <summary>
	/// Unity's TextureWrapMode also has Mirror and MirrorOnce; this stub holds only Repeat and
	/// Clamp, with the same values.
	/// </summary>
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, Default = 7 }
	public enum TouchScreenKeyboardType { Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4, PhonePad = 5, NamePhonePad = 6, EmailAddress = 7 }
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
	public enum AmbientMode { Skybox = 0, Trilight = 1, Flat = 3, Custom = 4 }
}
